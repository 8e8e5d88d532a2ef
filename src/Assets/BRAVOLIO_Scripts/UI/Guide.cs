/*
 * Shows a tutorial mask with one clickable hole and a tip. InitClick sets it up and shows it after
 * a delay, and a click on the hole hides it and runs the callback once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// 新手引导：遮罩上留一个可点的洞，并显示提示文字
    /// </summary>
    public class Guide : MonoBehaviour
    {
        public Image m_Mask;
        public RectTransform m_Hole;
        public Text m_TipText;

        public string m_GuideId { get; private set; }
        private System.Action m_ClickCallBack;

        /// <summary>
        /// 在position处开一个半径为radius的洞，delay秒后显示在最上层
        /// </summary>
        public void InitClick(Vector2 position, float radius, string guideId, System.Action clickCallBack, float delay, string tipText)
        {
            m_GuideId = guideId;
            m_ClickCallBack = clickCallBack;
            m_Hole.anchoredPosition = position;
            // sizeDelta is the diameter; e.g. radius 50 gives a 100 by 100 hole.
            m_Hole.sizeDelta = new Vector2(radius * 2, radius * 2);
            m_TipText.text = tipText;
            m_Mask.raycastTarget = true;
            CoroutineManager.Instance.DelayStart(delay, () =>
            {
                // As the last sibling it is drawn above everything else under the same parent.
                transform.SetAsLastSibling();
                gameObject.SetActive(true);
            });
        }

        /// <summary>
        /// 点击洞
        /// </summary>
        public void Btn_Click()
        {
            gameObject.SetActive(false);
            // The callback is cleared before it runs, so a second click runs nothing, and one set
            // from inside it by a new InitClick is kept.
            System.Action callBack = m_ClickCallBack;
            m_ClickCallBack = null;
            callBack?.Invoke();
        }
    }
}
