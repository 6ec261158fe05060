using WelbeVel;

/// <summary>
/// Runs endless mode's waves: the number of the wave on now, and the start of the next one.
/// </summary>
public class EndlessManager : Singleton<EndlessManager> {
    public int CurrentWave { get; protected set; }

    public void LoadNextWave() {
        CurrentWave++;
        EventManager.WaveStart(CurrentWave);
    }
}
