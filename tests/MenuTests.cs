/*
 * Checks the main menu scene: the buttons sliding in, the help, rank, car select, rate and more
 * dialogs, the free gold offer, and the rank list and save data kept by LocalDB. Tests either call
 * Play.Start, or call Play.Fresh and set LocalDB fields before Play.Load so the menu opens on that
 * data. What the ad SDK and platform calls did is read back from the printed lines through
 * Play.Said, and quitting through Application.hasQuit.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuSlidesInItsButtonsShowsTheBannerAgainAndEscapeQuits()
    {
        Play.Start();
        // 150 frames give every menu button time to finish sliding to x 0.
        Play.Frames(150);
        foreach (var name in new[] { "play", "help", "more", "rank", "rate" })
            Assert.Equal(0, Play.Find(name).transform.position.x);
        Assert.False(Play.Active("free"));
        string printed = Play.Printed.ToString();
        // The banner hide must be printed before the show.
        Assert.True(printed.IndexOf("HideAd AMOB_BANNER") < printed.IndexOf("ShowAd AMOB_BANNER"));
        Play.Key("Escape");
        Assert.True(Play.Said("OnQuit"));
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void HelpHidesTheMenuWithAClickSoundAndBackShowsItAgain()
    {
        Play.Start();
        Play.Click("help");
        Assert.True(Play.Active("HelpDlg"));
        Assert.False(Play.Active("MainMenu"));
        Assert.Contains(Global.AU_MAIN.click, Play.Audio.played);
        Play.Click("backBtn");
        Assert.True(Play.Active("MainMenu"));
        Assert.False(Play.Active("HelpDlg"));
    }

    [Fact]
    public void RankShowsTheListBestFirstFromOneAndHidesTheRowsPastIt()
    {
        Play.Fresh();
        // Scores are added out of order. The list must read 30, 20, 10, Row0 must be numbered from
        // 1, and Row3 must be hidden because there are only three entries.
        LocalDB.addScore("B", 20);
        LocalDB.addScore("A", 30);
        LocalDB.addScore("C", 10);
        Play.Load("Menu");
        Play.Click("rank");
        var row = Play.Find("Row0").transform;
        Assert.Equal("1", row.Find("Idx").GetComponent<UILabel>().text);
        Assert.Equal("A", row.Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("10", Play.Find("Row2").transform.Find("Score").GetComponent<UILabel>().text);
        Assert.False(Play.Active("Row3"));
        Play.Click("backBtn");
        Assert.True(Play.Active("MainMenu"));
    }

    [Fact]
    public void TheRankListKeepsTheTenBest()
    {
        Play.Fresh();
        // Twelve scores, 1 to 12, go in rising order. The ten best are 12 down to 3, so 1 and 2
        // drop out.
        for (int score = 1; score <= 12; score++)
            LocalDB.addScore("P" + score, score);
        Assert.Equal(10, LocalDB.rankList.Count);
        Assert.Equal(12, LocalDB.rankList[0].score);
        Assert.Equal(3, LocalDB.rankList[9].score);
    }

    [Fact]
    public void CarSelectBuysOnceSelectsAndAsksForGoldWhenShort()
    {
        Play.Fresh();
        // With 150 gold, buying car1 at $100 leaves 50. Reselecting a bought car must cost
        // nothing, and car2's price must be more than the 50 left, so its click asks for gold.
        LocalDB.gold = 150;
        Play.Load("Menu");
        Play.Click("play");
        // car1 is labelled Car 2 and shows its price while it is not yet bought.
        Assert.Equal("Car 2: $100", Play.Find("car1").transform.Find("Label").GetComponent<UILabel>().text);
        Play.Click("car1");
        Assert.Equal(1, LocalDB.selectCar);
        Assert.Equal(50, LocalDB.gold);
        Play.Click("car0");
        Play.Click("car1");
        Assert.Equal(50, LocalDB.gold);
        Assert.Equal("Car 1: bought", Play.Find("car0").transform.Find("Label").GetComponent<UILabel>().text);
        Play.Click("car2");
        Assert.True(Play.Active("NotEnoughGoldDlg"));
        // The refused purchase must leave car1 selected.
        Assert.Equal(1, LocalDB.selectCar);
        Play.Click("confirmBtn");
        Assert.False(Play.Active("NotEnoughGoldDlg"));
        // Confirming the gold prompt asks the ad SDK for free coins.
        Assert.True(Play.Said("ShowFreeCoin"));
        Play.Click("car2");
        Play.Click("cancelBtn");
        Assert.False(Play.Active("NotEnoughGoldDlg"));
        Play.Click("backBtn");
        Assert.True(Play.Active("MainMenu"));
    }

    [Fact]
    public void StartSavesAndLoadsTheRaceWithTheChosenCarThroughLoading()
    {
        Play.Fresh();
        // Car 2 is made the chosen car before the menu loads. The race must then use that car's
        // top speed, and the choice must be saved.
        LocalDB.boughtCars = 7;
        LocalDB.selectCar = 2;
        Play.Load("Menu");
        Play.Click("play");
        Play.Click("startBtn");
        Play.Frames(2);
        Assert.Equal("25%", Play.Text("Num"));
        Play.Until(() => Engine.scene == "Game");
        // One frame after the scene switch lets the race read the chosen car's speed.
        Play.Frames(1);
        Assert.Equal(Global.MAX_CAR_SPEED[2], Game.maxSpeed);
        Assert.Equal(2, PlayerPrefs.GetInt("selectCar"));
    }

    [Fact]
    public void RateShowsQuitDlgOverTheMenuAndItsButtonsWork()
    {
        Play.Start();
        Play.Click("rate");
        Assert.True(Play.Active("QuitDlg"));
        Assert.True(Play.Active("MainMenu"));
        Play.Click("confirmBtn");
        Assert.False(Play.Active("QuitDlg"));
        // Confirm opens the vote address, and exit hides the interstitial before quitting.
        Assert.True(Play.Said("OpenURL " + TaltetixConf.voteUrl));
        Play.Click("rate");
        Play.Click("cancelBtn");
        Assert.False(Play.Active("QuitDlg"));
        Play.Click("rate");
        Play.Click("moreBtn");
        Assert.True(Play.Said("ShowMoreGame True"));
        Play.Click("exitBtn");
        Assert.True(Play.Said("HideAd AMOB_INTERTITIAL"));
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void MoreAsksTheAdSdkForMoreGames()
    {
        Play.Start();
        Play.Click("more");
        Assert.True(Play.Said("ShowMoreGame True"));
    }

    [Fact]
    public void OfferedFreeGoldIsAddedSavedAndToastedButNothingForZero()
    {
        Play.Fresh();
        // The offer flag is set before loading, so the menu shows the free button.
        TaltetixFacade.Instance.freeCoinOffered = true;
        Play.Load("Menu");
        Assert.True(Play.Active("free"));
        FacadeListener.GetFreeGoldSuccess(50);
        // A zero grant must change nothing, leaving gold and the saved value at 50.
        FacadeListener.GetFreeGoldSuccess(0);
        Assert.Equal(50, LocalDB.gold);
        Assert.Equal(50, PlayerPrefs.GetInt("gold"));
        Assert.True(Play.Said("Toast You have got $50."));
    }

    [Fact]
    public void SavedDataIsReadBackOnTheNextStart()
    {
        Play.Fresh();
        LocalDB.gold = 70;
        LocalDB.selectCar = 1;
        LocalDB.boughtCars = 3;
        LocalDB.soundOff = true;
        LocalDB.addScore("ACE", 99);
        // The next start reads the file again.
        PlayerPrefs.file = PlayerPrefs.file;
        // Clearing the in-memory values first means Init can only pass the asserts below by
        // reading them back from the file.
        LocalDB.rankList = null;
        LocalDB.gold = LocalDB.selectCar = LocalDB.boughtCars = 0;
        LocalDB.soundOff = false;
        LocalDB.Init();
        Assert.Equal(70, LocalDB.gold);
        Assert.Equal(1, LocalDB.selectCar);
        Assert.True(LocalDB.IsBought(1));
        Assert.True(LocalDB.soundOff);
        Assert.Equal("ACE", LocalDB.rankList[0].name);
    }
}
