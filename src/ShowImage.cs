using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Slides a downloaded promotional image on screen and handles its close and install buttons.
/// </summary>
public class ShowImage : MonoBehaviour {
	public GameObject imageToDisplay;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    // function to show the ad image once its link and texture are ready
	public void showimage()
	{
        
        // Shows the image only when the flag is the string "true" and both a link and a texture
        // are present; otherwise only the missing case is logged.
        if (GameManager.Instance.boolyesno=="true" && GameManager.Instance.link!=null && GameManager.Instance.texture!=null)
        {

            Debug.Log("inside the function");
            //assign texture 
            imageToDisplay.GetComponent<Image>().sprite = Sprite.Create(GameManager.Instance.texture, new Rect(0f, 0f, GameManager.Instance.texture.width, GameManager.Instance.texture.height), new Vector2(0, 0));

            imageToDisplay.transform.parent.DOLocalMoveX(0, 0.7f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Analytics.LogEvent("The People Who see Ad", "Dialog Appearance", 1);
                // The game is paused only after the slide-in finishes, because setting timeScale
                // to 0 earlier could stall the tween.
                Time.timeScale = 0;
            });

        }
		else
		{
            Analytics.LogEvent("Ad is not come", "Ad is not come", 1);
		}
	}



    // show image function on cross button
	public void crossbutton()
	{
		Analytics.LogEvent("The People Who Press Cross Button", "Cross Button Press",1);
		// Slides the panel far off screen to the left and sets timeScale back to 1 so the game
		// resumes.
		imageToDisplay.transform.parent.DOLocalMove(new Vector3(-11112.95f, -1.66f, 1f), 0.7f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() =>
		{

		});
		Time.timeScale = 1;

	}



    // show image function on install button

	public void addbutton()
	{
		Analytics.LogEvent("The People Who Press Install Button", "Cross Button Press", 1);
		imageToDisplay.transform.parent.DOLocalMove(new Vector3(-11112.95f, -1.66f, 1f), 0.7f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() =>
		{
			
		});
		Time.timeScale = 1;
		// The link is opened only after the panel is sent away and time is resumed.
		Application.OpenURL(GameManager.Instance.link);

	}

}
