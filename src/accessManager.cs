/*
 * Receives an access token string and only writes it to the log.
 */
using UnityEngine;

public class accessManager : MonoBehaviour {
    public void OnAccessToken(string accessToken)
    {
        Debug.Log("Message Received!!!! :" + accessToken);
    }
}
