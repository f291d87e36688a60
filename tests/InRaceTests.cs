/*
 * Drives a running race through pausing, focus loss, game over, name submission, restart and the
 * way back to the menu. It checks what the player would see and the lines the ad and tracking
 * calls print. Each test starts from Play.Race on fresh saved data. GameOver forces the last life
 * to be lost rather than steering into traffic, so the over dialog can be reached from any point
 * in a race.
 */
using IceEngine.Patterns;
using UnityEngine;
using Xunit;

public class InRaceTests
{
    static float CarZ { get { return Game.mycar_transform.position.z; } }

    /// <summary>
    /// Sets one life left and the after-collide state directly, then runs frames until the game
    /// itself opens the over dialog.
    /// </summary>
    static void GameOver(Game game)
    {
        game.carLife = 1;
        game.state = Game.ST_AFTER_COLLIDE;
        Play.Until(() => Play.Active("DlgOver"));
    }

    [Fact]
    public void EscapePausesAtOnceFreezesTimeAfterHalfASecondAndEscapeResumes()
    {
        Play.Race();
        Play.Key("Escape");
        Assert.True(Play.Active("DlgPause"));
        Assert.True(Play.Said("ShowAd AMOB_INTERTITIAL POS_3"));
        float z = CarZ;
        // At about sixty frames a second, 40 frames is roughly 0.67 s, which is past the half
        // second after which timeScale must reach zero. The car must not have moved in that time.
        Play.Frames(40);
        Assert.Equal(z, CarZ);
        Assert.Equal(0, Time.timeScale);
        Play.Key("Escape");
        Assert.False(Play.Active("DlgPause"));
        Assert.Equal(1, Time.timeScale);
        Play.Drive(10);
        Assert.True(CarZ > z);
    }

