/*
 * Base for commander panels: index selects a CommanderDataObject from
 * Database.Instance.Commanders, and SetCommanderUI fills whichever stat, name, avatar and rank
 * widgets are assigned. Each stat row is shown only when its bonus is non-zero, and its label
 * shows the bonus times five, rounded. Before that, SetCommanderUI writes fixed caption and level
 * strings into the primary gun, armor and speed objects. UnLocked swaps the avatar between its
 * colour and black-and-white sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Utility;

public abstract class CommanderBase : MonoBehaviour 
{
	public int index;

	public CommanderDataObject CommanderData
	{
		get
		{
			// The data is looked up on every access, so changing index switches it at once; index
			// must lie within the Commanders list.
			return Database.Instance.Commanders[index];
		}
	} 

	[Space]
	public Text PrimaryGunText;
	public GameObject PrimaryGunObject;

	[Space]
	public Text AutomaticGunText;
	public GameObject AutomaticGunObject;

	[Space]
	public Text ArmorText;
	public GameObject ArmorObject;

	[Space]
	public Text Speed;
	public GameObject SpeedObject;

	[Space]
	public Text Name;
	public Image Avatar;
	public Text Rank;

	protected virtual void SetCommanderUI(CommanderDataObject commanderData)
	{
		GetAllChildren();
		if(PrimaryGunObject != null){
			PrimaryGunObject.SetActive(commanderData.PrimaryGun != 0);	
		}		
		
		if(PrimaryGunText != null){
			// For example, a PrimaryGun bonus of 0.6 is shown as "+ 3".
			PrimaryGunText.text = "+ " + Mathf.Round(commanderData.PrimaryGun * 5);
		}
		if(AutomaticGunObject != null){
			AutomaticGunObject.SetActive(commanderData.AutomaticGun != 0);
			}		
		if(AutomaticGunText != null){
		AutomaticGunText.text = "+ " + Mathf.Round(commanderData.AutomaticGun * 5);
		}
		if(ArmorObject != null){
		ArmorObject.SetActive(commanderData.Armor != 0);
		}		
		if(ArmorText != null){
		ArmorText.text = "+ " + Mathf.Round(commanderData.Armor * 5);
		}
		if(SpeedObject != null){
		SpeedObject.SetActive(commanderData.Speed != 0);
		}		
		if(Speed != null){
		Speed.text = "+ " + Mathf.Round(commanderData.Speed * 5);
		}
		if(Name != null)
		{
			Name.text = commanderData.Name;
		}
		
		if(Avatar != null)
		{
			Avatar.sprite = commanderData.Avatar;
		}
		
		if(Rank != null)
		{
			Rank.text = commanderData.Rank.ToString();
		}
	}
	/// <summary>
	/// These three objects are used without null checks, so all three must be assigned;
	/// AutomaticGunObject is left as it is.
	/// </summary>
	private void GetAllChildren(){
		
		GetAllChildren(PrimaryGunObject);
		GetAllChildren(ArmorObject);
		GetAllChildren(SpeedObject);
	}

	/// <summary>
	/// Each object needs children named PrimaryGun and LVL that hold a Text. The caption is chosen
	/// by the object's own name, and a name that matches none of the three leaves the caption
	/// unchanged.
	/// </summary>
	private void GetAllChildren(GameObject _game){
		var _Text = _game.transform.Find("PrimaryGun").GetComponent<Text>();
		if(_game.name == "PrimaryGuns"){
			_Text.text = "武器";
		}
		else if (_game.name == "Armor") {
			_Text.text = "护甲";
		}
		else if (_game.name == "Speed") {
			_Text.text = "机动";
		}
		var rankText = _game.transform.Find("LVL");
		var _text = rankText.GetComponent<Text> ();
		_text.GetComponent<Text> ().text = "等级<size=30> 5 </size> ";
	}
		

	protected virtual void UnLocked(bool value, CommanderDataObject commanderData)
	{
		if (Avatar != null)
		{
			this.Avatar.sprite = value ? commanderData.Avatar : commanderData.AvatarBW;
		}
	}
}
