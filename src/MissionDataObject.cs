using UnityEngine;

/// <summary>
/// One campaign mission of the catalogue; Database writes its title and description.
/// </summary>
public class MissionDataObject : ScriptableObject {
    public string SubTitle;
    public string Description;
}
