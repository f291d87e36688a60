using UnityEngine;

/// <summary>
/// The police car that chases behind the player's car with its siren, silent while sound is off.
/// </summary>
public class PoliceCar
{
    private const float DISTANCE = 12;
    private readonly Transform trans;
    private readonly AudioSource siren;
    private bool _soundOff;

    public PoliceCar(Transform trans)
    {
        this.trans = trans;
        siren = trans.GetComponent<AudioSource>();
        soundOff = LocalDB.soundOff;
    }

    public bool soundOff
    {
        get { return _soundOff; }
        set
        {
            _soundOff = value;
            if (value)
                siren.Stop();
        }
    }

    public void Active()
    {
        Vector3 car = Game.mycar_transform.position;
        trans.position = new Vector3(car.x, trans.position.y, car.z - DISTANCE);
        if (!_soundOff && !siren.isPlaying)
            siren.Play();
    }
}
