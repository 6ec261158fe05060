using UnityEngine;

/// <summary>
/// One special mission of the catalogue; Database writes the first one's title and description.
/// </summary>
public class SpecialMissionDataObject : ScriptableObject {
    public string SubTitle;
    public string Description;
}
