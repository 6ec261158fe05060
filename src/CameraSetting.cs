using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// How the garage camera frames one vehicle: its distance, how fast it gets there, and offsets.
/// </summary>
[Serializable]
public class CameraSetting
{
    public float Offset = 8f;
    public float DurationOffset = 0.5f;
    public Ease Ease = Ease.OutQuad;
    public Vector3 RotationOffset;
    public Vector3 PositionOffset;
}
