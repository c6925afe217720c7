/*
 * Sets up the start screen: the loading, scan, close and camera access panels start hidden. On a
 * later launch, marked by the helpShown key in PlayerPrefs, the intro is skipped and StartEasyAR
 * shows the loading indicator and the scan button. It also shows the settings and close buttons,
 * unless the app was opened from a notification. Update hides the loading indicator once EasyAR
 * reports it is initialized.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VuforiaInitialiser : MonoBehaviour {

    public GameObject UICanvas, LoadingObject,ScanBtnCanvas, closeBtnCanvas;
    public GameObject cameraAccessPanel,introScreenSkip;
	// Use this for initialization
	void Start () {
        LoadingObject.SetActive(false);
        ScanBtnCanvas.SetActive(false);
        closeBtnCanvas.SetActive(false);
        cameraAccessPanel.SetActive(false);
       
        
        if (PlayerPrefs.HasKey("helpShown"))
        {
            print("has key");
            UICanvas.SetActive(false);
			introScreenSkip.SetActive(false);
			StartEasyAR();
        }
        else
        {
            // The key is written on the first run, so the intro shows once and later launches go
            // straight to scanning.
            PlayerPrefs.SetInt("helpShown", 1);
			
        }
        

    }

    IEnumerator AskCameraAccess()
    {
        yield return new WaitForSeconds(1f);
        cameraAccessPanel.SetActive(true);
    }

    public void OnCameraAccessOK()
    {
        cameraAccessPanel.SetActive(false);
    }

    public void StartEasyAR()
    {
        LoadingObject.SetActive(true);
        ScanBtnCanvas.SetActive(true);



        if (!LocationManager.openFromNotification)
        {
            ScanBtnController.instance.settingBtn.SetActive(true);
            closeBtnCanvas.SetActive(true);
        }
        print("StartEasyAR");
    }


    // Update is called once per frame
    void Update () {
		
        // activeInHierarchy is checked so the indicator is switched off only once, not on every
        // frame.
        if(EasyAR.EasyARBehaviour.instance.initialized&&LoadingObject.activeInHierarchy)
        {
            LoadingObject.SetActive(false);
        }
    }
}
