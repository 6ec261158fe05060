using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage's stat panel: previews a part's value at the level the next upgrade gives. Level 0
/// clears it.
/// </summary>
public class ShipStatsUI : MonoBehaviour
{
    public Text LevelText;
    public Text ValueText;
    public Image LevelBar;

    public void SetUpgradeLevel(float baseValue, float maxValue, int level)
    {
        float part = (float)level / Account.MaxUpgradeLevel;

        LevelText.text = level > 0 ? "等级 " + level : string.Empty;
        ValueText.text = level > 0 ? Mathf.Lerp(baseValue, maxValue, part).ToString("0") : string.Empty;
        LevelBar.fillAmount = part;
    }
}
