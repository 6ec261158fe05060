using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches its objects on when its objective begins (e.g. the next wave) and holds at once.
/// </summary>
public class EnableGameObjectsCondition : ObjectiveCondition
{
    public string ObjectiveDescriptionKey;
    public GameObject[] GameObjects = new GameObject[0];

    public override bool IsMet
    {
        get { return true; }
    }

    public override void Begin()
    {
        foreach (GameObject go in GameObjects) go.SetActive(true);
    }

    public override int GetConditionAmount()
    {
        return 1;
    }

    public override List<string> GetPrefixes()
    {
        return new List<string> { ObjectiveDescriptionKey };
    }

    public override List<string> GetSuffix()
    {
        return new List<string> { string.Empty };
    }
}
