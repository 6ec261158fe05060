using System;
using UnityEngine;
using WelbeVel.TimeTools;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// The saved state of the gem mine: whether a cycle runs, when it ends (UTC ticks) and the gems
    /// it holds (indices into the mine's gem prefabs).
    /// </summary>
    [Serializable]
    public class GemMineSaveData
    {
        private const string SaveKey = "GemMineSaveData";

        public long Time;
        public bool Active;
        public int[] Gems = new int[0];

        public static GemMineSaveData Load()
        {
            string json = PlayerPrefs.GetString(SaveKey, string.Empty);
            return json == string.Empty ? new GemMineSaveData() : JsonUtility.FromJson<GemMineSaveData>(json);
        }

        public static void Save(GemMineSaveData data)
        {
            PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(data));
        }

        /// <summary>
        /// Rolls maxGems new gems; keepRunningCycle keeps those of a cycle that is running.
        /// </summary>
        public void GenerateGems(int prefabCount, int maxGems, bool keepRunningCycle)
        {
            if (keepRunningCycle && Active && Gems.Length == maxGems) return;
            Gems = new int[maxGems];
            for (int i = 0; i < maxGems; i++)
            {
                Gems[i] = UnityEngine.Random.Range(0, prefabCount);
            }
        }

        /// <summary>
        /// Starts a cycle that ends maxHours from now.
        /// </summary>
        public void SetActive(long maxHours)
        {
            Active = true;
            Time = ProtectedTime.GetUTCTime().AddHours(maxHours).Ticks;
        }
    }
}
