/*
 * Forwards special item clicks and uses to inspector events, passing the special's type and
 * ignoring calls with an amount of zero or less.
 */
using System;
using UnityEngine.Events;

public class PowerUpsEvent : UnityEngine.MonoBehaviour
{

    public SpecialUnityEvent OnUse;
    public SpecialUnityEvent OnClick;

    private void OnEnable()
    {
        EventManager.OnSpecialClick += OnSpecialClicked;
        EventManager.OnSpecialUsed += OnSpecialUsed;
    }
    
    private void OnDisable()
    {
        EventManager.OnSpecialClick -= OnSpecialClicked;
        EventManager.OnSpecialUsed -= OnSpecialUsed;
    }

    private void OnSpecialUsed(SpecialType item, int amount)
    {
        if (amount > 0 && OnUse != null)
        {
            OnUse.Invoke(item);
        }
    }

    private void OnSpecialClicked(SpecialType item, int amount)
    {
        if (amount > 0 && OnClick != null)
        {
            OnClick.Invoke(item);
        }
    }

    /// <summary>
    /// A non-generic subclass lets Unity serialize the event and show it in the inspector.
    /// </summary>
    [Serializable]
    public class SpecialUnityEvent : UnityEvent<SpecialType>
    {
    }
}
