/// <summary>
/// What the HUD shows of one objective condition: its groups of targets.
/// </summary>
[System.Serializable]
public class ObjectiveConditionData
{
    public Destructible[] Destructibles;
}
