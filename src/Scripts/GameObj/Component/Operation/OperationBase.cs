/*
 * Base class for scene interactions set up in the inspector. It holds condition and operation
 * names, a required selected item, items to give or remove, and lists of images and objects to
 * change when the interaction finishes. CompleteTween applies the finished state through Hide and
 * Show and fires the completion trigger. Complete applies the same state through InVisiable and
 * Visiable without the trigger. FlipTween reverses the image and raycast changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// Wrapper that lets arrays of operations sit inside a serialized list, since Unity's inspector
    /// does not serialize arrays of arrays directly.
    /// </summary>
    [System.Serializable]
    public class ChapterOperationDatas
    {
        public OperationBase[] m_ChapterOperationDatas;
    }

    public class OperationBase : MonoBehaviour
    {
        /// <summary>
        /// 条件
        /// </summary>
        [Header("条件")]
        public string m_Condition;
        /// <summary>
        /// 参数名称
        /// </summary>
        [Tooltip("参数名称")]
        public string m_OperationName;
        /// <summary>
        /// When this is set, the shown handlers act only if this item is selected in the bag.
        /// </summary>
        public string m_NeedSelectItemName;
        /// <summary>
        /// Text id shown at the top when the required item is not selected; an empty value shows
        /// nothing.
        /// </summary>
        public string m_FailedTopTextId;
        /// <summary>
        /// Items added to the bag when the interaction succeeds.
        /// </summary>
        public string[] m_GetItemNames;
        /// <summary>
        /// Items removed from the bag on success; the shown handlers do this after the additions.
        /// </summary>
        public string[] m_DeleteItemNames;

        /// <summary>
        /// Images whose raycastTarget is set false on completion and true again by FlipTween; the
        /// True list below does the opposite.
        /// </summary>
        public Image[] m_RayCastFalseImages;

        public Image[] m_RayCastTrueImages;

        public Image[] m_HideImages;

        public Image[] m_ShowImages;

        public Image[] m_InVisiableImages;

        public Image[] m_VisiableImages;

        /// <summary>
        /// Objects activated on completion; FlipTween does not deactivate them again.
        /// </summary>
        public GameObject[] m_ActiveTrue;

        public GameObject[] m_ActiveFalse;

        [Tooltip("已经完成的回调")]
        public EventTrigger m_EventTriggerComplete;

        public virtual void Init()
        {
        }

        /// <summary>
        /// 完成操作
        /// </summary>
        public virtual void CompleteTween()
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Hide();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                // The object is activated first so that Show acts on an active image.
                m_ShowImages[i].gameObject.SetActive(true);
                m_ShowImages[i].Show();
            }
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_ActiveTrue.Length; i++)
            {
                m_ActiveTrue[i].SetActive(true);
            }
            for (int i = 0; i < m_ActiveFalse.Length; i++)
            {
                m_ActiveFalse[i].SetActive(false);
            }
            // Only CompleteTween fires this trigger; Complete and FlipTween do not.
            if (m_EventTriggerComplete != null)
            {
                m_EventTriggerComplete.Invoke();
            }
        }

        /// <summary>
        /// Gives the same end state as CompleteTween, but uses InVisiable for hidden images and
        /// Visiable for shown ones, and fires no trigger.
        /// </summary>
        public virtual void Complete()
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].InVisiable();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].gameObject.SetActive(true);
                m_ShowImages[i].Visiable();
            }
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_ActiveTrue.Length; i++)
            {
                m_ActiveTrue[i].SetActive(true);
            }
            for (int i = 0; i < m_ActiveFalse.Length; i++)
            {
                m_ActiveFalse[i].SetActive(false);
            }
        }

        /// <summary>
        /// 回滚动画操作
        /// </summary>
        public virtual void FlipTween()
        {
            // Swaps the roles of the image and raycast lists; the active-state lists and the
            // trigger are left as they are.
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Show();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Hide();
            }
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].InVisiable();
            }
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].Visiable();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = true;
            }
        }
    }
}
