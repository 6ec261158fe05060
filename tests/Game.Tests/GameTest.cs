using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using WelbeVel.Garage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh engine, its own save folder and a store that has sold nothing;
    /// Restart starts the game again on the same saves.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveFolder;

        protected GameTest()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
            StandInStore.Reset();
            Fresh();
        }

        protected void StartGame()
        {
            World.Start();
        }

        protected void Restart()
        {
            Fresh();
            World.Start();
        }

        protected static string Run(params string[] commands)
        {
            StringWriter output = new StringWriter();
            foreach (string command in commands) Example.Program.Execute(command, output);
            return output.ToString();
        }

        protected static void Tap(string path)
        {
            Assert.True(Host.Tap(path), "no active object at " + path);
            Host.Step();
        }

        protected static bool Loaded(string scene)
        {
            return UnityEngine.SceneManagement.SceneManager.GetSceneByName(scene).isLoaded;
        }

        /// <summary>The stats saved for the vehicle with this ID, as CharacterShip.Load reads them.</summary>
        protected static ShipStats SavedStats(string id)
        {
            return WelbeVel.Serialize.SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString(id + "_Stats"));
        }

        /// <summary>
        /// A new engine, and no handler left on the game's static events from the last start. The
        /// engine reset runs no OnDestroy, so the ItemSelect registry is emptied here as the
        /// unloaded menu scene would, or the next start would find the old garage as "Shop".
        /// </summary>
        private static void Fresh()
        {
            foreach (Type type in typeof(Account).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
                }
            }
            ((IDictionary)typeof(ItemSelect<GaragePlayer>).GetField("_instances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            Host.Reset();
        }

        public void Dispose()
        {
            try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
        }
    }
}
