using UnityEngine;

/// <summary>
/// One commander of the catalogue; Database finds it by its asset name.
/// </summary>
public class CommanderDataObject : ScriptableObject {
    public string Name;
}