    [Fact]
    public void RegainedFocusShowsThePauseAndContinueClosesItOnceTheCountdownHasRun()
    {
        Play.Race();
        // Losing focus must pause at once. Regaining it leaves the pause dialog up.
        Engine.Broadcast("OnApplicationFocus", false);
        Assert.True(Global.m_gamePause);
        Engine.Broadcast("OnApplicationFocus", true);
        // The wait lets the pause's countdown run out, after which Continue must close the dialog
        // and restore full speed.
        Play.Frames(40);
        Play.Click("Continue");
        Assert.False(Play.Active("DlgPause"));
        Assert.False(Global.m_gamePause);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ContinueBeforeTheTapShowsTheCountdownAgain()
    {
        // Uses Start rather than Race, so the countdown has not been tapped. After 30 frames,
        // Escape hides the countdown, and Continue must bring it back instead of resuming the
        // race.
        Play.Start("Game");
        Play.Frames(30);
        Play.Key("Escape");
        Assert.False(Play.Active("CountDown"));
        Play.Click("Continue");
        Assert.True(Play.Active("CountDown"));
        Assert.False(Play.Active("DlgPause"));
    }

    [Fact]
    public void ThePauseSoundButtonFlipsAndSavesSoundOffAndSilencesTheSiren()
    {
        Play.Race();
        Play.Frames(10);
        Play.Key("Escape");
        // The label must read on before the click, so the later off reading shows a real flip.
        Assert.Equal("Sound: on", Play.Find("SoundBtn").transform.Find("Label").GetComponent<UILabel>().text);
        Play.Click("SoundBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("soundOff"));
        Assert.True(Play.Audio.SoundOff);
        // The siren is the AudioSource on PoliceCar, and it must stop as soon as sound is switched
        // off.
        Assert.False(GameObject.Find("PoliceCar").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Sound: off", Play.Find("SoundBtn").transform.Find("Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void GameOverShowsTheRoundKeepsThePauseShutAndEscapeGoesToAWorkingMenu()
    {
        var game = Play.Race();
        // About a second of driving, with traffic cleared each frame so no crash ends the round
        // early.
        Play.Drive(60);
        GameOver(game);
        Assert.True(Play.Find("DlgOver").GetComponent<OverDlg>().isShow());
        Assert.Equal(Play.Text("ScoreTxt"), Play.Text("Score"));
        Assert.Equal(Play.Text("TimeTxt"), Play.Text("Time"));
        Assert.True(Play.Said("ShowAd AMOB_INTERTITIAL POS_1"));
        Assert.NotEqual(Vector3.one, Play.Find("Box").transform.localScale);
        // Sending the pause notification while the over dialog is up must not open the pause
        // dialog.
        Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
        Assert.False(Play.Active("DlgPause"));
        Play.Click("Box");
        Assert.True(Play.Said("ShowAd AMOB_INTERTITIAL POS_2"));
        Play.Click("Solo");
        Assert.True(Play.Said("TrackEvent SOLO VIEW 0"));
        Play.Key("Escape");
        // Escape on the over dialog switches to the Menu scene. The 40 frames let the buttons
        // slide in to x 0 before help is clicked.
        Assert.Equal("Menu", Engine.scene);
        Play.Frames(40);
        Assert.Equal(0, Play.Find("play").transform.position.x);
        Play.Click("help");
        Assert.True(Play.Active("HelpDlg"));
    }

    [Fact]
    public void SubmitSavesTheTypedNameAndAnUntouchedNameAsPlayer1()
    {
        var game = Play.Race();
        Play.Drive(60);
        GameOver(game);
        Play.Click("Submit");
        var field = Play.Find("EnterName").GetComponent<UIInput>();
        // The field shows its placeholder until it is clicked.
        Assert.Equal("ENTER NAME", field.text);
        Play.Click("EnterName");
        Assert.Equal("", field.text);
        // Clicking EnterName made it the selected input, so typing is done through
        // UIInput.selected.
        UIInput.selected.text = "ACE";
        Play.Click("Yes");
        Play.Click("Submit");
        Play.Click("Yes");
        // The first Submit saved the typed name. The second left the field untouched and saved
        // Player1, which must rank after ACE.
        Assert.Equal("ACE", LocalDB.rankList[0].name);
        Assert.Equal("Player1", LocalDB.rankList[1].name);
        Assert.Equal(GameUI.instance.score, LocalDB.rankList[0].score);
    }

    [Fact]
    public void RestartFromThePauseOrTheOverDialogStartsTheRoundAgain()
    {
        var game = Play.Race();
        // Runs the same restart check once from the pause and once from the over dialog within one
        // race. RunRound at the end of each pass puts the race back into running for the next
        // pass.
        foreach (var from in new[] { "pause", "over" })
        {
            Play.Frames(120);
            // Dropping to one life first means the later check that lives equal CAR_LIFE[0] proves
            // the restart reset them.
            game.carLife = 1;
            if (from == "pause") Play.Key("Escape");
            else GameOver(game);
            Play.Frames(40);
            Play.Click("Restart");
            // One frame lets the restart take effect before the round's state is read.
            Play.Frames(1);
            Assert.Equal(Game.ST_COUNTDOWN, game.state);
            Assert.True(Play.Active("CountDown"));
            Assert.Equal("0", Play.Text("ScoreTxt"));
            Assert.Equal("0", Play.Text("DistanceTxt"));
            Assert.Equal(0, GameUI.instance.time);
            Assert.Equal(Global.CAR_LIFE[0], game.carLife);
            Assert.Empty(Car.activeCars);
            Assert.Empty(GameScene.Instance.list_items);
            Assert.Equal(1, Time.timeScale);
            Play.RunRound();
        }
    }

    [Fact]
    public void MenuFromThePauseSavesAndLoadsAWorkingMenuThroughLoading()
    {
        Play.Race();
        // Gold is set only in memory, so the PlayerPrefs check shows that choosing Menu saved it.
        LocalDB.gold = 35;
        Play.Key("Escape");
        Play.Click("Menu");
        Assert.False(Play.Active("GameCamera"));
        Assert.Equal(35, PlayerPrefs.GetInt("gold"));
        Play.Frames(2);
        // Two frames in, the loading screen shows its first step of 25%.
        Assert.Equal("25%", Play.Text("Num"));
        Play.Until(() => Engine.scene == "Menu");
        Play.Frames(40);
        Assert.Equal(0, Play.Find("play").transform.position.x);
        Play.Click("rank");
        Assert.True(Play.Active("RankDlg"));
    }
}
