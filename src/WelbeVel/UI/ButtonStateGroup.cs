using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    /// <summary>
    /// A button that shows one of its state objects (active, selected, locked) and its label; a
    /// click raises OnClick in every state.
    /// </summary>
    public class ButtonStateGroup : MonoBehaviour, IPointerClickHandler
    {
        public GameObject ActiveObject;
        public GameObject SelectedObject;
        public GameObject InActiveObject;
        public Text Text;

        public UnityEvent OnClick;

        private State state;

        public void SetState(State state)
        {
            this.state = state;
            ActiveObject.SetActive(state == State.Active);
            SelectedObject.SetActive(state == State.Selected);
            InActiveObject.SetActive(state == State.InActive);
        }

        public void SetText(string text)
        {
            Text.text = text;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClick.Invoke();
        }
    }
}
