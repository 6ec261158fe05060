using System;
using UnityEngine;

/// <summary>
/// A paint of one vehicle: its shop icon, the material it puts on the hull and its price in gold.
/// </summary>
[Serializable]
public class Skin
{
    public string Id;
    public int Cost;
    public ResourceReference<Sprite> Sprite;
    public ResourceReference<Material> Material;
}
