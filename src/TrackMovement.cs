/*
 * Animates tank tracks by scrolling each track material's texture offset and spinning the wheel
 * transforms beneath it. Each frame this is driven by a VehicleController's steer input and speed.
 * Initialize must run first: it reads the track renderers and speeds from a ShipInfo in the
 * children and collects each track's child transforms as wheels, and until it succeeds Update does
 * nothing. Offsets accumulate in leftOffset and rightOffset and are written to both materials at
 * the end of each frame.
 */
using UnityEngine;
using EVP;

public class TrackMovement : MonoBehaviour {
    public float ScrollSpeed = 1f;
    public float RotationSpeed = 700f;
    public Renderer LeftTrack;
    private Transform[] LeftWheels;
    public Renderer RightTrack;
    private Transform[] RightWheels;
    private float leftOffset, rightOffset;
    private VehicleController controller;
    /// <summary>
    /// Fraction applied to the inner track while turning on the move; 0.5 makes it scroll at half
    /// the outer track's rate.
    /// </summary>
    public float CompensationSpeed = 0.5f;
    /// <summary>
    /// Fixed fraction of ScrollSpeed used when turning in place, independent of vehicle speed.
    /// </summary>
    private float OnSpotTurnSpeed = 0.15f;
    private bool initialized;

    /// <summary>
    /// The inspector values of the tracks and speeds are replaced by ShipInfo values. With fewer
    /// than two tracks it returns without setting initialized, which keeps its previous value.
    /// </summary>
    public void Initialize() {
        controller = GetComponent<VehicleController>();

        ShipInfo tanksInfo = GetComponentInChildren<ShipInfo>();
        if (tanksInfo == null) { initialized = false; return; }

        // Tracks[0] is always used as the left track and Tracks[1] as the right one; further
        // entries are ignored.
        if (tanksInfo.Tracks.Length >= 2) {
            LeftTrack = tanksInfo.Tracks[0];
            RightTrack = tanksInfo.Tracks[1];
            ScrollSpeed = tanksInfo.TrackScrollSpeed;
            RotationSpeed = tanksInfo.TrackRotationSpeed;
            initialized = true;
        }
        else {
            return;
        }

        // Each child of a track renderer becomes a wheel with a random starting angle of 0 to 359
        // degrees about local X. A track with no children leaves its array null, which
        // RotateWheels skips.
        if (LeftTrack.transform.childCount != 0) {
            LeftWheels = new Transform[LeftTrack.transform.childCount];
            for (int i = 0; i < LeftWheels.Length; i++) {
                LeftWheels[i] = LeftTrack.transform.GetChild(i);
                LeftWheels[i].Rotate(new Vector3(Random.Range(0, 360), 0, 0));
            }
        }

        if (RightTrack.transform.childCount != 0) {
            RightWheels = new Transform[RightTrack.transform.childCount];
            for (int i = 0; i < RightWheels.Length; i++) {
                RightWheels[i] = RightTrack.transform.GetChild(i);
                RightWheels[i].Rotate(new Vector3(Random.Range(0, 360), 0, 0));
            }
        }
    }

    void Update() {
        if (!initialized) return;
        float moveSpeed = 0;
        float moveAmount;
        if (controller.steerInput != 0) {
            // Below an absolute speed of 0.2, any steer input counts as turning in place, where
            // the two tracks run in opposite directions.
            bool onSpot = Mathf.Abs(controller.speed) < 0.2f;
            if (controller.steerInput < 0) {
                if (onSpot) {
                    // With ScrollSpeed 1 and a 0.02 s frame, moveAmount is 1 × 0.02 × 0.15 =
                    // 0.003, and each wheel turns 0.003 × 700 = 2.1 degrees.
                    moveAmount = ScrollSpeed * Time.deltaTime * OnSpotTurnSpeed;
                    leftOffset += moveAmount;
                    rightOffset -= moveAmount;
                    RotateWheels(LeftWheels, -1, moveAmount);
                    RotateWheels(RightWheels, 1, moveAmount);
                }
                else {
                    // InverseLerp clamps to 0..1, so a steer input while reversing faster than 0.2
                    // gives 0 and both tracks stop; half of maxSpeedForward gives 0.5.
                    moveSpeed = Mathf.InverseLerp(0, controller.maxSpeedForward, controller.speed);
                    moveAmount = ScrollSpeed * Time.deltaTime * moveSpeed;
                    // Left is the inner track when steering left: with moveAmount 0.01 and
                    // CompensationSpeed 0.5, it moves 0.005 while the right track moves 0.01.
                    leftOffset -= moveAmount * CompensationSpeed;
                    rightOffset -= moveAmount;
                    RotateWheels(LeftWheels, 1, moveAmount * CompensationSpeed);
                    RotateWheels(RightWheels, 1, moveAmount);
                }
            }
            else if (controller.steerInput > 0) {
                if (onSpot) {
                    moveAmount = ScrollSpeed * Time.deltaTime * OnSpotTurnSpeed;
                    leftOffset -= moveAmount;
                    rightOffset += moveAmount;
                    RotateWheels(LeftWheels, 1, moveAmount);
                    RotateWheels(RightWheels, -1, moveAmount);
                } else {
                    moveSpeed = Mathf.InverseLerp(0, controller.maxSpeedForward, controller.speed);
                    moveAmount = ScrollSpeed * Time.deltaTime * moveSpeed;
                    // Mirror of the left turn: the right track is the inner one and runs at the
                    // CompensationSpeed fraction.
                    leftOffset -= moveAmount;
                    rightOffset -= moveAmount * CompensationSpeed;
                    RotateWheels(LeftWheels, 1, moveAmount);
                    RotateWheels(RightWheels, 1, moveAmount * CompensationSpeed);
                }
            }
        }
        else if (controller.speed > 0) {
            // Straight forward driving: both tracks move by the same amount, scaled by speed over
            // maxSpeedForward.
            moveSpeed = Mathf.InverseLerp(0, controller.maxSpeedForward, controller.speed);
            moveAmount = ScrollSpeed * Time.deltaTime * moveSpeed;
            leftOffset -= moveAmount;
            RotateWheels(LeftWheels, 1, moveAmount);
            rightOffset -= moveAmount;
            RotateWheels(RightWheels, 1, moveAmount);
        }
        else {
            // Uses the reverse maximum and the absolute speed. Offsets increase and the wheels turn
            // back, so the texture scrolls the other way than when driving forward.
            moveSpeed = Mathf.InverseLerp(0, controller.maxSpeedReverse, Mathf.Abs(controller.speed));
            moveAmount = ScrollSpeed * Time.deltaTime * moveSpeed;
            leftOffset += moveAmount;
            RotateWheels(LeftWheels, -1, moveAmount);
            rightOffset += moveAmount;
            RotateWheels(RightWheels, -1, moveAmount);
        }
        // Renderer.material gives this renderer its own material instance, so changing the offset
        // does not affect other objects sharing the asset.
        LeftTrack.material.mainTextureOffset = new Vector2(leftOffset, 0);
        RightTrack.material.mainTextureOffset = new Vector2(rightOffset, 0);
    }

    /// <summary>
    /// Rotates each wheel by speed × direction × RotationSpeed degrees about local X, where
    /// direction 1 is forward and -1 backward; a null array is skipped.
    /// </summary>
    void RotateWheels(Transform[] list, float direction, float speed) {
        if (list == null) return;
        for (int i = 0; i < list.Length; i++) {
            list[i].Rotate(new Vector3(speed * direction * RotationSpeed, 0, 0), Space.Self);
        }
    }
}
