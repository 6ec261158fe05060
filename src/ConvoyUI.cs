using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows one bar averaging the health fraction of every ally raised through
/// EventManager.OnRegisterAlly.
/// </summary>
public class ConvoyUI : MonoBehaviour {
	public GameObject ConvoySliderObj;
	public Image ConvoySlider;

	protected List< Health > _enemysHealth = new List< Health >();

	protected void OnEnable() {
		EventManager.OnRegisterAlly += RegisterEnemy;

		if ( ConvoySliderObj != null ) {
			ConvoySliderObj.SetActive( false );
		}
	}

	protected void OnDisable() {
		EventManager.OnRegisterAlly -= RegisterEnemy;
	}

	protected void OnDestroy() {
		for ( int i = 0; i < _enemysHealth.Count; i++ ) {
			if ( _enemysHealth[ i ] != null ) {
				_enemysHealth[ i ].OnHit -= OnEnemyHit;
			}
		}
	}

	/// <summary>
	/// The bar is revealed only once an ally with a Health component registers; allies without one
	/// are ignored.
	/// </summary>
	protected void RegisterEnemy( Transform trans ) {
		Health health = trans.GetComponent< Health >();

		if ( health != null ) {
			_enemysHealth.Add( health );
			health.OnHit += OnEnemyHit;

			if ( ConvoySliderObj != null ) {
				ConvoySliderObj.SetActive( true );
			}
		}
	}

	protected void OnEnemyHit() {
		float enemyHealth = 0;
		int enemyCount = 0;
		for ( int i = 0; i < _enemysHealth.Count; i++ ) {
			Health health = _enemysHealth[ i ];

			if ( health != null ) {
				enemyCount++;

				// Each ally contributes a 0..1 fraction, e.g. 30/60 and 60/60 average to 0.75.
				enemyHealth += health.CurrentHealth / health.StartHealth;
			}
		}

		// Destroyed allies compare equal to null and drop out of both sums, so the rest still
		// average to 0..1.
		ConvoySlider.fillAmount = ( enemyHealth / enemyCount );
	}

}
