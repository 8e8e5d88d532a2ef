/*
 * Click handler that runs the base completion effects at once when no item is required or the
 * required item is selected. Otherwise it may show a top text and briefly flash a hint image. It
 * records no operation name and does not add, remove or unselect bag items.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRAVOLIO
{

    public class OperationClick : OperationBase, IPointerClickHandler
    {
        public string m_CantDoTopText;
        public string m_SelectItemTipName;
        public Image m_showHideImage;
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!string.IsNullOrEmpty(m_NeedSelectItemName))
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                if (bag.IsSelect(m_NeedSelectItemName))
                {
                    CompleteTween();
                }
                else
                {
                    // With a tip item set, the can't-do text appears only while that tip item is
                    // selected. Without one, it appears for any wrong or missing selection.
                    if (!string.IsNullOrEmpty(m_SelectItemTipName))
                    {
                        if (bag.IsSelect(m_SelectItemTipName))
                        {
                            if(!string.IsNullOrEmpty(m_CantDoTopText))
                            {
                                UIRoot.Instance.ShowTop(m_CantDoTopText);
                            }
                        }
                    }
                    else
                    {
                        if(!string.IsNullOrEmpty(m_CantDoTopText))
                        {
                            UIRoot.Instance.ShowTop(m_CantDoTopText);
                        }
                    }
                    // Unity's object bool test skips this for a null or destroyed image; the hint
                    // hides again 4 seconds later.
                    if(m_showHideImage) 
                    {
                        m_showHideImage.Visiable();
                        CoroutineManager.Instance.DelayStart(4f, () => { 
                            m_showHideImage.InVisiable(); 
                        });
                    }
                }
            }
            else
            {
                CompleteTween();
            }
        }
    }
}
