/// <summary>
/// The data of a vehicle the player can own.
/// </summary>
public class PlayerShipData : ShipDataObject {
    public bool Locked;
}
