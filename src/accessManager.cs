/*
 * Receives an access token string and only logs that it came, without the token itself.
 */
using UnityEngine;

public class accessManager : MonoBehaviour {
    public void OnAccessToken(string accessToken)
    {
        Debug.Log("Message Received!!!!");
    }
}
