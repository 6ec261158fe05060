using UnityEngine.UI;

namespace WelbeVel.UI
{
    /// <summary>
    /// A page label: its template ("{Current}/{Total}", "{CurrentName}") and the Text it goes to.
    /// </summary>
    [System.Serializable]
    public class PageExpressionInfo
    {
        public string PageExpression;
        public Text PageText;
    }
}
