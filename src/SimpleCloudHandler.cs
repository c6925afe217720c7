using UnityEngine;
using SimpleJSON;

public class SimpleCloudHandler : MonoBehaviour
{
    public static SimpleCloudHandler instance;
    public bool mIsScanning = false;
    public GameObject newImageTarget, errorHandlerObject;
    private string mTargetMetadata = "";
    
    private void Awake()
    {
        instance = this;
        if(errorHandlerObject!=null)
        errorHandlerObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {

    }


    // Called when app is initialized and ready for recognition
    public void OnInitialized()
    {
        Debug.Log("cloud reco initialized");
    }

    // Called if app fails to initialize
    public void OnInitError()
    {
    }
    
    // Called if app fails to update a frame from the camera feed
    public void OnUpdateError()
    {

    }

    // Called when a valid search result has been constructed from cloud response
    public void OnNewSearchResult()
    {
        if (!ScanBtnController.instance.canScan)
        { 
            return; 
        }
        APIRequestController.instance.isWebview = false;
        // Change status text
        ScanBtnController.instance.UpdateScanMsg(true);
        if (!mIsScanning)
        {
            // User has not pressed the scan button, do not search for target again
            return;
        }
    }

    public void OnStateChanged(bool scanning)
    {
        mIsScanning = scanning;

        if (scanning)
        {
            

        }


    }
}
