/*
 * Switches between a mine tab and a reward tab with two buttons. Awake wires the buttons and opens
 * the mine tab, and each click activates its own tab while deactivating the other, so at most one
 * of the two is shown.
 */
using UnityEngine;
using UnityEngine.Events;
using WelbeVel;
using WelbeVel.UI;
using WelbeVel.Utility;

public class GoldMineManager : MonoBehaviour
{

    [Header("Buttons")]
    [SerializeField]
    private UIButton btMine;

    [SerializeField]
    private UIButton btReward;

    [Header("Objects")]
    [SerializeField]
    private GameObject tabMine;

    [SerializeField]
    private GameObject tabReward;

    private void Awake()
    {
        btMine.onClick.AddListener(onClickBtMine);
        btReward.onClick.AddListener(onClickBtReward);

        setGameobjectState(tabMine, true);
        setGameobjectState(tabReward, false);

        GetObjectComponent();
    }

    private void GetObjectComponent()
    {
    }

    private void onClickBtMine()
    {
        setGameobjectState(tabMine, true);
        setGameobjectState(tabReward, false);
    }

    private void onClickBtReward()
    {
        setGameobjectState(tabMine, false);
        setGameobjectState(tabReward, true);
    }

    /// <summary>
    /// Tabs that are null are skipped, so a tab left unassigned in the Inspector doesn't throw when
    /// switching.
    /// </summary>
    private void setGameobjectState(GameObject obj, bool state)
    {
        if (obj != null)
        {
            obj.SetActive(state);
        }
    }
}
