/*
 * Starts three independent requests to adServer, each skipped when the device reports no network,
 * and stores their results on GameManager.Instance: a downloaded texture, a link string and a
 * status string kept as raw text. Nothing orders the three, so those fields may be filled in any
 * order or not at all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class LoadImage : MonoBehaviour
{
    // The promo-image server's address; the three URLs below are made from it.
    public string adServer = "http://203.0.113.10";
    string WebUrl;
    Texture2D tex;
    WWW Link;
    void Start()
    {
        StartCoroutine(LoadImageInternet());
        StartCoroutine(GetTextLink());
        StartCoroutine(GetTextBool());
        // Each coroutine runs up to its first yield before this line, so Analytics is initialised
        // before any of their LogEvent calls.
        Analytics.init();
    }
    IEnumerator LoadImageInternet()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            WebUrl = adServer + "/unity-ads/api/getAdImg?id=1";
            // LoadImageIntoTexture replaces this small placeholder's size with the downloaded
            // image's.
            tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            Link = new WWW(WebUrl);
            yield return Link;
            Link.LoadImageIntoTexture(tex);
            GameManager.Instance.texture = tex;
            Analytics.LogEvent("Images loaded", "Images Loaded", 1);
        }

    }

    IEnumerator GetTextLink()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            UnityWebRequest www = UnityWebRequest.Get(adServer + "/unity-ads/api/getAdPs?id=1");
            yield return www.SendWebRequest();

            if(www.isNetworkError || www.isHttpError) {
                Debug.Log(www.error);
            }
            else
            {
                GameManager.Instance.link = www.downloadHandler.text;
                Debug.Log(www.downloadHandler.text);
                Analytics.LogEvent("Game URL is ", GameManager.Instance.link, 1);
            }
        }

    }
    IEnumerator GetTextBool()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            UnityWebRequest www = UnityWebRequest.Get(adServer + "/unity-ads/api/getAdStatus?id=1");
            yield return www.SendWebRequest();

            if(www.isNetworkError || www.isHttpError) {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                // Stored as the server's text unchanged, with no parsing to a bool here.
                GameManager.Instance.boolyesno = www.downloadHandler.text;
            }
        }

    }

}
