/*
 * Each frame, stacks a scroll view, an image and a panel from two RectTransform heights. The
 * scroll view sits 100 units below headHeight's height and the image 100 below this object's
 * height; the panel is this height plus 400 tall.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetHeight : MonoBehaviour
{
	public GameObject image;
	public GameObject panel;

	public GameObject headHeight;

    public GameObject scrollview;

    void Start()
    {
        

    }
    void Update()
    {
        // Example: a height of 200 puts the image at y -300 and makes the panel 600 tall; x and z
        // stay unchanged.
        scrollview.GetComponent<RectTransform>().localPosition = new Vector3(scrollview.GetComponent<RectTransform>().localPosition.x,
            -headHeight.GetComponent<RectTransform>().sizeDelta.y-100, scrollview.GetComponent<RectTransform>().localPosition.z);
        Vector2 height_v2Text=GetComponent<RectTransform>().sizeDelta;
        float neaheightText=height_v2Text.y;
        image.GetComponent<RectTransform>().localPosition=new Vector3(image.GetComponent<RectTransform>().localPosition.x,-neaheightText-100,image.GetComponent<RectTransform>().localPosition.z);
		panel.GetComponent<RectTransform> ().sizeDelta = new Vector2 ( panel.GetComponent<RectTransform> ().sizeDelta.x , neaheightText + 400 );
    }
}
