/*
 * Moves a UI element's anchored position to a target at a constant speed using a linear tween,
 * then runs an optional callback when the tween completes.
 */
using DG.Tweening;
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 跑步的人
    /// </summary>
    public class Person : MonoBehaviour
    {
        /// <summary>
        /// 自身的RectTransform
        /// </summary>
        public RectTransform m_RectTransform
        {
            // Null when the object's transform is not a RectTransform.
            get { return transform as RectTransform; }
        }

        /// <summary>
        /// 在time秒内匀速跑到target，跑到后回调
        /// </summary>
        public void DoRun(Vector2 target, float time, System.Action callBack = null)
        {
            m_RectTransform.DOAnchorPos(target, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callBack != null)
                {
                    callBack();
                }
            });
        }
    }
}
