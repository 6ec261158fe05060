/*
 * Animates every child Image of this object as a staggered wave: each one starts at StartingColor
 * and ScaleFrom, grows to full size while turning to FlashToColor, then fades to EndColor. Awake
 * caches the child Images, so every child must carry an Image, and plays at once when PlayOnAwake
 * is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChildAffector : MonoBehaviour
{
	public bool PlayOnAwake;
	public float Delay;
	public float ChildDelay = 1f;
	public Color StartingColor;
	public Color FlashToColor;
	public float EndDelay = 1f;
	public Color EndColor;
	public float ScaleFrom = 1f;
	public float FlashToDuration = 1f;
	public float ToEndDuration = 1f;
	
	private Image[] images;

	private void Awake()
	{
		Init();

		if (PlayOnAwake)
		{
			Play();
		}
	}

	private void Init()
	{
		images = new Image[transform.childCount];

		for (int i = 0; i < transform.childCount; i++)
		{
			images[i] = transform.GetChild(i).GetComponent<Image>();
			images[i].color = StartingColor;	
		}
	}

	private void SetInitColors()
	{
		for(int i = 0; i < images.Length; i++)
		{
			images[i].color = StartingColor;
		}
	}

	private void Play()
	{
		SetInitColors();

		// The true argument makes the start delay ignore Time.timeScale.
		DOVirtual.DelayedCall(Delay, Animate, true);
	}

	private void Animate()
	{
		for (int i = 0; i < images.Length; i++)
		{
			RectTransform rectTransform = images[i].transform as RectTransform;

			rectTransform.localScale = new Vector3(ScaleFrom, ScaleFrom, 1f);

			// Child i starts i * ChildDelay after Animate runs; for example, ChildDelay 0.5 starts
			// the third child (i = 2) at 1 s.
			rectTransform.DOScale(1f, FlashToDuration).SetDelay((i)*ChildDelay).SetEase(Ease.Linear);
			images[i].DOColor(FlashToColor, FlashToDuration).SetDelay((i)*ChildDelay);
			// The end fade has its own timing: with FlashToDuration 1 and EndDelay 1, child 2
			// fades from 3 s after Animate runs.
			images[i].DOColor(EndColor, ToEndDuration).SetDelay(FlashToDuration + EndDelay * i);
		}
	}

	private void Update () 
	{
		
	}
}
