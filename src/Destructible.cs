using System.Collections.Generic;

/// <summary>
/// A named group of targets of an objective condition.
/// </summary>
[System.Serializable]
public class Destructible
{
    public string LocalisedID;
    public string Description;
    public List<Health> Targets = new List<Health>();
}
