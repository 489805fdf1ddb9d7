/*
 * Keeps a police car CHASE_DISTANCE behind the player, drifting toward the player's x. Active
 * restarts the siren on the same object whenever it has stopped, unless soundOff was set true,
 * which also stops it at once.
 */
using UnityEngine;

/// <summary>
/// 在玩家车后面追赶的警车
/// </summary>
public class PoliceCar
{
    public const float CHASE_DISTANCE = 15f;
    private readonly Transform trans;
    private readonly AudioSource siren;
    private bool _soundOff;

    public PoliceCar(Transform trans)
    {
        this.trans = trans;
        siren = trans.GetComponent<AudioSource>();
    }

    public void Active()
    {
        Vector3 car = Game.mycar_transform.position;
        Vector3 pos = trans.position;
        pos.x = Mathf.Lerp(pos.x, car.x, 0.3f);
        // z is set exactly, while x closes 30% of its gap per call: a gap of 10 becomes 7.
        pos.z = car.z - CHASE_DISTANCE;
        trans.position = pos;
        if (siren != null && !siren.isPlaying && !_soundOff)
        {
            siren.Play();
        }
    }

    public bool soundOff
    {
        set
        {
            _soundOff = value;
            if (siren != null && value)
            {
                siren.Stop();
            }
        }
    }
}
