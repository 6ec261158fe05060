/*
 * Converts a saved end time in ticks into remaining time. UpdateTime takes the end time minus the
 * current UTC time shifted by CheatMinutes, clamps it at zero and divides it by MaxHours in ticks.
 * NormalizedTime is therefore 1 when a full cycle remains and 0 once it has ended.
 */
using System;
using WelbeVel.TimeTools;

namespace WelbeVel.Hub
{
    public class TimeInfo
    {
        public double CheatMinutes = 0;
        public double MaxHours = 0;
        public TimeInfo(long savedTime, double maxHours)
        {

            MaxHours = maxHours;
            SavedTime = savedTime;
        }

        public long RemainingTime { get; protected set; }
        public double NormalizedTime { get; protected set; }

        public double NormalizedTimeInvert
        {
            // Elapsed fraction: 0.25 remaining gives 0.75.
            get { return -NormalizedTime + 1; }
        }

        public TimeSpan TimeSpan
        {
            get
            {
                return new TimeSpan(RemainingTime);
       
            }
        }

        public long SavedTime { get; protected set; }

        public void UpdateTime()
        {
            RemainingTime = Math.Max(SavedTime - ProtectedTime.GetUTCTime().AddMinutes(CheatMinutes).Ticks, 0);
            NormalizedTime = RemainingTime / (double)TimeSpan.FromHours(MaxHours).Ticks;
        }
    }
}
