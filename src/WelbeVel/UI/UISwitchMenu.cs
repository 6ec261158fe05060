/*
 * Extends a toggle group so that each selection also switches which menu panel is shown.
 * SetSelection runs the base selection and activates only the menu at SelectedIndex, passing each
 * menu an Opening or Closing state. It then records the chosen menu and raises OnIndexChanged.
 * SetPageText fills page labels from templates using the index, the total and that menu's name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

namespace WelbeVel.UI
{
    public class UISwitchMenu : UIToggleGroup
    {
        [Header("UI Text")]
        public PageExpressionInfo[] PageExpressions;

        [Header("Menus")]
        public RectTransform[] Menus;

        [HideInInspector]
        public RectTransform CurrentMenu;

        [Space]
        public IndexEvent OnIndexChanged;

        [System.Serializable]
        public class IndexEvent : UnityEvent<int>{}

        /// <summary>
        /// The larger of the button and menu counts, so 3 buttons and 4 menus give 4; this is the
        /// value used for {Total}.
        /// </summary>
        protected override int MaxSelection 
        {
            get {   
                int buttonLength = UIButtons.Length;
                int menuLength = Menus.Length;
                return buttonLength > menuLength ? buttonLength: menuLength;   
            }
        }
        private void LogPageExpressions()
        {
            for (int i = 0; i < PageExpressions.Length; i++)
            {
                Debug.Log("PageExpression：" +i+"--内容:"+ PageExpressions[i].PageExpression);
            }
        }
        /// <summary>
        /// Hides every menu without changing the selection.
        /// </summary>
        public virtual void DisableAllMenus()
        { 
            foreach(RectTransform menu in Menus)
            {
                if(menu != null)
                {
                    menu.gameObject.SetActive(false);
                }
            }
        }

        public override void SetSelection(int index)
        {
            base.SetSelection(index);

            // With no menu array the selection stops after the base call, without raising
            // OnIndexChanged.
            if(Menus == null)
            {
                return;
            }

            for(int i = 0; i < Menus.Length; i++)
            {
                RectTransform menu = Menus[i];

                if(menu == null)
                {
                    continue;
                }
             
                menu.gameObject.SetActive(i == SelectedIndex);
                MenuUtilitys.InterfaceFunctionCall(menu, i == SelectedIndex ? MenuState.Opening : MenuState.Closing);
            }

            // An index past the menus leaves CurrentMenu as it was.
            if (index < Menus.Length)
            {
                CurrentMenu = Menus[index];
            }

            if (OnIndexChanged != null)
                OnIndexChanged.Invoke(index);
        }

        public virtual void SetPageText(int index, PageExpressionInfo pageExpressionInfo)
        {
            if (pageExpressionInfo == null || pageExpressionInfo.PageText == null)
                return;

            // {CurrentName} is the name of the menu an earlier SetSelection set, or empty while
            // there is none.
            string pageExpression = pageExpressionInfo.PageExpression;

            // The index is zero-based but shown from 1, so index 1 with 4 pages turns
            // "{Current}/{Total}" into "2/4".
            pageExpression = pageExpression.Replace("{Current}", (index + 1).ToString());
            pageExpression = pageExpression.Replace("{Total}", MaxSelection.ToString());
            pageExpression = pageExpression.Replace("{CurrentName}", CurrentMenu != null ? CurrentMenu.name : string.Empty);
            pageExpressionInfo.PageText.text = pageExpression;
        }

        public virtual void SetPageText(int index, PageExpressionInfo[] pageExpressionInfo)
        {
            // Logs every template before applying each one with the same index.
            LogPageExpressions();
            foreach (PageExpressionInfo pag in pageExpressionInfo)
            {
                SetPageText(index, pag);
            }
        }
    }
}
