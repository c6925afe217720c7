/*
 * Logs a text with a "> " prefix and shows it on the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDataHandler : MonoBehaviour {
    public Text mainText;
	
    // Use this for initialization
    void Start () {
		
	}
    public void SetText(string _text)
    {
        print("> " + _text);
        mainText.text = _text;
    }
}
