using UnityEngine;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// The gem mine's tab of the gold mine screen.
    /// </summary>
    public class GemMineTab : MonoBehaviour
    {
    }
}
