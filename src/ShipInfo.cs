using UnityEngine;

/// <summary>
/// Sits on a vehicle model: its hull renderer and its two tracks (left, right) with their speeds.
/// </summary>
public class ShipInfo : MonoBehaviour
{
    public MeshRenderer MeshRenderer;
    public Renderer[] Tracks = new Renderer[0];
    public float TrackScrollSpeed = 1f;
    public float TrackRotationSpeed = 700f;
}
