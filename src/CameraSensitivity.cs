using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The camera sensitivity slider: a Slider that also reports when the finger lets go of it.
/// </summary>
public class CameraSensitivity : Slider
{
    public UnityEvent OnReleased = new UnityEvent();

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        OnReleased.Invoke();
    }
}
