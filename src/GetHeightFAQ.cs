/*
 * Each frame, places an image and sizes a panel from this object's RectTransform height so they
 * follow it as it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetHeightFAQ : MonoBehaviour
{
    public GameObject image;
    public GameObject panel;

    void Start()
    {
        

    }
    void Update()
    {
        // Example: a height of 100 puts the image at y -120 and makes the panel 550 tall.
        Vector2 height_v2Text=GetComponent<RectTransform> ().sizeDelta;
        float neaheightText=height_v2Text.y;
        image.GetComponent<RectTransform>().localPosition=new Vector3(image.GetComponent<RectTransform>().localPosition.x,-neaheightText*1.2f,image.GetComponent<RectTransform>().localPosition.z);
		panel.GetComponent<RectTransform> ().sizeDelta = new Vector2 ( panel.GetComponent<RectTransform> ().sizeDelta.x , neaheightText*2 + 350 );
    }
}
