/*
 * Shows a loading message and a fill-style progress bar, set from outside.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    public Text loadingText;
    public Image _loadingBar;
    private void Start()
    {
       
        
    }


    public void SetText(string _text)
    {
        loadingText.text = _text;
    }
    /// <summary>
    /// Image.fillAmount is clamped to 0..1, so callers pass a fraction.
    /// </summary>
    public void UpdateBar(float _value)
    {
        _loadingBar.fillAmount = _value;

        
    }

}
