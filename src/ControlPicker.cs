/*
 * Displays the current camera rotation control on a button and lets the player cycle through it,
 * reading the starting value from EventManager and writing each change back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlPicker : MonoBehaviour
{
  public Text buttonText;
    private ControlType rotateControlInput;
    private int index;

    private void Start()
    {
        EventManager.GetCameraControl(SetControlType);
    }

    void SetControlType(int control)
    {
        rotateControlInput = (ControlType)control;
        index = control;

        buttonText.text = rotateControlInput.ToString();
    }
    public void SwitchControls()
    {
        index++;
        // When the next integer is not a defined ControlType value, the index wraps back to 0.
        if (!System.Enum.IsDefined(typeof(ControlType), index))
            index = 0;
        SetControlType(index);
        EventManager.SetCameraControl(index);
    }


}
