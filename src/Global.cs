using UnityEngine;

/// <summary>
/// Race state shared by the scripts, the per-car tables indexed by LocalDB.selectCar, the sound ids
/// and the notices GameMediator listens for.
/// </summary>
public static class Global
{
    public static bool m_gamePause = false;
    public static bool isShowMagnet = false;
    public static bool isShowGod = false;
    public static int maxNpcCarNum = 2;
    public static float m_score = 0;
    public static float m_distance = 0;
    public static int m_scoreMultiFactor = 1;

    public static readonly Vector3 START_CAR_SPEED = new Vector3(0, 0, 60);

    public static readonly float[] MAX_CAR_SPEED = { 120, 140, 160 };
    public static readonly Vector3[] CAR_ACCS = { new Vector3(0, 0, 20), new Vector3(0, 0, 25), new Vector3(0, 0, 30) };
    /// <summary>At most 4: the life bar has four steps.</summary>
    public static readonly int[] CAR_LIFE = { 2, 3, 4 };
    public static readonly float[] MY_CAR_MASS = { 1, 1.2f, 1.5f };
    public static readonly float[] MY_CAR_DRAG = { 0.5f, 0.6f, 0.7f };
    /// <summary>Speed above the start speed that raises the score multiplier by one.</summary>
    public static readonly float[] SCORE_MULTI_STEP = { 10, 12, 15 };
    /// <summary>Gauge degrees per unit of speed: the pointer turns 180 degrees at top speed.</summary>
    public static readonly float[] SPEED_RATE = { 180f / 120, 180f / 140, 180f / 160 };
    public static readonly int[] CAR_PRICE = { 0, 100, 300 };

    public static class AU_MAIN
    {
        public const int click = 0;
    }

    public static class AU_GAME
    {
        public const int start = 1;
        public const int turn = 2;
        public const int run = 3;
        public const int coins = 4;
        public const int collision = 5;
    }

    /// <summary>Each notice is the Notifications id that the dialogs send for it.</summary>
    public enum NOTICE
    {
        NOTICE_COUNTDOWN = Notifications.SHOW_COUNTDOWN,
        NOTICE_AUDIO_PLAY = Notifications.PLAY_SOUND,
        NOTICE_AUDIO_STOP = Notifications.STOP_SOUND,
        NOTICE_AUDIO_PLAY_LOOP = Notifications.PLAY_MUSIC,
        NOTICE_AUDIO_RESUMEALL = Notifications.RESUME_SOUND,
        NOTICE_GAME_QUIT = Notifications.SHOW_MAIN,
        NOTICE_GAME_START = Notifications.START_GAME,
        NOTICE_GAME_RESTART = Notifications.RESTART_GAME,
        NOTICE_SHOW_PAUSEDLG = Notifications.PAUSE_GAME,
        NOTICE_SHOW_GAMEOVER = Notifications.GAME_OVER,
        NOTICE_PAUSE_RESUME = Notifications.RESUME_GAME,
        NOTICE_V_SOUND_OFF = Notifications.SOUND_OFF,
    }
}
