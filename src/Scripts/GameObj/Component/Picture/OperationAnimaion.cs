/*
 * Plays a paused DOTween sequence built from m_AnimInfos when the object is clicked with the
 * required item selected, and records the operation name as soon as playback starts. When the
 * whole sequence finishes, CompleteTween applies the base effects, fades canvas groups, gives and
 * removes bag items and fires its extra trigger. Rewinding the sequence to its start runs
 * FlipTween. Each step can also run its own callback when its tween ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class OperationAnimaion : OperationBase, IPointerClickHandler
    {
        /// <summary>
        /// 动画信息组
        /// </summary>
        public AnimationInfo[] m_AnimInfos;
        /// <summary>
        /// 动画是否可以倒退
        /// </summary>
        public bool m_CanRewind;
        /// <summary>
        /// 执行动画之前把图片改为显示状态
        /// </summary>
        [Tooltip("执行动画之前把图片改为显示状态")]
        public Image m_BeforeAinmationShow;
        /// <summary>
        /// 动画完成后回调
        /// </summary>
        [Tooltip("动画完成后回调")]
        public EventTrigger m_EventTriggerCompleteTween;
        /// <summary>
        /// 队列
        /// </summary>
        protected Sequence m_Tweener;
        /// <summary>
        /// These groups are activated and faded to full opacity over one second on completion.
        /// </summary>
        public CanvasGroup[] m_CanvasGroupShow;
        /// <summary>
        /// These groups are faded to zero over one second on completion, but they stay active.
        /// </summary>
        public CanvasGroup[] m_CanvasGroupHide;
        private void Start()
        {
            // The sequence is built once here and reused for every later play.
            GenerateSequence();
        }
        public override void Init()
        {
            base.Init();
        }
        /// <summary>
        /// 创建队列动画
        /// </summary>
        public virtual void GenerateSequence()
        {
            // Auto-kill off keeps the sequence alive after it completes so it can be replayed or
            // rewound; Pause stops it from starting by itself.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            for (int i = 0; i < m_AnimInfos.Length; i++)
            {
                // A copy per iteration is needed: lambdas capturing i would all see its final
                // value, m_AnimInfos.Length, and index out of range.
                int step = i;//每一步完成时回调它自己的
                switch (m_AnimInfos[i].m_AnimType)
                {
                    case AnimType.Move:
                        // Insert places each tween at its absolute m_Delay. Steps with delays 0
                        // and 0.5 and one-second times therefore overlap between 0.5 and 1 s
                        // instead of running one after the other.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOAnchorPos(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(
                            () =>
                            {
                                if (m_AnimInfos[step].m_CallBack != null)
                                {
                                    m_AnimInfos[step].m_CallBack();
                                }
                                Debug.Log("Tweener Move OnComplete");
                            }
                        ));
                        break;

                    case AnimType.PunchRotate:
                        // Vibrato comes from the step; elasticity is fixed at 1.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato, 1).OnComplete(
                            () =>
                            {
                                if (m_AnimInfos[step].m_CallBack != null)
                                {
                                    m_AnimInfos[step].m_CallBack();
                                }
                                Debug.Log("Tweener PunchRotate OnComplete");
                            }
                        ));
                        break;

                    case AnimType.Rotate:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(
                            () =>
                            {
                                if (m_AnimInfos[step].m_CallBack != null)
                                {
                                    m_AnimInfos[step].m_CallBack();
                                }
                                Debug.Log("Tweener Rotate OnComplete");
                            }
                        ));
                        break;

                    case AnimType.Jump:
                        // The jump height is fixed at 50 with one jump, whatever the step's other
                        // settings.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time).OnComplete(
                            () =>
                            {
                                if (m_AnimInfos[step].m_CallBack != null)
                                {
                                    m_AnimInfos[step].m_CallBack();
                                }
                                Debug.Log("Tweener Jump OnComplete");
                            }
                        ));
                        break;

                    case AnimType.Fade:
                        // Fade tweens m_Image rather than m_Trans and uses only m_Value.z as the
                        // target alpha; for example, z = 0 fades the image out.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time).OnComplete(
                            () =>
                            {
                                if (m_AnimInfos[step].m_CallBack != null)
                                {
                                    m_AnimInfos[step].m_CallBack();
                                }
                                Debug.Log("Tweener Fade OnComplete");
                            }
                        ));
                        break;
                }
            }
            // This fires once the whole sequence reaches its end, not after each step.
            m_Tweener.OnComplete(()=> 
            {
                CompleteTween();
            });
            // This runs when the sequence is rewound to its start, undoing the image changes.
            m_Tweener.OnRewind(()=> 
            {
                FlipTween();
            });
        }

        /// <summary>
        /// 动画播放完成操作
        /// </summary>
        public override void CompleteTween()
        {
            base.CompleteTween();
            for (int i = 0; i < m_CanvasGroupHide.Length; i ++)
            { 
                // DOComplete finishes any fade already running on the group, so the new one-second
                // fade starts from its end value instead of competing with it.
                m_CanvasGroupHide[i].DOComplete();
                m_CanvasGroupHide[i].DOFade(0,1);
            }
            for (int i = 0; i < m_CanvasGroupShow.Length; i ++)
            { 
                m_CanvasGroupShow[i].gameObject.SetActive(true);
                m_CanvasGroupShow[i].DOComplete();
                m_CanvasGroupShow[i].DOFade(1,1);
            }
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                // Items are granted here, when the animation ends, through GetItem with true
                // rather than the popup call used by the item handlers.
                bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true);
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }
            if(m_EventTriggerCompleteTween != null)
            {
                m_EventTriggerCompleteTween.Invoke();
            }
        }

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
                    return;
                }
            }
            // Plays from the current position, so a partly rewound sequence continues forward from
            // there.
            m_Tweener.PlayForward();
            // The operation is recorded immediately, before the animation and its item changes
            // finish.
            GameDataManager.SetOperation(m_OperationName);
            bag.UnSelect();
        }
    }
}
