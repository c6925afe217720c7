/*
 * Starts the app through the test host, sends OnOKClicked to the home controller, checks that the
 * intro pages replace it, then waits for the player to quit while intro page 1 is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : AppTest
{
    [Fact]
    public void HomeOkLoadsMainWhichAsksTheLicenceServerIsRefusedAndQuits()
    {
        Host.Start(0);
        Host.Frame();
        Assert.NotNull(GameObject.Find("HomeSceneController"));
        Host.Command("send HomeSceneController OnOKClicked");
        Host.Frame();
        Assert.Null(GameObject.Find("HomeSceneController"));
        Assert.NotNull(GameObject.Find("introPages"));
        Until(() => Player.hasQuit);
        Assert.Contains("\"Intro page 1\"", Host.Show());
    }
}
