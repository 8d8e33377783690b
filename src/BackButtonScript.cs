using UnityEngine;

public class BackButtonScript : MonoBehaviour
{
    public string goToSceneName;

    // Update is called once per frame
    void Update()
    {
        // Escape also fires for the Android back button; the scene name must be in the build
        // settings.
        if (Input.GetKeyDown(KeyCode.Escape)) UnityEngine.SceneManagement.SceneManager.LoadScene(goToSceneName);

    }
}
