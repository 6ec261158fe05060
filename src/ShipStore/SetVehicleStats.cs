using UnityEngine;

namespace ShipStore
{
    /// <summary>
    /// The driving values of a vehicle, which CharacterShip finds on it; driving is not part of
    /// this project, so it holds nothing yet.
    /// </summary>
    public class SetVehicleStats : MonoBehaviour
    {
    }
}
