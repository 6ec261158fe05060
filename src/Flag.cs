using UnityEngine;

/// <summary>
/// The flag cloth on a vehicle: shows the texture of a Database flag, or Default for none. On
/// enable it shows the flag saved for its vehicle.
/// </summary>
public class Flag : MonoBehaviour
{
    public Texture2D Default;

    protected void OnEnable()
    {
        CharacterShip ship = GetComponentInParent<CharacterShip>();
        if (ship != null && ship.ShipStats != null)
        {
            SetFlag(ship.ShipStats.FlagId);
        }
    }

    public void SetFlag(string id)
    {
        Database.Flag flag = Database.Instance.GetFlag(id);
        Texture texture = flag != null && flag.Texture != null ? flag.Texture : Default;
        GetComponent<Renderer>().material.mainTexture = texture;
    }
}
