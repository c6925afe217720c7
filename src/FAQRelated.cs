/*
 * Builds the question-and-answer list once the shared FAQ download has finished. A coroutine polls
 * SessionAndUserRelated.instance each frame until isFAQDownloading is false, then parses FAQ_DATA
 * as JSON and creates one FaqItem copy per element of its "data" array under faqItemsContainer.
 * Each copy's FAQButtonItem receives that entry's fields and the shared faqDetailsPanel.
 */
using DG.Tweening;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class FAQRelated : MonoBehaviour
{
    public GameObject faqDetailsPanel;
    public GameObject FaqItem;
    public Transform faqItemsContainer;
    public void SetUpFAQPanel()
    {
        StartCoroutine(WaitforDataLoad());
    }

    /// <summary>
    /// Waits one frame per loop, so the parse never runs on half-downloaded data.
    /// </summary>
    IEnumerator WaitforDataLoad()
    {
        print("WaitforDataLoad");
        while (SessionAndUserRelated.instance.isFAQDownloading)
        {
            print("Downloading...");
            yield return null;
        }

        string _dataJson = SessionAndUserRelated.instance.FAQ_DATA;

        var _jsonData = JSON.Parse(_dataJson);
        var _jsonObj = _jsonData.AsObject;

        // Each "data" element must have "nid", "title" and "field_answer_value"; "nid" must parse
        // as an integer.
        for (int _i = 0; _i < _jsonObj["data"].Count; _i++)
        {
            var _faqButton = Instantiate(FaqItem);
            // Setting parent keeps the world transform, so the local scale can change; the next
            // line resets it to one.
            _faqButton.transform.parent = faqItemsContainer;
            _faqButton.transform.localScale = Vector3.one;

            _faqButton.GetComponent<FAQButtonItem>().SetUp(int.Parse(_jsonObj["data"][_i]["nid"]),
                                                            _jsonObj["data"][_i]["title"],
                                                            _jsonObj["data"][_i]["field_answer_value"],
                                                            faqDetailsPanel);
        }

    }

    public void BackFromFaqDetails()
    {
        faqDetailsPanel.SetActive(false);
    }

    public void BackFromFAQ()
    {
        // Items are destroyed, so a later SetUpFAQPanel builds the only set.
        for (int _i = 0; _i < faqItemsContainer.childCount; _i++)
        {
            Destroy(faqItemsContainer.GetChild(_i).gameObject);
        }

        gameObject.SetActive(false);
    }

}
