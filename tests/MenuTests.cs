using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuSlidesInItsButtonsShowsTheBannerAgainAndEscapeQuits()
    {
        Play.Start();
        Play.Frames(150);
        foreach (var name in new[] { "play", "help", "more", "rank", "rate" })
            Assert.Equal(0, Play.Find(name).transform.position.x);
        Assert.False(Play.Active("free"));
        string printed = Play.Printed.ToString();
        Assert.True(printed.IndexOf("HideAd AMOB_BANNER") < printed.IndexOf("ShowAd AMOB_BANNER"));
        Play.Key("Escape");
        Assert.Contains("OnQuit", Play.Printed.ToString());
        Assert.True(Application.hasQuit);
    }
}
