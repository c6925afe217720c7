/*
 * Enum of screen and back-button states for the app's navigation.
 */
using UnityEngine;

public enum BtnState {
    SetBtn,
    ContactBtn,
    FAQ,
    DeviceID,
    NotBtn,
    MainScreen,
    settingstate,
    FAQDetails,
	NotDetails,
    webviewState,
	samplemarker
	
}
