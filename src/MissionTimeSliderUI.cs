/*
 * Shows a countdown bar and objective text for a timed objective announced through EventManager.
 * SetObjectiveTimeLimit stores the limit and description, runs the text replacement, and
 * back-dates startTime so the countdown resumes from the given remaining time. Update then redraws
 * the bar and text each frame until time runs out or the hide event arrives.
 */
using UnityEngine;

using UnityEngine.UI;

public class MissionTimeSliderUI : MonoBehaviour
{
	public Text ObjectiveDescriptionText;
	public Image TimeSlider;
	Image sliderBack;
	float timeLimit;
	string objectiveDescription;
	float startTime;
	bool active;

    private System.Text.StringBuilder objectiveStringBuilder;


    void OnEnable()
	{
		EventManager.OnSetObjectiveTimeLimit += SetObjectiveTimeLimit;
		EventManager.OnHideObjectiveTimeLimit += OnHideObjectiveTimeLmit;
	}
	
	/// <summary>
	/// Handlers are added on every enable and removed on every disable.
	/// </summary>
	void OnDisable()
	{
		EventManager.OnSetObjectiveTimeLimit -= SetObjectiveTimeLimit;
		EventManager.OnHideObjectiveTimeLimit -= OnHideObjectiveTimeLmit;
	}

	void Awake()
	{
		sliderBack = GetComponent<Image>();
		SetActive(false);
		TranslateDescription();
	}

	void TranslateDescription()
	{
		// Only the two fixed English phrases are replaced; any other text passes through
		// unchanged.
		if (!string.IsNullOrEmpty(objectiveDescription) && objectiveDescription != "")
		{
			objectiveDescription = objectiveDescription.Replace("DESTROY", "摧毁");
			objectiveDescription = objectiveDescription.Replace("OCCUPYING ENEMIES", "个占领载具");


        }

	}

	void Update()
	{
		if (!active)
			return;
		
		if (TimeSlider != null) {
			float timeRemaining = timeLimit - (Time.time - startTime);
			TimeSlider.fillAmount = Mathf.Clamp01( timeRemaining / timeLimit );

			objectiveStringBuilder = new System.Text.StringBuilder(objectiveDescription, 30);
			objectiveStringBuilder.Append(" - ");
			// The int cast truncates toward zero, so 4.9 seconds shows as 4.
			objectiveStringBuilder.Append((int)timeRemaining);
			objectiveStringBuilder.Append("s");
			ObjectiveDescriptionText.text = objectiveStringBuilder.ToString();
			
			if ( timeRemaining <= 0 )
				SetActive(false);
		}
		
	}
	
	void SetObjectiveTimeLimit( float _timeLimit, float _remainingTime, string _objectiveDescription )
	{
		timeLimit = _timeLimit;
		objectiveDescription = _objectiveDescription;
		TranslateDescription();
		// Example: a limit of 60 and 45 remaining put startTime 15 seconds in the past, so Update
		// computes 60 - 15 = 45 seconds left and a fill of 0.75.
		startTime = Time.time - ( _timeLimit - _remainingTime);
		SetActive(true);
	}

	void OnHideObjectiveTimeLmit()
	{
		SetActive( false );
	}
	
	void SetActive( bool value )
	{
		active = value;
		TimeSlider.enabled = value;
		ObjectiveDescriptionText.enabled = value;
		sliderBack.enabled = value;
	}
}
