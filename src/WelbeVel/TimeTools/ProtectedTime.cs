using System;
using UnityEngine;

namespace WelbeVel.TimeTools
{
    /// <summary>
    /// The current UTC time for timers the player must not speed up: the clock is read once a
    /// session and carried on by the game's own real-time counter, so changing the device clock
    /// while playing does not move it.
    /// </summary>
    public static class ProtectedTime
    {
        private static DateTime sessionStart;
        private static float sessionStartRealtime = float.MaxValue;

        public static DateTime GetUTCTime()
        {
            // A counter not past the anchor means a new session has begun (or none has yet).
            if (Time.realtimeSinceStartup <= sessionStartRealtime)
            {
                sessionStart = DateTime.UtcNow;
                sessionStartRealtime = Time.realtimeSinceStartup;
            }
            return sessionStart.AddSeconds(Time.realtimeSinceStartup - sessionStartRealtime);
        }
    }
}
