/*
 * Loads the scene named Main when OK is clicked; Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeSceneController : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
        
    }

    public void OnOKClicked()
    {
        SceneManager.LoadScene("Main");
    }
}
