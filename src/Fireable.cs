using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fire control of one gun slot of a vehicle: its guns and the values they fire with.
/// </summary>
public class Fireable : MonoBehaviour
{
    public SlotType SlotType;
    public bool Controllable;
    public ProjectileType ProjectileType;
    public LayerMask FireLayer;
    public AudioClip[] FireClips;
    public List<Gun> Guns = new List<Gun>();

    protected float _damage;
    protected float _fireRate;
    protected float _range;
    protected bool _isPlayer;

    public void SetGunValues(float damage, float fireRate, float range, bool isPlayer)
    {
        _damage = damage;
        _fireRate = fireRate;
        _range = range;
        _isPlayer = isPlayer;
    }

    /// <summary>
    /// Called once the slot's guns are mounted: each gun turns with this vehicle.
    /// </summary>
    public void OnMyGunUpdated()
    {
        foreach (Gun gun in Guns)
        {
            gun.Parent = transform;
        }
    }
}
