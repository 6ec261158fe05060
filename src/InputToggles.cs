using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script handles turning touch toggles off when there is no input.
/// </summary>
public class InputToggles : MonoBehaviour
{
    public Toggle[] Toggles;

    void FixedUpdate()
    {
        foreach (Toggle toggle in Toggles)
        {
            if (toggle == null)
            {
                continue;
            }

            // Runs each physics step, so toggles go off within one step after all fingers lift.
            if (toggle.isOn && Input.touchCount == 0)
            {
                toggle.isOn = false;
            }
        }
    }
}
