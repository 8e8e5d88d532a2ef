/*
 * Click handler that first checks for any required selected bag item. It then adds the configured
 * items to the bag with a popup, removes the listed ones, records the operation name, optionally
 * clears the selection and runs the base completion effects.
 */
using UnityEngine.EventSystems;

namespace BRAVOLIO
{
    public class OperationGet : OperationBase, IPointerClickHandler
    {
        /// <summary>
        /// This is private and never reassigned here, so every added item is shown with a popup.
        /// </summary>
        private bool IsShowPop = true;
        public bool IsUnSelect = true;
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (!string.IsNullOrEmpty(m_NeedSelectItemName))
            {
                if (!bag.IsSelect(m_NeedSelectItemName))
                {
                    if(!string.IsNullOrEmpty(m_FailedTopTextId))
                    {
                        UIRoot.Instance.ShowTop(m_FailedTopTextId);
                    }
                    // Returning here leaves the bag, the recorded operations and the scene
                    // untouched.
                    return;
                }
            }
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.PopAddItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), IsShowPop);
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }
            GameDataManager.SetOperation(m_OperationName);
            if (IsUnSelect)
            {
                bag.UnSelect();
            }
            CompleteTween();
        }
    }
}
