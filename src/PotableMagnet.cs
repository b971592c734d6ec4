/*
 * Plays a child particle effect and applies a MagneticField to a given room; the effect is found
 * in Awake, so it must exist before either method is called.
 */
using UnityEngine;

/// <summary>
/// 자석 아이템
/// </summary>
public class PotableMagnet : MonoBehaviour
{
    private ParticleSystem effect;
    private MagneticField  magnet = new MagneticField();

    public bool IsPlayEffect()
    {
        return effect.isPlaying;
    }

    public void MagneticField(Room effectRoom)
    {
        effect.Play();
        magnet.OccurEffect(effectRoom);
    }

    void Awake()
    {
        effect = transform.GetComponentInChildren<ParticleSystem>();
    }
}
