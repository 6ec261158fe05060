/*
 * Shows the average remaining health of registered allies as a fill bar. Allies arrive through
 * EventManager.OnRegisterAlly while the component is enabled. Each one with a Health component is
 * stored, its OnHit is hooked, and the bar is revealed. Every hit recomputes the bar from all
 * stored allies.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ConvoyUI : MonoBehaviour {
	public GameObject ConvoySliderObj;
	public Image ConvoySlider;

	protected List< Health > _alliesHealth = new List< Health >();

	protected void OnEnable() {
		EventManager.OnRegisterAlly += RegisterAlly;

		if ( ConvoySliderObj != null ) {
			ConvoySliderObj.SetActive( false );
		}
	}

	protected void OnDisable() {
		EventManager.OnRegisterAlly -= RegisterAlly;
	}

	/// <summary>
	/// Hit handlers are removed only here, so hits keep updating the bar while the component is
	/// disabled.
	/// </summary>
	protected void OnDestroy() {
		for ( int i = 0; i < _alliesHealth.Count; i++ ) {
			if ( _alliesHealth[ i ] != null ) {
				_alliesHealth[ i ].OnHit -= OnAllyHit;
			}
		}
	}

	protected void RegisterAlly( Transform trans ) {
		Health health = trans.GetComponent< Health >();

		if ( health != null ) {
			_alliesHealth.Add( health );
			health.OnHit += OnAllyHit;

			if ( ConvoySliderObj != null ) {
				ConvoySliderObj.SetActive( true );
			}
		}
	}

	protected void OnAllyHit() {
		float allyHealth = 0;
		int allyCount = 0;
		for ( int i = 0; i < _alliesHealth.Count; i++ ) {
			Health health = _alliesHealth[ i ];

			if ( health != null ) {
				allyCount++;

				// Each ally counts equally, whatever its start health: ratios 0.5 and 1.0 average
				// to 0.75.
				allyHealth += health.CurrentHealth / health.StartHealth;
			}
		}

		ConvoySlider.fillAmount = ( allyHealth / allyCount );
	}

}
