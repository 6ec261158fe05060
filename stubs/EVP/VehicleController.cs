// Stand-in for Edy's Vehicle Physics (EVP): VehicleController, holding the values the game reads
// (TrackMovement). Nothing drives the vehicle; the values stay as set.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        /// <summary>Steering input, -1 (left) .. 1 (right).</summary>
        public float steerInput;

        /// <summary>Forward speed in m/s (negative when reversing).</summary>
        public float speed;

        public float maxSpeedForward = 27.78f;
        public float maxSpeedReverse = 12f;
    }
}
