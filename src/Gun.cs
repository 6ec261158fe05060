using UnityEngine;

/// <summary>
/// A gun mounted on a vehicle: its barrels, where special turrets sit and how far it may turn.
/// </summary>
public class Gun : MonoBehaviour
{
    public Transform Parent;
    public bool LockRotation;
    public Transform[] Barrels = new Transform[0];
    public Transform[] SpecialGunSpawnPoint = new Transform[0];
    public Vector2 RotationLimit;

    public void SetRotationLimit(Vector2 limit)
    {
        RotationLimit = limit;
    }
}
