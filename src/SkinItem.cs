/*
 * One row of a customization list: it shows an item's icon, price and currency icon, and switches
 * which of its Equip, Preview and Selected buttons is visible. On Start it replaces known English
 * button captions with fixed Chinese ones. The owning list raises the three BoolEvent fields to
 * mark the row as selected, equipped or locked.
 */
using UI = WelbeVel.UI;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    /// <summary>
    /// Names the one action button a row shows. SetState activates the matching button and
    /// deactivates the other two. It never touches SkinImageButton.
    /// </summary>
    public enum ButtonLocked
    {
        Preview,
        Equip,
        Selected
    }

    public Text PriceText;
    public Image SkinImage;
    public Image CurrencyIcon;

    [Space]
    public UI.UIButton EquipButton;
    public UI.UIButton PreviewButton;
    public UI.UIButton SelectedButton;
    public UI.UIButton SkinImageButton;

    [Space]
    public UI.BoolEvent Equipped;
    public UI.BoolEvent Selected;
    public UI.BoolEvent Unlocked;
    
    private void Start() {
        SetButtonInfo();
    }

    private void SetButtonInfo()
    {
        // Each button's first Text, inactive ones included, is read and written back through
        // GetButtontext, so a caption missing from the table stays as it is.
        if (EquipButton != null)
        {
            EquipButton.GetComponentInChildren<Text>(true).text = GetButtontext(EquipButton.GetComponentInChildren<Text>(true).text);
        }
        if (PreviewButton != null)
        {
            PreviewButton.GetComponentInChildren<Text>(true).text = GetButtontext(PreviewButton.GetComponentInChildren<Text>(true).text);
        }
        if (SelectedButton != null)
        {
            SelectedButton.GetComponentInChildren<Text>(true).text = GetButtontext(SelectedButton.GetComponentInChildren<Text>(true).text);
        }
        if (SkinImageButton != null)
        {
            SkinImageButton.GetComponentInChildren<Text>(true).text = GetButtontext(SkinImageButton.GetComponentInChildren<Text>(true).text);
        }
    }

    private string GetButtontext(string _string)
    {
        // Matching is exact and case-sensitive, so only the listed spellings change. For example,
        // "preview" in lower case is returned unchanged.
        switch (_string) {
            case "Equip":
                _string = "装备";
                break;
            case "Preview":
            case "PREVIEW":
                _string = "预览";
                break;
            case "Equipped":
                _string = "已装备";
                break;
        }
        return _string;
    }

    public void SetIcon(Sprite icon)
    {
        if (SkinImage != null)
            SkinImage.sprite = icon;
    }

    public void SetState(ButtonLocked lockedType)
    {
        if (EquipButton != null)
        {
            EquipButton.gameObject.SetActive(lockedType == ButtonLocked.Equip);
        }
        if (PreviewButton != null)
        {
            PreviewButton.gameObject.SetActive(lockedType == ButtonLocked.Preview);
        }
        if (SelectedButton != null)
        {
            SelectedButton.gameObject.SetActive(lockedType == ButtonLocked.Selected);
        }
    }

    public void SetPrice(int value)
    {
        if (PriceText != null)
            PriceText.text = value.ToString();
    }

    public void SetCurrencyIcon(Sprite sprite)
    {
        if(CurrencyIcon != null)
            CurrencyIcon.sprite = sprite;
    }
}
