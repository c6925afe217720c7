/*
 * Reacts to EasyAR finding this image target, but only while scanning is allowed. If the target id
 * is already in the video record, the scan countdown coroutine is stopped and the id goes to the
 * full-screen video controller. Any other id goes to the API request controller together with this
 * object. The helper methods turn an indexed child on or off.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImageTargetController : MonoBehaviour {
    public List<GameObject> allChildern;
    

    void Start() {
        GetComponent<EasyAR.ImageTargetBehaviour>().TargetFound += OnTargetFound;
    }
    void OnTargetFound(string id) {
        if (!ScanBtnController.instance.canScan)
            return;
        if (FullScreenVideoController.instance.videoDataRecord.ContainsKey(id))
        {
            ScanBtnController.instance.StopCoroutine(ScanBtnController.instance.cor);
            FullScreenVideoController.instance.ReScanForVideo(id);
        }
        else
            APIRequestController.instance.RequestApi(id, gameObject);
    }
    public void EnableChild(int _index) {
        allChildern[_index].SetActive(true);
        // Activating the object does not switch on a component that was disabled on its own, so
        // the Renderer and Canvas are enabled as well.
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
