/*
 * Validates a contact form and posts it to the contact endpoint. Submitting starts a chain of
 * checks that shows one red error for four seconds. A form that passes is sent with the device id,
 * and the server's msg field decides between a green thank-you and a red failure note. In either
 * case the fields are cleared half a second later, and the message three seconds after that. Each
 * time the panel is enabled it starts with empty fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

public class ContactUsRelated : MonoBehaviour
{
    public InputField email;
    public InputField mobileNo;
    public InputField subject;
    public InputField massge;
    public Text screenMsg;

    private void OnEnable()
    {
        email.text = string.Empty;
        mobileNo.text = string.Empty;
        subject.text = string.Empty;
        massge.text = string.Empty;
        screenMsg.text = string.Empty;
    }

    //Save all user defined  info to database
    public void OnSubmitClicked()
    {
        StartCoroutine(ValidateInput());
    }

    IEnumerator ValidateInput()
    {
        // At least one of email or mobile number is required. The email is checked only when it is
        // filled in, and the mobile number is not checked for format.
        if (email.text == string.Empty && mobileNo.text == string.Empty)
        {
            screenMsg.color = Color.red;
            screenMsg.text = "Email id and contact number both can not be blank.";
            yield return new WaitForSeconds(4f);
            screenMsg.text = string.Empty;
        }
        else if (email.text != string.Empty && !IsValidEmail(email.text))
        {
            screenMsg.color = Color.red;
            screenMsg.text = "Not a valid Email id.";
            yield return new WaitForSeconds(4f);
            screenMsg.text = string.Empty;
        }
        else if (subject.text == string.Empty)
        {
            screenMsg.color = Color.red;
            screenMsg.text = "Subject can not be blank.";
            yield return new WaitForSeconds(4f);
            screenMsg.text = string.Empty;
        }
        else if (massge.text == string.Empty)
        {
            screenMsg.color = Color.red;
            screenMsg.text = "Massege can not be blank.";
            yield return new WaitForSeconds(4f);
            screenMsg.text = string.Empty;
        }
        else
        {
            StartCoroutine(SaveData());
        }
    }

    IEnumerator SaveData()
    {
        WWWForm form = new WWWForm();
        form.AddField("device_id", SessionAndUserRelated.instance.UNIQUE_USER_ID);
        form.AddField("emailid", email.text);
        form.AddField("contact_number", mobileNo.text);
        form.AddField("subject", subject.text);
        form.AddField("message", massge.text);

        print("FontData to send :\nËmail : " + email.text + "\nMobile : " + mobileNo.text + "\nSubject : " + subject.text + "\nMassege : " + massge.text);

        using (UnityWebRequest www = UnityWebRequest.Post(SessionAndUserRelated.instance.contactUsHitUrl, form))
        {

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                screenMsg.color = Color.red;
                screenMsg.text = "Network error.Please check internet connection.";               
            }

            else
            {
                var N = SimpleJSON.JSON.Parse(www.downloadHandler.text);
                SimpleJSON.JSONObject result = N.AsObject;
                print(result["msg"]);
                // Only these two exact msg strings count as success; any other text shows the
                // failure message.
                if (result["msg"] == "Success" || result["msg"] == "Record Saved Successfully")
                {
                    screenMsg.color = Color.green;
                    screenMsg.text = "Thanks to contact us ! Our team will get back to you shortly.";
                }

                else
                {
                    screenMsg.color = Color.red;
                    screenMsg.text = "Something is wrong. Please try again later.";
                }

            }

            // Runs after success, failure and network errors alike.
            StartCoroutine(BackToNormal());
        }
    }

    IEnumerator BackToNormal()
    {
        yield return new WaitForSeconds(0.5f);
        email.text = string.Empty;
        mobileNo.text = string.Empty;
        subject.text = string.Empty;
        massge.text = string.Empty;
        yield return new WaitForSeconds(3f);
        // Only the subject and message fields get their colors reset.
        subject.colors = ColorBlock.defaultColorBlock;
        massge.colors = ColorBlock.defaultColorBlock;
        screenMsg.text = string.Empty;
    }

    public bool IsValidEmail(string emailaddress)
    {
        Regex r = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        Match m = r.Match(emailaddress);
        return m.Success;
    }
}
