/*
 * Downloads images over HTTP and shows them on a child Image of this canvas, either as one picture
 * from a URL or as a swipeable gallery built from a JSON list. LoadImageList reads each
 * display_image_url under data.display_image_details. ResolveUrlList then fetches those URLs one
 * by one into textureList and shows the first image. ClickedOnSwipe moves a shared index through
 * that list and sets which of the left and right buttons can be pressed. The swipe button canvas
 * is hidden whenever this object is disabled or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class ImageHandler : MonoBehaviour
{
    /// <summary>
    /// Filled by LoadImageList and read in order by ResolveUrlList.
    /// </summary>
    private List<string> imgUrls = new List<string>();
    public GameObject swipeButtonCanvas, loading, leftBtn, rightBtn;
    public List<Texture> textureList = new List<Texture>();
    private Material _material;
    /// <summary>
    /// Position in textureList of the image on screen; it is reset to 0 after each list download.
    /// </summary>
    private int index;
    public void LoadImageFromServer(string _url)
    {
        this.StartCoroutine(GetImageFromUrl(_url));
    }

    IEnumerator GetImageFromUrl(string _url)
    {
        WWW www = new WWW(_url);
        yield return www;

        // On an error nothing is shown and both canvases stay as they were.
        if (www.error == null)
            LoadImage(www.texture);
        www.Dispose();
    }

    void LoadImage(Texture _texture)
    {
        // The cast requires the downloaded texture to be a Texture2D; the pivot is the centre and
        // 100 pixels map to one world unit.
        GetComponentInChildren<Image>().sprite = Sprite.Create((Texture2D)_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f, 0.5f), 100.0f);
        GetComponent<Canvas>().enabled = true;
        swipeButtonCanvas.GetComponent<Canvas>().enabled = true;
    }

    public void LoadImageList(JSONObject _imageUrls)
    {
        loading.SetActive(true);
        // Clearing first means a second call replaces the earlier list instead of adding to it.
        imgUrls.Clear();
        print("_imageurlcount"+_imageUrls["data"]["display_image_details"].Count);
        for (int i = 0; i < _imageUrls["data"]["display_image_details"].Count; i++)
        {
            imgUrls.Add(_imageUrls["data"]["display_image_details"][i]["display_image_url"].Value);
        }
        print("imageurl count :" + imgUrls.Count);
        StartCoroutine(ResolveUrlList());
    }

    IEnumerator ResolveUrlList()
    {
        textureList.Clear();
        print("imageurl texture 1");
        // Each download waits for the one before it, so image order follows URL order. Failed
        // downloads are skipped, so a position in textureList can differ from its position in the
        // URL list.
        for (int i = 0; i < imgUrls.Count; i++)
        {
            WWW www = new WWW(imgUrls[i]);
            print("imageurl texture 2");
            yield return www;
            print("texture" + www.texture);
            // A failed download adds no image.
            if (www.error == null)
                textureList.Add(www.texture);
            www.Dispose();
        }

        index = 0;
        // If every download failed, the loading indicator is hidden and no image is shown.
        if (textureList.Count == 0)
        {
            loading.SetActive(false);
            yield break;
        }
      
        print("Here 4");
        LoadNewImage(0);
    }


    public void ClickedOnSwipe(bool isRight)
    {
        if (isRight)
        {
            // Right wraps past the end: with 3 images, index 2 goes to 0. When the new index is
            // the last one, the right button is made non-interactive.
            index = (index + 1) % textureList.Count;
            print("Right Button Clicked");
            
            if (index == textureList.Count - 1)
            {
                rightBtn.GetComponent<Button>().interactable = false;
            }
            leftBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            print("Index : " + index);
            // Left wraps from 0 to the last index, for example to 2 with 3 images. Reaching 0
            // disables the left button, and the right button is shown and enabled again.
            index = (index == 0) ? textureList.Count - 1 : index - 1;
            
            if(index == 0)
            {
                leftBtn.GetComponent<Button>().interactable = false;

            }
            rightBtn.SetActive(true);
            rightBtn.GetComponent<Button>().interactable = true;
            print("Left Button Clicked");
        }
        LoadNewImage(index);
    }

    void LoadNewImage(int _index)
    {
        loading.SetActive(false);
        // A new sprite is built from the stored texture on every swipe.
        GetComponentInChildren<Image>().sprite = Sprite.Create((Texture2D)textureList[_index], new Rect(0, 0, textureList[_index].width, textureList[_index].height), new Vector2(0.5f, 0.5f), 100.0f);


        GetComponent<Canvas>().enabled = true;

        swipeButtonCanvas.SetActive(true);
        swipeButtonCanvas.GetComponent<Canvas>().enabled = true;
    }

    private void OnDisable()
    {
        if (swipeButtonCanvas != null)
            swipeButtonCanvas.SetActive(false);
    }

    private void OnDestroy()
    {
        if (swipeButtonCanvas != null)
        {
            swipeButtonCanvas.SetActive(false);
        }
    }

    public void ShowUICanvas()
    {
        swipeButtonCanvas.SetActive(true);
        swipeButtonCanvas.GetComponent<Canvas>().enabled = true;
    }

  
}
