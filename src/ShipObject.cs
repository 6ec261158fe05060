/*
 * Holds a ship prefab's data assets and gun slots for other components.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipObject : MonoBehaviour {
    public ShipDataObject ShipData;
    public ShipDataObject EnemyData;
    public List<GunSlot> GunSlots = new List<GunSlot>();
}
