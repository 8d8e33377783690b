using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
	public static ScreenFader instance;

	public Texture2D FadingTexture;

	[Range(0, 5)]
	public float FadingSpeed = 0.8f;

	float alpha = 1f;
	int Depth = -1000;
	/// <summary>
	/// A value of -1 fades the overlay towards transparent and 1 fades it towards opaque.
	/// </summary>
	int FadingDirection = -1;

	void Awake()
	{
		instance = this;
	}

	void OnGUI()
	{
		// At FadingSpeed 0.8 a full fade takes 1.25 s. OnGUI can run more than once per frame, so
		// the alpha moves only on the repaint event, once a frame.
		if (Event.current.type == EventType.Repaint)
			alpha += FadingDirection * FadingSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = Depth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadingTexture);
	}

	public void sceneLoaded(int direction)
	{
		FadingDirection = direction;
	}
}
