/*
 * Plays a dialogue sequence after a delay when the scene starts, pausing the game by setting
 * Time.timeScale to 0 and restoring the saved scale once the shared DialogueText reports
 * completion, then raising a UnityEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayDialogueText : MonoBehaviour
{
    public DialogueData Dialogue;
    public float StartDelay = 1f;

    [SerializeField]
    private DialogueType dialogueType;

    private float currentTimeScale;
    public UnityEngine.Events.UnityEvent OnDialogueCompleteEvent;


    private IEnumerator Start()
    {
        if (dialogueType == DialogueType.OnStart)
        {
            // WaitForSeconds uses scaled time, so this delay does not elapse while Time.timeScale
            // is already 0.
            yield return new WaitForSeconds(StartDelay);
            currentTimeScale = Time.timeScale;
            Time.timeScale = 0f;

            WelbeVel.UI.DialogueText.Instance.ShowDialogue(Dialogue.ToDialogueSequence());
            WelbeVel.UI.DialogueText.Instance.OnDialogueComplete += this.OnDialogueComplete;
        }
    }

    void OnDialogueComplete()
    {
        OnDialogueCompleteEvent?.Invoke();
 
        WelbeVel.UI.DialogueText.Instance.OnDialogueComplete -= this.OnDialogueComplete;
        Time.timeScale = currentTimeScale;
    }

    public enum DialogueType
    {
        OnStart
    }
}
