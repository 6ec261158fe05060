/*
 * Registers one builder per numbered mission and special mission scene, up to LevelManager's last
 * indices. Each builder parses its number back out of the scene name to fetch reward data from
 * Database.Instance. Both kinds share Battlefield, which spawns catalogue enemies and two convoy
 * trucks and appends two objectives. They also share Dialogue, which adds a dialogue player only
 * when the catalogue has an entry under the scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The MissionN and SpecialMissionN scenes: the mission object with its data from the
    /// catalogue, its enemies (from the catalogue's enemy prefabs), the convoy to protect, the
    /// objectives over them, and the opening dialogue where the catalogue has one.
    /// </summary>
    public static class MissionScenes
    {
        public static void Register()
        {
            // Both loops start at 1 and include the last index, so a LastLevelIndex of 3 registers
            // Mission1, Mission2 and Mission3.
            for (int n = 1; n <= LevelManager.LastLevelIndex; n++) World.AddBuilder("Mission" + n, BuildMission);
            for (int n = 1; n <= LevelManager.LastSpecialMissionIndex; n++) World.AddBuilder("SpecialMission" + n, BuildSpecialMission);
        }

        private static void BuildMission(Scene scene)
        {
            GameObject root = Build.Root("Mission");
            // Strips the prefix: for Mission12 the substring is 12, so number is 12; int.Parse
            // throws when the rest is not an integer.
            int number = int.Parse(scene.name.Substring("Mission".Length));
            Mission mission = root.AddComponent<Mission>();
            mission.Data = Database.Instance.GetMission(number).Rewards;
            Battlefield(root, mission);
            Dialogue(root, scene.name);
        }

        private static void BuildSpecialMission(Scene scene)
        {
            GameObject root = Build.Root("SpecialMission");
            int number = int.Parse(scene.name.Substring("SpecialMission".Length));
            SpecialMission mission = root.AddComponent<SpecialMission>();
            // A SpecialMission is passed where Battlefield takes a Mission, so it is a Mission
            // subtype and gets the same objectives.
            mission.Data = Database.Instance.GetSpecialMission(number).Rewards;
            Battlefield(root, mission);
            Dialogue(root, scene.name);
        }

        /// <summary>
        /// Objective 1: destroy the three enemies while one of the two convoy trucks lives.
        /// Objective 2: destroy the boss within 90 seconds.
        /// </summary>
        private static void Battlefield(GameObject root, Mission mission)
        {
            // Two light enemies and one medium; with requiredTargets at 3, all three must be
            // destroyed.
            List<Health> enemies = new List<Health> { Enemy(root, TankType.Light, "Enemy1"), Enemy(root, TankType.Light, "Enemy2"), Enemy(root, TankType.Medium, "Enemy3") };
            Health boss = Enemy(root, TankType.Boss, "Boss");
            List<Health> convoy = new List<Health> { Convoy(root, "Convoy1"), Convoy(root, "Convoy2") };

            GameObject first = Build.Obj("Objective1", root);
            DestroyTargetsCondition destroy = first.AddComponent<DestroyTargetsCondition>();
            destroy.destructibles = new[] { Group("消灭敌方部队", enemies) };
            destroy.requiredTargets = 3;
            ProtectTargetsCondition protect = first.AddComponent<ProtectTargetsCondition>();
            protect.targets = convoy;
            // One living truck out of the two satisfies the protect condition.
            protect.requiredAliveTargets = 1;
            // The convoy group goes into the second condition's data, next to the protect
            // condition, while the enemy group lives on the destroy condition itself.
            mission.Objectives.Add(Objective(destroy, protect, Group("车队", convoy)));

            GameObject second = Build.Obj("Objective2", root);
            DestroyTargetsCondition destroyBoss = second.AddComponent<DestroyTargetsCondition>();
            destroyBoss.destructibles = new[] { Group("击败首领", new List<Health> { boss }) };
            destroyBoss.requiredTargets = 1;
            TimeLimitCondition timeLimit = second.AddComponent<TimeLimitCondition>();
            timeLimit.TimeLimit = 90f;
            timeLimit.Description = "摧毁首领";
            // The time limit has no group, so its data gets an empty array.
            mission.Objectives.Add(Objective(destroyBoss, timeLimit, null));
        }

        private static Health Enemy(GameObject root, TankType type, string name)
        {
            // Spawned as a child of the mission root and renamed. GetComponent searches only the
            // spawned root object and returns null when it has no Health.
            GameObject enemy = Object.Instantiate(Database.Instance.GetEnemy(type).Prefab, root.transform);
            enemy.name = name;
            return enemy.GetComponent<Health>();
        }

        private static Health Convoy(GameObject root, string name)
        {
            Health truck = Build.Add<Health>(root, name);
            // Each truck is a bare object with only a Health component, starting at 150.
            truck.StartHealth = 150f;
            return truck;
        }

        private static Destructible Group(string description, List<Health> targets)
        {
            return new Destructible { Description = description, Targets = targets };
        }

        private static MissionObjective Objective(ObjectiveCondition first, ObjectiveCondition second, Destructible secondGroup)
        {
            MissionObjective objective = new MissionObjective();
            objective.objectiveConditions.Add(first);
            objective.objectiveConditions.Add(second);
            // ObjectiveConditionData is kept index-for-index with objectiveConditions. Entry 0
            // always gets an empty array, and entry 1 gets the second group, or an empty array
            // when it is null, so neither entry holds a null array.
            objective.ObjectiveConditionData.Add(new ObjectiveConditionData { Destructibles = new Destructible[0] });
            objective.ObjectiveConditionData.Add(new ObjectiveConditionData { Destructibles = secondGroup == null ? new Destructible[0] : new[] { secondGroup } });
            return objective;
        }

        private static void Dialogue(GameObject root, string id)
        {
            // The ID is checked first, so GetDialogueData is called only for a scene the catalogue
            // lists; other scenes get no DisplayDialogueText.
            if (!Database.Instance.Dialogues.Exists(x => x.DialogueID == id)) return;
            root.AddComponent<DisplayDialogueText>().Dialogue = Database.Instance.GetDialogueData(id);
        }
    }
}
