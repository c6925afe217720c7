/*
 * Each FAQ list entry stores one question and answer. SetUp must run before a click, because the
 * click handler opens the stored details panel, sets the back button state to FAQ details and
 * passes the pair to that panel's FAQDetailsController.
 */
using UnityEngine;
using UnityEngine.UI;

public class FAQButtonItem : MonoBehaviour {
    public int id;
    string question;
    string answer;
    public Text header;
    GameObject faqDetailsPanel;
	
    public void SetUp(int _id,string _que, string _ans,GameObject _faqPanel=null)
    {
        print(_id + "\n" + _que + "\n" + _ans);
        id = _id;
        question = _que;
        answer = _ans;
        faqDetailsPanel = _faqPanel;

        header.text = question;
    }

    public void OnClickedForDetails()
    {
        BackBtnController.instance.buttonState = BtnState.FAQDetails;
        faqDetailsPanel.SetActive(true);
        faqDetailsPanel.GetComponent<FAQDetailsController>().SetText(question, answer);
    }
}
