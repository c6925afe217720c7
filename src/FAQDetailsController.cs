/*
 * Fills a details view with a question and answer. The two notification variants also show or hide
 * the picture, and the first one assigns a texture only when it is given one.
 */
using UnityEngine;
using UnityEngine.UI;

public class FAQDetailsController : MonoBehaviour
{

    public Text queText, ansText;
    public RawImage img_discp;


    public void SetText(string _que, string _ans)
    {
        queText.text = _que;
        ansText.text = _ans;
    }
    public void SetTextNotification(string _que, string _ans, Texture2D s)
    {
        queText.text = _que;
        ansText.text = _ans;
        img_discp.gameObject.SetActive(true);
        // With a null texture the picture stays visible but keeps whatever texture it last had.
        if (s != null)
        {
            img_discp.texture = s;

        }
        else
        {
            Debug.Log("sprite is null in faqdetailscontroller");
        }
        
    }
    public void SetTextNotification1(string _que, string _ans)
    {
        queText.text = _que;
        ansText.text = _ans;
        img_discp.gameObject.SetActive(false);
    }

}
