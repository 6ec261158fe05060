using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using WelbeVel.UI;

/// <summary>
/// Runs the Endless mode: once the player starts the battle it sends wave after wave of enemies,
/// each wave one enemy more, and keeps the stats of the current wave and of the whole run. A
/// cleared wave opens the wave-complete screen; losing the vehicle opens the emergency repair,
/// and declining it fails the run.
/// </summary>
public class EndlessManager : Singleton<EndlessManager>
{
    [System.Serializable]
    public class WaveStats
    {
        public int Kills;
        public int KillRewards;
        public float ItemDropsSoft;
        public float ItemDropsHard;
        public int WaveRewardsSoft;
        public int WaveRewardsHard;
    }

    public int FirstWaveEnemies = 2;
    public TankType[] EnemyTypes = { TankType.Light, TankType.Medium };
    /// <summary>
    /// A cleared wave pays these times the wave number.
    /// </summary>
    public int WaveRewardSoft = 100;
    public int WaveRewardHard = 1;
    public Transform PlayerSpawn;

    public int CurrentWave { get; protected set; }
    public WaveStats CurrentWaveStats { get; protected set; }
    public WaveStats TotalWaveStats { get; protected set; }

    private readonly List<Health> _enemies = new List<Health>();

    protected override void Ini()
    {
        CurrentWaveStats = new WaveStats();
        TotalWaveStats = new WaveStats();
    }

    void OnEnable()
    {
        LoadInScenes.OnDoneHandler += LoadNextWave;
        EventManager.OnPickup += OnPickup;
        EventManager.OnPlayerHealthChanged += OnPlayerHealthChanged;
        EventManager.OnPlayerKilled += OnPlayerKilled;
        EventManager.OnWaveClearAnimationFinished += OnWaveClearAnimationFinished;
        EventManager.OnWaveFailAnimationFinished += OnWaveFailAnimationFinished;
    }

    void OnDisable()
    {
        LoadInScenes.OnDoneHandler -= LoadNextWave;
        EventManager.OnPickup -= OnPickup;
        EventManager.OnPlayerHealthChanged -= OnPlayerHealthChanged;
        EventManager.OnPlayerKilled -= OnPlayerKilled;
        EventManager.OnWaveClearAnimationFinished -= OnWaveClearAnimationFinished;
        EventManager.OnWaveFailAnimationFinished -= OnWaveFailAnimationFinished;
    }

    /// <summary>
    /// Starts the next wave; the wave-complete screen paused the game.
    /// </summary>
    public void LoadNextWave()
    {
        Time.timeScale = 1f;
        CurrentWave++;
        CurrentWaveStats = new WaveStats();
        int count = FirstWaveEnemies + CurrentWave - 1;
        for (int i = 0; i < count; i++)
        {
            GameObject enemy = Instantiate(Database.Instance.GetEnemy(EnemyTypes[i % EnemyTypes.Length]).Prefab, transform);
            enemy.name = "Enemy" + (i + 1);
            Health health = enemy.GetComponent<Health>();
            health.OnDeath += OnEnemyDeath;
            _enemies.Add(health);
        }
        EventManager.WaveStart(CurrentWave);
    }

    /// <summary>
    /// Puts the player's vehicle back at the spawn point for the next wave.
    /// </summary>
    public void ResetPlayer()
    {
        Player player = FindObjectOfType<Player>();
        player.transform.position = PlayerSpawn.position;
        player.transform.rotation = PlayerSpawn.rotation;
    }

    void OnEnemyDeath(Health enemy)
    {
        _enemies.Remove(enemy);
        int reward = GameStats.Instance.KillReward;
        CurrentWaveStats.Kills++;
        CurrentWaveStats.KillRewards += reward;
        TotalWaveStats.Kills++;
        TotalWaveStats.KillRewards += reward;
        if (_enemies.Count > 0) return;

        CurrentWaveStats.WaveRewardsSoft = WaveRewardSoft * CurrentWave;
        CurrentWaveStats.WaveRewardsHard = WaveRewardHard * CurrentWave;
        TotalWaveStats.WaveRewardsSoft += CurrentWaveStats.WaveRewardsSoft;
        TotalWaveStats.WaveRewardsHard += CurrentWaveStats.WaveRewardsHard;
        EventManager.WaveClear(CurrentWave);
    }

    void OnPickup(PickupType type, float amount)
    {
        if (type == PickupType.Cash)
        {
            CurrentWaveStats.ItemDropsSoft += amount;
            TotalWaveStats.ItemDropsSoft += amount;
        }
        if (type == PickupType.Gold)
        {
            CurrentWaveStats.ItemDropsHard += amount;
            TotalWaveStats.ItemDropsHard += amount;
        }
    }

    void OnPlayerHealthChanged(float health)
    {
        if (health <= 0f) MenuManager.Instance.OpenMenu("EmergencyRepair");
    }

    void OnPlayerKilled()
    {
        EventManager.WaveFailed(CurrentWave);
    }

    void OnWaveClearAnimationFinished()
    {
        MenuManager.Instance.OpenMenu("WaveComplete");
    }

    void OnWaveFailAnimationFinished()
    {
        MenuManager.Instance.OpenMenu("EndofEndless");
    }
}
