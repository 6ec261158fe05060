using UnityEngine;

namespace WelbeVel.Analytics
{
    /// <summary>
    /// Custom analytics events; they go to the log.
    /// </summary>
    public static class AnalyticsManager
    {
        public static void CreateEvent(string category, string label)
        {
            Debug.Log("Analytics: " + category + " / " + label);
        }
    }
}
