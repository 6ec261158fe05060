using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The garage's touch area: a sideways drag turns the shown vehicle and the camera around it.
/// </summary>
public class CameraTouchPanel : MonoBehaviour, IDragHandler
{
    public float Speed = 0.25f;

    protected float _angle;

    public void OnDrag(PointerEventData eventData)
    {
        _angle += eventData.delta.x * Speed;
    }

    public Quaternion GetRotation()
    {
        return Quaternion.Euler(0f, _angle, 0f);
    }
}
