using UnityEngine;
using IceEngine.Patterns;

/// <summary>
/// Shows whether sound is off; a click flips it, saves it and tells the game.
/// </summary>
public class SoundButton : MonoBehaviour
{
    private bool _soundOff;

    public bool soundOff
    {
        get { return _soundOff; }
        set
        {
            _soundOff = value;
            GetComponentInChildren<UILabel>().text = value ? "Sound: off" : "Sound: on";
        }
    }

    private void OnClick()
    {
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        soundOff = !soundOff;
        LocalDB.soundOff = soundOff;
        LocalDB.save();
        Facade.Instance.SendNotification(Notifications.SOUND_OFF, soundOff);
    }
}
