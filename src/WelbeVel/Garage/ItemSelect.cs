/*
 * Browses a list of spawned MonoBehaviour items and shows only the one at the current index. Start
 * fills Items through the overridable SpawnShopItems and shows the current index. The next,
 * previous and newest buttons change the index and call ShowItem, which activates that item and
 * raises OnItemChanged. On each update the current item takes the touch panel's rotation.
 * Instances register under their ID in a static table so that others can reach them through
 * GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Garage
{
    public class ItemSelect<T> : MonoBehaviour where T : MonoBehaviour
    {
        public string ID;

        /// <summary>
        /// Because this is a static field in a generic class, there is one table per item type T,
        /// so IDs only need to be unique among selectors of the same type.
        /// </summary>
        private static Dictionary<string, ItemSelect<T>> _instances = new Dictionary<string, ItemSelect<T>>();
        /// <summary>
        /// Writing this field directly does not show the item, unlike the CurrentItemIndex setter;
        /// subclasses set it before Start to choose the first item shown.
        /// </summary>
        public int _currentItemIndex    = 0;

        public System.Action OnItemChanged;

        [Header("Item Select Buttons")]
        public bool clampItemSelect;
        public UIButton NextButton;
        public UIButton PreviousButton;
        public UIButton NewMechsButton;
        public Transform ItemParent;
        [Header("Camera")]
        public CameraTouchPanel CameraTouchPanel;
        public bool CanRotateItem = true;
        /// <summary>
        /// Getter for current item being highlighted
        /// </summary>
        public virtual T CurrentItem
        {
            get
            {
                // Null before Start has filled Items, and when no item was spawned.
                if(Items == null || Items.Count == 0)
                {
                    return null;
                }

                return Items[CurrentItemIndex];
            }
        }

        public List<T> Items { get; protected set; }

        public virtual int CurrentItemIndex
        {
            get
            {
                return _currentItemIndex;
            }
            set
            {
                // The value is clamped into range, so 7 with five items becomes 4, and the item is
                // shown at once.
                _currentItemIndex = Mathf.Clamp(value, 0, Items.Count - 1);
                ShowItem(_currentItemIndex);
            }
        }

        protected virtual void Awake()
        {
            // The first instance registered under an ID keeps it; later ones with the same ID are
            // ignored.
            if (_instances != null && _instances.ContainsKey(ID) == false)
            {
                _instances.Add(ID, this);
            }
        }

        protected virtual void Start()
        {
            Items = SpawnShopItems();
            ShowItem(CurrentItemIndex);
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance removes the entry; a second one with the same ID was
            // never registered.
            if (_instances != null && GetInstance(ID) == this)
            {
                _instances.Remove(ID);
            }
        }


        protected virtual void OnEnable()
        {
            // Next, previous and newest listeners are paired with removals in OnDisable, so
            // re-enabling does not stack them.
            if (NextButton != null)
            {
                NextButton.onClick.AddListener(ShowNextItem);
            }

            if (PreviousButton != null)
            {
                PreviousButton.onClick.AddListener(ShowPreviousItem);
            }
            if (NewMechsButton != null)
            {
                NewMechsButton.onClick.AddListener(ShowNewestMech);
            }
        }

        protected virtual void ShowNewestMech()
        {
            // The newest item is the last one; the field is set, as ShowItem below shows it.
            int index = Items.Count - 1;
            _currentItemIndex = index;


            ShowItem(index);
        }

        protected virtual void OnDisable()
        {
            if (NextButton != null)
            {
                NextButton.onClick.RemoveListener(ShowNextItem);
            }

            if (PreviousButton != null)
            {
                PreviousButton.onClick.RemoveListener(ShowPreviousItem);
            }

            if (NewMechsButton != null)
            {
                NewMechsButton.onClick.RemoveListener(ShowNewestMech);
            }
        }

        protected virtual void Update()
        {
            UpdateRotateItem();
        }

        protected virtual void UpdateRotateItem()
        {
            // The item, not the camera, follows the touch panel, and only while CanRotateItem is
            // set.
            if (CurrentItem != null && CameraTouchPanel != null && CurrentItem != null && CanRotateItem && Items.Count > 0)
            {
                CurrentItem.transform.localRotation = CameraTouchPanel.GetRotation();
            }
        }

        /// <summary>
        /// The base spawns nothing; subclasses return the items to browse.
        /// </summary>
        protected virtual List<T> SpawnShopItems()
        {
            return new List<T>();
        }

        /// <summary>
        /// The base treats every index as owned.
        /// </summary>
        protected virtual bool ItemOwned(int index)
        {
            return true;
        }

        protected virtual void ShowItem(int index)
        {
            // Only the item at index stays active; an index outside the list hides them all.
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].gameObject.SetActive(index == i);
            }

            // Raised after activation, so listeners already see the new CurrentItem.
            if (OnItemChanged != null)
            {
                OnItemChanged();
            }
        }
        
        public void ShowNextItem()
        {
            if (clampItemSelect)
            {
                // In clamp mode, next stops at the last item and previous stops at the first,
                // doing nothing past them.
                if(CurrentItemIndex + 1 < Items.Count)
                {
                    _currentItemIndex++;
                    ShowItem(CurrentItemIndex);
                }
            }
            else
            {
                // Wraps around, e.g. with 5 items, next from 4 gives 0. The field is set, as the
                // setter would show the item once more before ShowItem below.
                _currentItemIndex = (int) Mathf.Repeat(CurrentItemIndex + 1, Items.Count);
                ShowItem(CurrentItemIndex);
            }

        }

        public void ShowPreviousItem()
        {
            if (clampItemSelect)
            {
                if(CurrentItemIndex-1 >= 0)
                {
                    _currentItemIndex--;
                    ShowItem(CurrentItemIndex);
                }
            }
            else
            {
                // Wraps backwards, so with 5 items, previous from 0 gives 4.
                _currentItemIndex = (int) Mathf.Repeat(CurrentItemIndex - 1, Items.Count);
                ShowItem(CurrentItemIndex);
            }
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public static ItemSelect<T> GetInstance(string id)
        {
            if (_instances != null && _instances.ContainsKey(id))
            {
                return _instances[id];
            }
            return null;
        }
    }
}
