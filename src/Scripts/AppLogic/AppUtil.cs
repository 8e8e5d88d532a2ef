/*
 * Small UI helpers. CollectBtn swaps an off image for an on image. ComponentCursorMove bobs a
 * pointer in one direction with a looping tween that is paused while the object is disabled.
 * ExchangeImage steps through frame objects in Update, either once ending in an event or in an
 * endless short loop; its two modes share one frame counter, and its isPlay flag, set by PlayAnim
 * and StopAnim, gates all stepping.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
	public class CollectBtn : MonoBehaviour
    {
		/// <summary>
		/// 关闭
		/// </summary>
		public UnityEngine.UI.Image Off;
		/// <summary>
		/// 开启
		/// </summary>
		public UnityEngine.UI.Image On;

		public void ChanegeImage()
        {
			Off.SetActive(false);
			On.SetActive(true);
		}
	}
	public class ComponentCursorMove : MonoBehaviour
	{
        public CursorDirection m_Direction;
        private RectTransform m_Trans;

        private void Awake()
        {
			m_Trans = GetComponent<RectTransform>();
			// The target is 15 units from the starting position toward m_Direction, and the tween
			// yoyos between the two.
			var pos = m_Trans.anchoredPosition;
			switch (m_Direction) {
				case CursorDirection.Down:
					pos.y -= 15;
					break;
				case CursorDirection.Up:
					pos.y += 15;
					break;
				case CursorDirection.Left:
					pos.x -= 15;
					break;
				case CursorDirection.Right:
					pos.x += 15;
					break;
			}
			// Auto-kill off keeps the infinite tween alive, so OnEnable and OnDisable can resume
			// and pause it through its target.
			m_Trans.DOAnchorPos(pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
		}
		

		private void OnEnable()
		{
            m_Trans.DOPlayForward();
		}

		private void OnDisable()
		{
            m_Trans.DOPause();
        }
	}

	public enum GameAnimType
	{
		PlayOnce,
		ShortLoop,
	}

	public class ExchangeImage : MonoBehaviour
	{
		/// <summary>
		/// 动画素材
		/// </summary>
		public GameObject[] play;

		public GameAnimType gameAnimType;

		/// <summary>
		/// 播放时间间隔
		/// </summary>
		[Header("单次间隔时间")]
		public float intervalTimer = 2f;
		/// <summary>
		/// 短循环时间
		/// </summary>
		[Header("短循环时间")]
		public float ShortTimer = 0.3f;
		/// <summary>
		/// 单次时间
		/// </summary>
		private float m_Timer;
		/// <summary>
		/// 间隔时间
		/// </summary>
		private float WaitTimer;
		private int ChangeNumber;
		/// <summary>
		/// 是否播放动画
		/// </summary>
		public bool isPlay = false;
		/// <summary>
		/// 播放完成后回调
		/// </summary>
		public UnityEngine.Events.UnityEvent UseEvents;
		// 初始化
		void Start()
		{
			WaitTimer = 0.01f;
			m_Timer = intervalTimer;
		}

		private void Update()
		{
			switch (gameAnimType)
			{
				// Every intervalTimer seconds this hides the current frame and shows the next.
				// With three frames and 2 s, frame 1 shows at 2 s, frame 2 at 4 s, and at 6 s
				// UseEvents fires and play stops. ChangeNumber is not reset afterwards, so another
				// PlayAnim fires the event again on the next frame.
				case GameAnimType.PlayOnce:
					if (isPlay)
					{
						//计时
						if (m_Timer > 0f)
						{
							m_Timer -= Time.deltaTime;
						}
						//一段逻辑，计次循环动画
						if (m_Timer < 0f)
						{
							//提示变换计数
							if (ChangeNumber < play.Length - 1)
							{
								//将前面的一张隐藏
								play[ChangeNumber].SetActive(false);
								ChangeNumber += 1;
								//播放下一个
								play[ChangeNumber].SetActive(true);
								//重置计时
								m_Timer = intervalTimer;
							}
							else
							{
								UseEvents.Invoke();
								isPlay = false;
							}

						}
					}
					break;
				// With three frames the order is: show 0, then 1, then 2. The wrap hides 2, shows
				// 0 and sets the counter to 0, so the next tick re-enters the start branch and
				// frame 0 stays up for two ticks. WaitTimer starts at 0.01, so frame 0 appears
				// almost at once.
				case GameAnimType.ShortLoop:
					if (isPlay)
					{
						//计时
						if (WaitTimer > 0f)
						{
							WaitTimer -= Time.deltaTime;
						}
						//一段逻辑，循环动画
						if (WaitTimer < 0f)
						{
							//开始
							if (ChangeNumber == 0)
							{
								//显示
								play[ChangeNumber].SetActive(true);
								//计数
								ChangeNumber += 1;
							}
							//结束
							else if (ChangeNumber == play.Length)
							{
								//将前面的一张隐藏
								play[play.Length - 1].SetActive(false);
								ChangeNumber = 0;
								//播放下一个
								play[ChangeNumber].SetActive(true);
							}
							//中间数
							else
							{
								//将前面的一张隐藏															
								play[ChangeNumber - 1].SetActive(false);
								//播放下一个																
								play[ChangeNumber].SetActive(true);
								ChangeNumber += 1;
							}

							//重置计时                                               
							WaitTimer = ShortTimer;
						}
					}
					break;
			}

		}

		/// <summary>
		/// 开始/继续播放动作
		/// </summary>
		public void PlayAnim()
		{
			isPlay = true;
		}

		/// <summary>
		/// 停止播动画
		/// </summary>
		public void StopAnim()
		{
			isPlay = false;
		}

	}
}
