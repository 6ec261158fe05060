using UnityEngine;

/// <summary>
/// Events handler, to be used for scenario specific actions on certain events in the Endless game mode
/// If is possible with this handler, only for Endless games only (use other mode specific handlers for other game modes)
/// </summary>
public class EndlessEventsHandler : MonoBehaviour
{

	/// <summary>
	/// Show GameObjects collection ON WAVE END
	/// In scene you should have 'enabled' =false
	/// </summary>
	public GameObject[] EnableOnWaveEnd;

    /// <summary>
	/// Show GameObjects collection ON WAVE FAILED
	/// In scene you should have 'enabled' =false
	/// </summary>
	public GameObject[] EnableOnWaveFailed;


	/// <summary>
	/// These objects are hidden when the animation event on this component reports that the clear
	/// animation has ended.
	/// </summary>
	public GameObject[] DisableOnWaveClearAnimationFinished;

	public GameObject[] DisableOnWaveFailedAnimationFinished;

	#region EVENTS

	private void OnEnable()
	{
		// The handlers are removed again in OnDisable, so a disabled handler ignores wave events.
		EventManager.OnWaveClear += EventManager_OnWaveEnd;
		EventManager.OnWaveFailed += EventManager_OnWaveFailed;

		EventManager.OnWaveClearAnimationFinished += EventManager_OnWaveClearAnimationFinished;
		EventManager.OnWaveFailAnimationFinished += EventManager_OnWaveFailAnimationFinished;
	}

	private void OnDisable()
	{
		EventManager.OnWaveClear -= EventManager_OnWaveEnd;
		EventManager.OnWaveFailed -= EventManager_OnWaveFailed;

		EventManager.OnWaveClearAnimationFinished -= EventManager_OnWaveClearAnimationFinished;
		EventManager.OnWaveFailAnimationFinished -= EventManager_OnWaveFailAnimationFinished;
	}

	void EventManager_OnWaveFailAnimationFinished()
	{
		DisableCollection(DisableOnWaveFailedAnimationFinished);
	}

	void EventManager_OnWaveClearAnimationFinished()
	{
		DisableCollection(DisableOnWaveClearAnimationFinished);
	}

    
    /// <summary>
    /// The wave number is ignored; each failure enables the same set of objects.
    /// </summary>
    void EventManager_OnWaveFailed(int item)
    {
		EnableCollection(EnableOnWaveFailed);
    }
    
    void EventManager_OnWaveEnd(int item)
    {
		EnableCollection(EnableOnWaveEnd);
    }

	#endregion

	#region UNITY Animation event

	/// <summary>
	/// Called from an animation event; the broadcast also reaches every other listener, including
	/// this component's own disable handler.
	/// </summary>
	public void WaveClearedAnimationFinished()
	{
		EventManager.WaveClearAnimationFinished();
	}

	public void WaveFailedAnimationFinished()
	{
		EventManager.WaveFailAnimationFinished();
	}

	#endregion

	#region HELPER methods

	private void EnableCollection(GameObject[] collection)
	{
		// A null entry in the array throws and stops the rest of the collection from being
		// activated.
		for (int i = 0; i < collection.Length; i++)
		{
			collection[i].SetActive(true);
		}
	}

	private void DisableCollection(GameObject[] collection)
	{
		for (int i = 0; i < collection.Length; i++)
		{
			collection[i].SetActive(false);
		}
	}

	#endregion



}
