using UnityEngine;

/// <summary>
/// The aim of the game camera; it follows the zoom mode CameraZoom sets.
/// </summary>
public class Targetting : MonoBehaviour
{
    public CameraZoom.ZoomType zoomType;
}
