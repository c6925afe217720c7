// Stand-in for the YouTube player asset: asks the video site for the link's stream URL and plays
// it through the app's full screen video player.
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class YoutubePlayer : MonoBehaviour
{
    public static YoutubePlayer player;
    public static bool utubeState;
    public GameObject utubeDebug;

    void Awake()
    {
        player = this;
    }

    public void ResolveUrl1(string link, string videoName, string imageId)
    {
        APIRequestController.instance.reolvecor = FullScreenVideoController.instance.StartCoroutine(Resolve(link, videoName, imageId));
    }

    IEnumerator Resolve(string link, string videoName, string imageId)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(link))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                utubeDebug.GetComponent<UnityEngine.UI.Text>().text = "Video not found";
                yield break;
            }
            utubeDebug.SetActive(false);
            FullScreenVideoController.instance.PlayFullScreenVideo(www.downloadHandler.text.Trim(), videoName, imageId);
        }
    }
}
