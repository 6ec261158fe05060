using UnityEngine;

namespace WelbeVel.UI
{
    /// <summary>
    /// A group of UIButtons of which one is selected: a tap on a button selects it, and
    /// OnSelected hears the index. -1 until something is selected.
    /// </summary>
    public class UIToggleGroup : MonoBehaviour
    {
        public UIButton[] UIButtons = new UIButton[0];
        protected int _selectedIndex = -1;

        public System.Action<int> OnSelected;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { SetSelection(value); }
        }

        protected virtual int MaxSelection
        {
            get { return UIButtons.Length; }
        }

        protected virtual void Awake()
        {
            for (int i = 0; i < UIButtons.Length; i++)
            {
                int index = i;
                UIButtons[i].onClick.AddListener(() => SetSelection(index));
            }
        }

        public virtual void SetSelection(int index)
        {
            _selectedIndex = Mathf.Clamp(index, 0, MaxSelection - 1);

            for (int i = 0; i < UIButtons.Length; i++)
            {
                UIButtons[i].Selected = i == _selectedIndex;
            }

            if (OnSelected != null)
            {
                OnSelected(_selectedIndex);
            }
        }
    }
}
