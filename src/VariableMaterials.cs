using UnityEngine;

/// <summary>
/// A vehicle renderer that takes the material of the equipped skin; an unknown skin puts its
/// own material back. On enable it shows the skin saved for its vehicle.
/// </summary>
public class VariableMaterials : MonoBehaviour
{
    protected Renderer _renderer;
    protected Material _ownMaterial;

    protected void OnEnable()
    {
        CharacterShip ship = GetComponentInParent<CharacterShip>();
        SetSkin(ship.Data as PlayerShipData, ship.ShipStats.SkinId);
    }

    public void SetSkin(PlayerShipData data, string skinId)
    {
        if (_renderer == null)
        {
            _renderer = GetComponent<Renderer>();
            _ownMaterial = _renderer.sharedMaterial;
        }

        Skin skin = data != null ? System.Array.Find(data.Skins, x => x.Id == skinId) : null;
        Material material = skin != null ? skin.Material.Value : null;
        _renderer.sharedMaterial = material != null ? material : _ownMaterial;
    }
}
