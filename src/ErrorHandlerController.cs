/*
 * Error message panel whose OK button hides the panel and then quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
public class ErrorHandlerController : MonoBehaviour
{
    public Text massegeText;

    // Use this for initialization
    void Start()
    {

    }

    public void OnOKClicked()
    {
        gameObject.SetActive(false);
        Application.Quit();
    }
}
