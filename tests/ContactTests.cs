/*
 * Drives the contact form through host commands and reads the message line under it. The tests
 * cover the validation messages in the order the form checks them, the posted form and the green
 * thanks for a valid entry, and the red messages for a failed answer and a network error. Each
 * message is expected to clear after about four seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ContactTests : AppTest
{
    /// <summary>
    /// Fills the four fields, submits, then reads the message at once. Validation answers must be
    /// there before any frame passes; server answers come later, so callers wait for them with
    /// Until.
    /// </summary>
    static string Submit(string email, string phone, string subject, string message)
    {
        Host.Command("type email " + email);
        Host.Command("type mobileNo " + phone);
        Host.Command("type subject " + subject);
        Host.Command("type massge " + message);
        Host.Command("send contactPanel OnSubmitClicked");
        return Find<Text>("screenMsg").text;
    }

    [Fact]
    public void EachValidationMessageInTurnIsShownAndClearedAfterFourSeconds()
    {
        StartMain();
        Host.Command("send SettingPanelController OnSettingClicked");
        Host.Command("send SettingPanelController OnContactUsClicked");
        Host.Frame();
        Assert.Equal("Email id and contact number both can not be blank.", Submit("", "", "Hi", "Hello"));
        Assert.Equal(Color.red, Find<Text>("screenMsg").color);
        // The message is still shown at 3.9 s and empty at 4.1 s, so it clears between the two.
        Host.Frames(3.9f);
        Assert.NotEqual(string.Empty, Find<Text>("screenMsg").text);
        Host.Frames(0.2f);
        Assert.Equal(string.Empty, Find<Text>("screenMsg").text);
        Assert.Equal("Not a valid Email id.", Submit("a@b", "", "Hi", "Hello"));
        // Each case waits out the previous message's four seconds before submitting again.
        Host.Frames(4.1f);
        Assert.Equal("Subject can not be blank.", Submit("", "12345", "", "Hello"));
        Host.Frames(4.1f);
        Assert.Equal("Massege can not be blank.", Submit("me@mail.com", "", "Hi", ""));
    }

    [Fact]
    public void AValidFormIsPostedWithTheDeviceIdThanksInGreenAndTheFieldsClear()
    {
        StartMain();
        Host.Command("send SettingPanelController OnContactUsClicked");
        // The device id goes into the posted form, so the test waits until it is set.
        Until(() => !string.IsNullOrEmpty(SessionAndUserRelated.instance.UNIQUE_USER_ID));
        Submit("me@mail.com", "", "Hi", "Hello");
        Until(() => Find<Text>("screenMsg").text != string.Empty);
        // The @ in the email is expected percent-escaped as %40, next to the escaped device id.
        Assert.Contains("device_id=" + Uri.EscapeDataString(SessionAndUserRelated.instance.UNIQUE_USER_ID) + "&emailid=me%40mail.com", Log);
        Assert.Equal("Thanks to contact us ! Our team will get back to you shortly.", Find<Text>("screenMsg").text);
        Assert.Equal(Color.green, Find<Text>("screenMsg").color);
        // The fields are expected empty after 0.6 s, but the message only after 3.6 s in all. By
        // then the subject field's colour is back to white.
        Host.Frames(0.6f);
        Assert.Equal(string.Empty, Find<InputField>("email").text + Find<InputField>("subject").text + Find<InputField>("massge").text);
        Host.Frames(3f);
        Assert.Equal(string.Empty, Find<Text>("screenMsg").text);
        Assert.Equal(Color.white, Find<InputField>("subject").colors.normalColor);
    }

    [Fact]
    public void TheServersFailureAnswerAndANetworkErrorShowTheirRedMessages()
    {
        StartMain();
        Host.Command("send SettingPanelController OnContactUsClicked");
        SessionAndUserRelated.instance.contactUsHitUrl = Host.Server + "/faq";
        Submit("", "12345", "Hi", "Hello");
        Until(() => Find<Text>("screenMsg").text == "Something is wrong. Please try again later.");
        Assert.Equal(Color.red, Find<Text>("screenMsg").color);
        Host.Frames(3.6f);
        Environment.SetEnvironmentVariable("APP_SERVER", "http://127.0.0.1:1");
        Submit("", "12345", "Hi", "Hello");
        Until(() => Find<Text>("screenMsg").text == "Network error.Please check internet connection.");
        Assert.Equal(Color.red, Find<Text>("screenMsg").color);
    }
}
