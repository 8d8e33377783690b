using UnityEngine;

/// <summary>
/// Holds the downloaded promo image, its link and its show flag for the whole app session.
/// LoadImage fills it on the home scene and ShowImage reads it on the gameplay scene, so it is a
/// plain class (not a MonoBehaviour) whose one instance is made on first use and outlives scene
/// loads.
/// </summary>
public class GameManager
{
    private static GameManager instance;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }

    // The promo image.
    public Texture2D texture;
    // The link the install button opens.
    public string link;
    // The server's show flag; the image is shown only when it is the string "true".
    public string boolyesno;
    // While set, TsAdsManager.RateUs does nothing.
    public bool b_ExitDialogEnable;
}
