/*
 * Tracks the boss enemy announced through enemy registration and, each frame, shows its health as
 * a bar fill with its display name, keeping the bar container hidden until a boss is known.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class BossSliderUI : MonoBehaviour {

    public Text BossName;
    public GameObject HideObject;
    public Image BossSlider;

    protected Health _BossEnemyHealth;
    protected Enemy _BossEnemy;
    void Awake()
    {
      EventManager.OnRegisterEnemy += OnRegisterEnemy;
    }
    void OnDestroy()
    {
        EventManager.OnRegisterEnemy -= OnRegisterEnemy;
    }

    void OnRegisterEnemy(Transform trans)
    {
        Enemy enemy =  trans.GetComponent<Enemy>();
        // Only a boss replaces the tracked target, and a later boss overwrites an earlier one.
        if (enemy != null && enemy.IsBoss)
        {
            _BossEnemyHealth = trans.GetComponent<Health>();
            _BossEnemy = enemy;
        }
    }

    void Update()
    {
        if (BossSlider != null)
        {   HideObject.gameObject.SetActive(_BossEnemyHealth != null);
            if (_BossEnemyHealth != null)
            {
                // Health ratio clamped to 0..1; for example 30 of 120 gives a fill of 0.25.
                BossSlider.fillAmount = Mathf.Clamp01(_BossEnemyHealth.CurrentHealth / _BossEnemyHealth.StartHealth);
                BossName.text="巨型机甲: "+_BossEnemy.Data.UIFriendlyName;
                // The bar hides once the boss has no health left.
                HideObject.SetActive(BossSlider.fillAmount != 0);
            }
        }
    }

    
}
