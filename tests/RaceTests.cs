/*
 * Checks the race itself: the drive-in and countdown, speed and steering, the brake, crashes at
 * the edge and into traffic, growing traffic, the coin, magnet, shield and life items, and sound
 * off. Most tests start from Play.Race. They then place items with AddAhead or move a traffic car
 * onto the player to cause a hit on a chosen frame. Play.Drive clears traffic each frame so only
 * the effect under test acts on the car. Time is counted in frames at about sixty a second, as the
 * one-second clock check shows.
 */
using System.Collections.Generic;
using System.Linq;
using IceEngine.Utils;
using UnityEngine;
using Xunit;

public class RaceTests
{
    static Vector3 CarAt { get { return Game.mycar_transform.position; } }

    /// <summary>
    /// Places an item in the car's lane, by default 1 ahead, close enough to be collected on the
    /// next frame.
    /// </summary>
    static Item AddAhead(int type, float ahead = 1)
    {
        return GameScene.Instance.AddItem(type, CarAt.x, CarAt.z + ahead);
    }

    [Fact]
    public void TheCarDrivesInThenATapCountsDownWithTheStartSoundAndStartsTheClock()
    {
        Play.Start("Game");
        Assert.Equal(Game.ST_COUNTDOWN, Game.Instance.state);
        Play.Until(() => Game.Instance.state == Game.ST_DEMO);
        // Once the drive-in is over, the hint sits at x -70.
        Assert.Equal(-70, Play.Find("Hint").transform.position.x);
        // A press and release is the tap that starts the countdown.
        Play.Key("down", "up");
        Play.Frames(30);
        Assert.True(Play.Active("Num3"));
        Assert.Contains(Global.AU_GAME.start, Play.Audio.played);
        Play.Until(() => Game.Instance.state == Game.ST_RUN);
        Assert.False(Play.Active("CountDown"));
        Play.Drive(60);
        // 60 frames of running is about one second, so the clock must read between 900 and 1100
        // ms.
        Assert.InRange(GameUI.instance.time, 900, 1100);
        Assert.Equal(TimeUtil.FormatMilliSecondsToString(GameUI.instance.time), Play.Text("TimeTxt"));
    }

    [Fact]
    public void HoldingReachesTopSpeedWithGasAndTheRunLoopAndReleasingSlowsBack()
    {
        Play.Race();
        Play.Key("down");
        // Holding for 240 frames, about four seconds, must reach MAX_CAR_SPEED[0].
        Play.Drive(240);
        Assert.Equal(Global.MAX_CAR_SPEED[0], Game.moveSpeed.z);
        Assert.True(Play.Active("gas1") && Play.Active("gas2"));
        Assert.Contains(Global.AU_GAME.run, Play.Audio.looping);
        Assert.Equal("120", Play.Text("SpeedTxt"));
        Assert.Equal(1, Play.Find("LeftAcc").GetComponent<UISlider>().sliderValue);
        // At top speed the pointer must stand at -90 degrees, compared to three decimals.
        Assert.Equal(-90, Play.Find("Pointer").transform.eulerAngles.z, 3);
        // One multiplier step for each SCORE_MULTI_STEP above the start speed.
        Assert.Equal(6, Global.m_scoreMultiFactor);
        Assert.NotEqual(0, Play.Find("Wheel0").transform.localEulerAngles.z);
        Play.Key("up");
        Play.Drive(120);
        Assert.Equal(Global.START_CAR_SPEED.z, Game.moveSpeed.z);
        Assert.False(Play.Active("gas1"));
        Assert.DoesNotContain(Global.AU_GAME.run, Play.Audio.looping);
        // The score multiplier lets the score outgrow the distance.
        Assert.True(int.Parse(Play.Text("ScoreTxt")) > int.Parse(Play.Text("DistanceTxt")));
    }

    [Fact]
    public void TiltMovesAndYawsTheCarWithTheTurnSound()
    {
        Play.Race();
        Play.Drive(1);
        Input.acceleration = new Vector3(0.3f, 0, 0);
        // After one plain frame, a 0.3 tilt for 10 frames moves the car to x 1.2, which is 0.12 a
        // frame, and yaws it 3.5 degrees.
        Play.Drive(10);
        Input.acceleration = Vector3.zero;
        Assert.Equal(1.2f, CarAt.x, 3);
        Assert.Equal(3.5f, Game.mycar_transform.localEulerAngles.y, 3);
        Assert.Contains(Global.AU_GAME.turn, Play.Audio.played);
    }

