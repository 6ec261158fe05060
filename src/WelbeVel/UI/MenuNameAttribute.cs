using UnityEngine;

namespace WelbeVel.UI
{
    /// <summary>
    /// Marks a string field that holds a menu name (an inspector drop-down in the editor).
    /// </summary>
    public class MenuNameAttribute : PropertyAttribute
    {
    }
}
