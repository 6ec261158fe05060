/*
 * Shows a DialogueSequence one entry at a time. ShowDialogue resets to entry 0 and opens the box,
 * and each click of NextButton moves to the next entry. After the last entry the box hides and
 * OnDialogueComplete fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    /// <summary>
    /// The in-mission dialogue box: shows a sequence line by line, the next button goes on, and
    /// OnDialogueComplete is raised after the last line.
    /// </summary>
    public class DialogueText : Singleton<DialogueText>
    {
        public GameObject DialogueBox;
        public Text NameText;
        public Text LineText;
        public Image Portrait;
        public UIButton NextButton;

        public event Action OnDialogueComplete;

        private DialogueSequence sequence;
        private int line;

        protected override void Ini()
        {
            NextButton.onClick.AddListener(NextLine);
            DialogueBox.SetActive(false);
        }

        public void ShowDialogue(DialogueSequence dialogue)
        {
            sequence = dialogue;
            line = 0;
            DialogueBox.SetActive(true);
            ShowLine();
        }

        private void ShowLine()
        {
            // A sequence needs at least one entry, because ShowDialogue reads entry 0 straight
            // away.
            Dialogue dialogue = sequence.Dialogues[line];
            NameText.text = dialogue.Name;
            LineText.text = dialogue.Text;
            if (Portrait != null) Portrait.sprite = dialogue.Sprite;
        }

        private void NextLine()
        {
            line++;
            if (line < sequence.Dialogues.Length)
            {
                ShowLine();
                return;
            }
            // The box is hidden before the event fires. That way a handler that calls ShowDialogue
            // for a follow-up sequence leaves the box open.
            DialogueBox.SetActive(false);
            if (OnDialogueComplete != null) OnDialogueComplete();
        }
    }
}