    [Fact]
    public void TheBrakeSlowsTheCarAndStaysDisabledForFiveSeconds()
    {
        Play.Race();
        Play.Click("BtnBrake");
        Play.Drive(60);
        Assert.True(Game.moveSpeed.z < Global.START_CAR_SPEED.z * 0.3f);
        // While the brake is disabled, clicking it must fail.
        Assert.False(UICamera.Click("BtnBrake"));
        Play.Drive(250);
        // 60 plus 250 frames is about 5.2 s, just past the five seconds the brake stays off.
        Assert.True(Play.Find("BtnBrake").GetComponent<BoxCollider>().enabled);
        // The brake's one speed reset has run: holding now speeds the car up.
        Play.Key("down");
        Play.Drive(60);
        Assert.True(Game.moveSpeed.z > Global.START_CAR_SPEED.z);
    }

    [Fact]
    public void WithoutAnAudioObjectTheRaceStillStarts()
    {
        Play.Fresh();
        // Engine.Load without Play.Load's extra frame means the Audio object is destroyed before
        // any frame runs. RunRound must still reach the running state.
        Engine.Load("Game");
        UnityEngine.Object.Destroy(Play.Find("Audio"));
        Play.RunRound();
    }

    [Fact]
    public void NearTheEdgeTheBloodGrowsAndAtTheEdgeTheCarCrashes()
    {
        var game = Play.Race();
        // A 0.5 tilt steers right until x 6.5. From there the blood overlay's alpha must rise, and
        // the car must crash at the edge, losing one life.
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Play.Until(() => CarAt.x >= 6.5f);
        var blood = Play.Find("Blood").GetComponent<UISprite>();
        float alpha = blood.alpha;
        Play.Drive(2);
        Assert.True(blood.alpha > alpha);
        Play.Until(() => game.state != Game.ST_RUN);
        Input.acceleration = Vector3.zero;
        Assert.Equal(Game.ST_AFTER_COLLIDE, game.state);
        Assert.Equal(Global.CAR_LIFE[0] - 1, game.carLife);
    }

    [Fact]
    public void TrafficAheadCostsALifeThenTheCarRespawnsAndWithNoneLeftTheGameIsOver()
    {
        var game = Play.Race();
        Play.Frames(10);
        Assert.Equal(2, Car.activeCars.Count);
        // After 10 frames, the two traffic cars must be ahead of the player and within 8 of the
        // road centre.
        Assert.All(Car.activeCars, c => Assert.True(c.transform.position.z > CarAt.z && Mathf.Abs(c.transform.position.x) < 8));
        Assert.True(GameObject.Find("PoliceCar").GetComponent<AudioSource>().isPlaying);
        // Moving a car onto the player causes the hit on the very next frame.
        Car.activeCars[0].transform.position = CarAt;
        Play.Frames(1);
        Assert.Equal(Global.CAR_LIFE[0] - 1, game.carLife);
        Assert.Contains(Global.AU_GAME.collision, Play.Audio.played);
        Play.Frames(1);
        Assert.Equal(10, Play.Find("mycar").GetComponent<Rigidbody>().relativeForce.z);
        var states = new List<int>();
        // Records each frame's state to check that RESET comes before START on the way back to
        // RUN, with the car recentred at x 0.
        Play.Until(() => { states.Add(game.state); return game.state == Game.ST_RUN; });
        Assert.True(states.IndexOf(Game.ST_RESET) < states.IndexOf(Game.ST_START));
        Assert.Equal(0, CarAt.x);
        Play.Frames(10);
        // A second hit must end the game once no life is left.
        Car.activeCars[0].transform.position = CarAt;
        Play.Until(() => Play.Active("DlgOver"));
        Assert.Equal(Game.ST_OVER, game.state);
    }

    [Fact]
    public void TrafficGrowsByOneCarPerThousandDistanceUpToTen()
    {
        Play.Race();
        // Distance 3000 must give 5 traffic cars. 100000 would pass ten, so the count must be held
        // at 10.
        Global.m_distance = 3000;
        Play.Drive(5);
        Assert.Equal(5, Global.maxNpcCarNum);
        Global.m_distance = 100000;
        Play.Drive(5);
        Assert.Equal(10, Global.maxNpcCarNum);
        Play.Frames(10);
        // Ten frames later the road must actually carry all ten cars.
        Assert.Equal(10, Car.activeCars.Count);
    }

