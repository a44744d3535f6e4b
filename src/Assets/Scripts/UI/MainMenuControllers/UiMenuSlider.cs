/*
 * Wraps a scroll bar as a stepped setting. The lower and higher buttons move the bar by one step
 * of 1/MaxLevel. Each frame, the label shows the position as a whole level out of MaxLevel.
 */
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiMenuSlider : MonoBehaviour
    {
        public GameObject LowerButton;
        public GameObject HightButton;
        public UILabel Title;
        public UILabel LeftButtonTitle;
        public UILabel RightButtonTitle;
        public UIScrollBar ScrollBar;
        public UILabel AmountLabel;
        
        public int MaxLevel = 100;

        void Start()
        {
            if (LowerButton != null)
            {
                UIEventListener.Get(LowerButton).onClick += OnLowerClick;
            }
            if (HightButton != null)
            {
                UIEventListener.Get(HightButton).onClick += OnHightClick;
            }
        }

        private void OnHightClick(GameObject go)
        {
            ScrollBar.value += 1f/(MaxLevel);
        }

        private void OnLowerClick(GameObject go)
        {
            ScrollBar.value -= 1f/(MaxLevel);
        }

        void Update()
        {
            // The cast truncates, so with MaxLevel 100 a bar value of 0.999 shows "99 / 100".
            AmountLabel.text = (int) (ScrollBar.value*MaxLevel) + " / " + MaxLevel;
        }
    }
}
