using System.Collections.Generic;
using UnityEngine;

public class ImageTargetController : MonoBehaviour {
    public List<GameObject> allChildern;
    

    void Start() {

       

    }
    public void EnableChild(int _index) {
        allChildern[_index].SetActive(true);
        if (allChildern[_index].GetComponent<Renderer>() != null)
        {
            allChildern[_index].GetComponent<Renderer>().enabled = true;
        }
        if (allChildern[_index].GetComponent<Canvas>() != null)
            allChildern[_index].GetComponent<Canvas>().enabled = true;
    }
    public void DesableChild(int _index) {
        allChildern[_index].SetActive(false);
    }



}
