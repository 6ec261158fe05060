/*
 * Shows the player's health as a bar fill that flashes red while it is at or below a quarter, and
 * picks a speed unit from the current region. It follows health and speed through global events
 * while enabled and primes both on enable with full health and zero speed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using WelbeVel;
using System.Globalization;

namespace WelbeVel.UI
{
    using Player = global::Player;
    public class Status : MonoBehaviour
    {
        [Header("Health")]
        public Image HealthBar;
        [Header("Speed")]
        public Slider SpeedBar;
        public Text SpeedText;
        public Image speedBar;

        protected Player _Player;
        Tween dangerTween;
        Color startColor;

        bool isMetric;
        string speedUnit = "Mph";
        protected void Awake()
        {
            _Player = GameObject.FindObjectOfType<Player>();
            startColor = HealthBar.color;
        }
        void Start()
        {
            if (RegionInfo.CurrentRegion != null)
            {
                isMetric = RegionInfo.CurrentRegion.IsMetric;
            }
            else
            {
                // No region information falls back to metric units.
                isMetric = true;
            }
            speedUnit = isMetric ? "Kmh" : "Mph";
        }
        protected virtual void OnEnable()
        {
            EventManager.OnRegisterPlayer += OnRegisterPlayer;
            EventManager.OnPlayerHealthChanged += EventManager_OnPlayerHealthChanged;
            EventManager.OnPlayerSpeedChanged += EventManager_OnPlayerSpeedChanged;
            EventManager_OnPlayerSpeedChanged(0);
            // 1 is the full-bar fill, so the bar starts full until the first real health event.
            EventManager_OnPlayerHealthChanged(1);
        }

        protected virtual void OnDisable()
        {
            EventManager.OnRegisterPlayer -= OnRegisterPlayer;
            EventManager.OnPlayerHealthChanged -= EventManager_OnPlayerHealthChanged;
            EventManager.OnPlayerSpeedChanged -= EventManager_OnPlayerSpeedChanged;
        }

        protected void OnRegisterPlayer(Transform trans)
        {
            _Player = trans.GetComponent<Player>();
        }


        /// <summary>
        /// 是生命值起作用的代码
        /// </summary>
        protected virtual void EventManager_OnPlayerHealthChanged(float health)
        {
            if (HealthBar != null)
            {
                // Health is treated as a 0..1 fraction and written straight to the fill.
                HealthBar.fillAmount = health;

            }


            // The normal color is restored before the flashing tween is killed below, so the bar
            // stops in its original color rather than mid-fade.
            if (HealthBar.fillAmount > 0.25f && HealthBar.color != startColor)
            {

                HealthBar.color = startColor;

            }

            //如果该物体低于25之内就会闪烁
            if (HealthBar.fillAmount <= 0.25f)
            {

                // Starts one endless red yoyo of 0.5 seconds each way and leaves a running one
                // alone; for example 0.2 starts flashing and a later 0.3 stops it.
                if (dangerTween == null || !dangerTween.IsPlaying())
                    dangerTween = HealthBar.DOColor(Color.red, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                if (dangerTween != null)
                    dangerTween.Kill();
            }
        }

        protected virtual void EventManager_OnPlayerSpeedChanged(float speed)
        {
        }
    }
}