    [Fact]
    public void ACoinAddsFiveGoldOneItemAFrameAndFliesOff()
    {
        Play.Race();
        GameScene.Instance.ClearRoadItem();
        int gold = LocalDB.gold;
        var coin = AddAhead(Item.TYPE_COIN);
        // Two coins at the same spot are taken one per frame, so gold rises by 5 after the first
        // frame and by 10 after the second.
        AddAhead(Item.TYPE_COIN);
        Play.Drive(1);
        Assert.Equal(gold + 5, LocalDB.gold);
        Assert.Contains(Global.AU_GAME.coins, Play.Audio.played);
        Play.Drive(1);
        Assert.Equal(gold + 10, LocalDB.gold);
        Play.Drive(40);
        // After 40 more frames the collected coin has flown off and been destroyed, so it compares
        // equal to null.
        Assert.True(coin == null);
    }

    [Fact]
    public void AMagnetPullsTheCoinsWithin30For13Seconds()
    {
        Play.Race();
        GameScene.Instance.ClearRoadItem();
        AddAhead(Item.TYPE_MAGNETIC);
        Play.Drive(1);
        Assert.True(Play.Active("IconMagnet"));
        var near = GameScene.Instance.AddItem(Item.TYPE_COIN, 5, CarAt.z + 20);
        // Both coins sit at x 5. Only the one 20 ahead is within 30, so only it starts moving
        // toward the car.
        var far = GameScene.Instance.AddItem(Item.TYPE_COIN, 5, CarAt.z + 60);
        Play.Drive(1);
        Assert.True(near.isMoving);
        Assert.False(far.isMoving);
        // 60 × 17 = 1020 frames, about 17 s, run past the 13 s magnet, with items cleared so none
        // renews it.
        Play.Drive(60 * 17, true);
        Assert.False(Global.isShowMagnet);
        Assert.False(Play.Active("IconMagnet"));
    }

    [Fact]
    public void AShieldBlinksTheCarAndLetsItPassThroughTrafficForSevenSeconds()
    {
        var game = Play.Race();
        GameScene.Instance.ClearRoadItem();
        AddAhead(Item.TYPE_GOD);
        Play.Frames(10);
        // Traffic is moved onto the shielded car to check that passing through costs no life.
        Car.activeCars[0].transform.position = CarAt;
        var heights = new List<float>();
        for (int i = 0; i < 10; i++)
        {
            Play.Frames(1);
            heights.Add(CarAt.y);
        }
        // The blink takes the car 1000 up or down on every 5th frame.
        Assert.Contains(heights, y => Mathf.Abs(y) == 1000);
        Assert.Contains(0, heights);
        Assert.Equal(Global.CAR_LIFE[0], game.carLife);
        // 660 frames, about 11 s, run past the seven-second shield, after which the car must stop
        // blinking.
        Play.Drive(60 * 11, true);
        Assert.False(Global.isShowGod);
        Assert.False(game.bHide);
    }

    [Fact]
    public void ALifeItemAddsALifeUpToTheCarsMaximumAndItemsBehindTheCameraGo()
    {
        var game = Play.Race();
        GameScene.Instance.ClearRoadItem();
        // Starting from one life, the first life item makes two. The second must not go past
        // CAR_LIFE[0].
        game.carLife = 1;
        AddAhead(Item.TYPE_LIFE);
        Play.Drive(1);
        Assert.Equal(2, game.carLife);
        AddAhead(Item.TYPE_LIFE);
        // A coin placed at the camera's z is behind the view and must be removed within two
        // frames.
        var behind = GameScene.Instance.AddItem(Item.TYPE_COIN, 5, Camera.main.transform.position.z);
        Play.Drive(2);
        Assert.Equal(Global.CAR_LIFE[0], game.carLife);
        Assert.True(behind == null);
    }

    [Fact]
    public void SoundOffSilencesTheAudioAndTheSiren()
    {
        Play.Fresh();
        // Sound is switched off before the scene loads, so nothing may play at all during the
        // round.
        LocalDB.soundOff = true;
        Play.Load("Game");
        Play.RunRound();
        Play.Frames(10);
        Assert.Empty(Play.Audio.played);
        Assert.False(GameObject.Find("PoliceCar").GetComponent<AudioSource>().isPlaying);
    }
}
