/*
 * Shows a loading overlay while scenes load and holds the new scene back until an ad on the same
 * GameObject closes or fails. Load starts the async load, and when an IShowAd is present,
 * activation waits. The ad's callbacks run ShowScene after SceneDelay real seconds through
 * UnscaledInvoke; ShowScene activates the scene and unsubscribes. LoadingReady either finishes a
 * menu load at once, or pauses time and, when loading is done, pops in the start button, whose
 * press calls StartGame to start through LoadInScenes and restore time. SafetyClose and
 * HideLoadingScreen clear the overlays and the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using DG.Tweening;

namespace WelbeVel.LoadingScreen {
public class LoadingScreen : Singleton<LoadingScreen>
{
	private IShowAd ad;

	//Shows the ad when scene is loaded
	[Header("Shows the ad when scene is loaded")]
	public bool EnableAd = true;

	[Header("Canvas overlay to show when loading")]
	public GameObject OverLay;
	public GameObject BlackOverLay;

	public bool PreloadAfterSceneLoad;

	//Fires when the ad is or gets closed
	public UnityEvent OnAdClosedEvent;
	//Fires when SafetyClose is called
	public UnityEvent OnSafetyCloseEvent;

	public bool LoadingMenu;

	[Header("Amount of seconds before showing the scene")]
	public float SceneDelay = 0f;
	bool isVirtuallyDone = false;

	float FakeLoad;
	bool isFakeLoading;

	//Loading bar
	[Header("Loading bar")]
	public Image loadingBar;

	public WelbeVel.UI.UIButton StartBattle;
	public Transform StartBattleTransform;
	public Text loadingText;
	public LoadingText loadingTextClass;
	public GameObject loadingIcon;

	protected override void Ini ()
	{
		// Null when the GameObject has no IShowAd component; scenes then activate as soon as they
		// load.
		ad = GetComponent(typeof(IShowAd)) as IShowAd;
		StartBattle.onClick.AddListener(StartGame);
		LoadingMenu = false;
	}

	void OnEnable(){
	loadingText.text = "加载中...";
	loadingIcon.SetActive(true);
	SetButtonInfo();
	}

	protected Tween startBattleTween;
	[SerializeField]GameObject missionBriefing;
	[SerializeField]GameObject missionObjectives;
	void SetButtonInfo(){
		StartBattle.GetComponentInChildren<Text>().text = "开始";
	return;
	}
	public void LoadingReady(bool doneLoading){

		
		// LoadingMenu is cleared at the end, so it applies to one LoadingReady call only.
		if (LoadingMenu){
            //Close loading screen if its loading a menu
			StartGame();
			// SetUpdate(true) makes the 0.3 s delay count unscaled time, so it runs even while
			// timeScale is 0.
			DOVirtual.DelayedCall(0.3f, () => {
				HideLoadingScreen();
				Time.timeScale = 1f;
				}).SetUpdate(true);
			}else{
				// The game stays paused until StartGame sets timeScale back to 1.
				Time.timeScale = 0f;
                BlackOverLay.SetActive(false);

                if(doneLoading){
					loadingTextClass.StopAllCoroutines();
					loadingText.text = "准备完毕";
					loadingIcon.SetActive(false);
					StartBattle.gameObject.SetActive(true);
					// Kills any earlier pop-in, so two scale tweens do not run on the button at
					// once.
					if (startBattleTween != null){
						startBattleTween.Kill();
					}
					StartBattleTransform.localScale = Vector3.zero;
					// Grows the button from zero to full size over one unscaled second after 0.35
					// s, with a bouncing ease.
					startBattleTween = StartBattleTransform.DOScale(1f,1f).SetDelay(0.35f).SetUpdate(true).SetEase(Ease.OutBounce);
					}

				}
		LoadingMenu = false;
	}

	public float Progress {
		// Reads 0 before the first load; while activation is held, Unity stops progress at 0.9.
		get { return async == null ? 0f : async.progress; }
	}

    public void ShowLoadingScreen() {
		if (StartBattle != null){
		StartBattle.gameObject.SetActive(false);}
        if (OverLay != null){
        OverLay.SetActive(true);}
        if (BlackOverLay != null) {
            BlackOverLay.SetActive(false);
        }
        if (ChiefMediationHandler.Instance != null){
            ChiefMediationHandler.Instance.RequestBanner();
        }
    }

    public void HideLoadingScreen()
    {
        if (OverLay != null) {
            OverLay.SetActive(false);
        }
        if (BlackOverLay != null) {
            BlackOverLay.SetActive(false);
        }

        if (ChiefMediationHandler.Instance != null)
        {
            ChiefMediationHandler.Instance.DestroyBanner();
        }
    }

	void StartGame(){
		//Loads the gamescene and starts directly

		if (LoadInScenes.Instance.CanStartGame){
			LoadInScenes.Instance.StartGame();
		}
		
		loadingText.text = "加载中...";
		Time.timeScale = 1f;
	}

	AsyncOperation async;

	public void Load(string levelName){
		// A second Load while a load is still running is ignored.
		if (async != null && !async.isDone){
			return;
		}


		isVirtuallyDone = false;

		if (ad != null){
			// Subscribed on each Load and removed again in ShowScene.
			ad.OnCloseCallBack += OnAdClosed;
			ad.OnFailCallBack += OnAdFailClosed;
		}
		// Only the name-based Load turns the overlay on.
		OverLay.SetActive(true);
        StartCoroutine (LoadScene (levelName));

	}

    public void Load(int index) {
        if (async != null && !async.isDone)
        {
            return;
        }

        isVirtuallyDone = false;

        if (ad != null)
        {
            ad.OnCloseCallBack += OnAdClosed;
            ad.OnFailCallBack += OnAdFailClosed;
        }

        StartCoroutine(LoadSceneByIndex(index));
    }

	IEnumerator LoadSceneByIndex(int index){
		async = SceneManager.LoadSceneAsync (index);
		// With an ad, activation is held so the new scene only appears once the ad closes or
		// fails and ShowScene runs; without one nothing would run ShowScene, so it is not held.
		async.allowSceneActivation = ad == null;

		yield return async;
	}

	IEnumerator LoadScene(string levelName) {
		

		async = SceneManager.LoadSceneAsync (levelName);
		async.allowSceneActivation = ad == null;

		yield return async;
	}

	void OnAdFailClosed(){
		Debug.Log (this + " - OnAdFailClosed");
		// Failure and close take the same path to ShowScene.
		UnscaledInvoke("ShowScene", SceneDelay);
	}

	void OnAdClosed(){
		Debug.Log (this + " - OnAdClosed");
		UnscaledInvoke("ShowScene", SceneDelay);
	}

	void ShowScene(){
		Debug.Log ("Showing Next Scene");
		async.allowSceneActivation = true;

		if (ad !=null){
			ad.OnCloseCallBack -= OnAdClosed;
			ad.OnFailCallBack -= OnAdFailClosed;
		}
	}


	void ShowAdInvoked(bool showLoadingScreen){
	}

	float lastAd = 0f;

	public void SetAdCooldown() {
		lastAd = Time.realtimeSinceStartup;
	}


	void Update () {
	}

	public void LoadFake(bool showLoadingScreen){
		ShowLoadingScreen ();
	}

	void OnFakeLoadAndFailed(){
		Debug.Log ("FAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAIL");
		// SafetyClose is queued for SceneDelay unscaled seconds; with a delay of 0 it runs at
		// once, before the lines below.
		UnscaledInvoke ("SafetyClose", SceneDelay);
		ad.ClearCloseCallBack ();
		ad.ClearFailCallBack ();
		isFakeLoading = false;

		if (OnAdClosedEvent != null) {
			OnAdClosedEvent.Invoke ();
		}
	}

	void OnFakeLoadClose(){
		isFakeLoading = false;

		if (OnAdClosedEvent != null) {
			OnAdClosedEvent.Invoke ();
		}

		UnscaledInvoke("SafetyClose", 0.1f);		
	}

	public void SafetyClose(){
		Debug.Log ("SafetyClose");
		OverLay.SetActive (false);
        BlackOverLay.SetActive(false);
		// Restores normal time in case a load had paused it.
		Time.timeScale = 1f;
		if (ad != null){
			ad.ClearCloseCallBack ();
			ad.ClearFailCallBack ();
		}
        ChiefMediationHandler.Instance.DestroyBanner();

        if (OnSafetyCloseEvent != null) {
			OnSafetyCloseEvent.Invoke ();
		}
	}

	public void UnscaledInvoke(string functionName, float delay) {
		StartCoroutine(InvokeRealTimeHelper(functionName, delay));
	}

	/// <summary>
	/// Counts unscaledDeltaTime, so the delay passes while timeScale is 0; with a delay of 0 the
	/// loop is skipped and the message is sent within StartCoroutine itself. SendMessage calls the
	/// named method on each component of this GameObject.
	/// </summary>
	IEnumerator InvokeRealTimeHelper(string functionName, float delay) {
		float timeElapsed = 0f;
		while (timeElapsed < delay) {
			timeElapsed += Time.unscaledDeltaTime;
			yield return null;
		}
		SendMessage(functionName);
	}
}
}
