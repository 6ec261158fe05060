using UnityEngine;
using WelbeVel.UI;

/// <summary>
/// A dialogue asset: the lines of one conversation.
/// </summary>
public class DialogueData : ScriptableObject
{
    public DialogueSequence Dialogue;

    public DialogueSequence ToDialogueSequence()
    {
        return Dialogue;
    }
}
