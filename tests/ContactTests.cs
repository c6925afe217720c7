using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ContactTests : AppTest
{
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
        Host.Frames(3.9f);
        Assert.NotEqual(string.Empty, Find<Text>("screenMsg").text);
        Host.Frames(0.2f);
        Assert.Equal(string.Empty, Find<Text>("screenMsg").text);
        Assert.Equal("Not a valid Email id.", Submit("a@b", "", "Hi", "Hello"));
        Host.Frames(4.1f);
        Assert.Equal("Subject can not be blank.", Submit("", "12345", "", "Hello"));
        Host.Frames(4.1f);
        Assert.Equal("Massege can not be blank.", Submit("me@mail.com", "", "Hi", ""));
    }
}
