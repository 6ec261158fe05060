/*
 * A ScriptableObject asset holding an array of fire sound clips.
 */
using UnityEngine;

public class ProjectileData : ScriptableObject
{
    public AudioClip[] FireSounds;
}
