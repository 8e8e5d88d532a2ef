/*
 * Level selection screen whose mission buttons sit on a horizontal strip paged in steps of 640
 * units. Opening the window jumps straight to the page holding the saved mission progress, five
 * missions per page. The left and right arrows then slide one page at a time. The IsMove flag
 * blocks a new slide until the running one finishes. RefreshArrowButtons hides whichever arrow
 * would move past page 0 or page 5.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
	public class Window_SelectMission : WindowBase
	{
		public Image[] m_MissionLock;
		public Image[] m_MissionBigSign;
		public Image[] m_MissionBigSignMask;
		public GameObject m_MissionSelectGo;
		public RectTransform MissionContent;
		public GameObject m_MissionInfo;
		public GameObject m_MissionCollectInfo;
		public Text m_MissionText;
        public Text m_NowSelectMission;
        public Text m_NowSelectMissionNoCollect;
        public Text m_NowSelectMissionCollect;
        public RectTransform HSlider;

        public Image BtnLeft;
        public Image BtnRight;

        public RectTransform BackButton;
        public RectTransform CollectButton;

        int m_NowSelect = -1;
        /// <summary>
        /// Current page index, 0 to 5; the strip's x position is TurnNumber * -640.
        /// </summary>
        private int TurnNumber;

        //各关卡所需要的收集个数
        string[] m_MissionCollectCount = new string[] {"0","1","2","4","3","1","3","2","1","2","3","2","2","2","4","3","4","7","2","3","3","5","3","4","4","5","2","5","2","1"};

        /// <summary>
        /// True while a one-second page slide is running; set back to false by the tween's
        /// completion callback.
        /// </summary>
        private bool IsMove;

		/// <summary>
		/// Zero-duration tweens place the back and collect buttons at once: full scale and a lower
		/// offset when the aspect is 2 or more, 0.8 scale otherwise.
		/// </summary>
		public override void Init(WindowName Name)
		{
            base.Init(Name);
            if (GameDataManager.ScreenAspect >= 2)
            {
                BackButton.DOScale(new Vector3(1, 1, 1), 0f);
                BackButton.DOAnchorPos(new Vector2(30, -50), 0f);

                CollectButton.DOScale(new Vector3(1, 1, 1), 0f);
                CollectButton.DOAnchorPos(new Vector2(-30, -50), 0f);
            }
            else
            {
                BackButton.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0f);
                BackButton.DOAnchorPos(new Vector2(30, -5), 0f);

                CollectButton.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0f);
                CollectButton.DOAnchorPos(new Vector2(-30, -5), 0f);
            }
		}

        public void Btn_Back()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);

        }

        public override void Open()
        {
            base.Open();
            TurnButton();
        }

        public void Btn_Collect()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            WindowManager.Instance.OpenWindow<Window_Collect>(WindowName.Window_Collect);
        }

        /// <summary>
        /// Picks the page from saved progress, five missions per page. For example, Mission 7 falls
        /// in the "&lt; 10" branch, giving page 1 and x = -640. At 30 or more no branch matches, so
        /// TurnNumber and the strip keep their previous values.
        /// </summary>
        private void TurnButton()
        {
            if (GameDataManager.Mission < 5)
            {
                //第一页
                TurnNumber = 0;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);
            }
            else if (GameDataManager.Mission < 10)
            {
                //第二页
                TurnNumber = 1;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);
            }
            else if (GameDataManager.Mission < 15)
            {
                TurnNumber = 2;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);
            }
            else if (GameDataManager.Mission < 20)
            {
                TurnNumber = 3;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);
            }
            else if (GameDataManager.Mission < 25)
            {
                TurnNumber = 4;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);
            }
            else if (GameDataManager.Mission < 30)
            {
                TurnNumber = 5;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);
            }

            RefreshArrowButtons();
        }

        private void RefreshArrowButtons()
        {
            if (TurnNumber == 0)
            {
                BtnLeft.SetActive(false);
                BtnRight.SetActive(true);
            }
            else if (TurnNumber == 5)
            {
                BtnLeft.SetActive(true);
                BtnRight.SetActive(false);
            }
            else
            {
                BtnLeft.SetActive(true);
                BtnRight.SetActive(true);
            }
        }

        /// <summary>
        /// The arrows are not range-checked here; staying within pages 0 to 5 relies on
        /// RefreshArrowButtons hiding the left arrow on page 0 and the right arrow on page 5.
        /// </summary>
        public void Btn_SliderLeft()
        {
            if (!IsMove)
            {
                SoundManager.Instance.PlayEffect(SoundName.common_button);
                IsMove = true;

                TurnNumber = TurnNumber - 1;
                // Arrows are refreshed for the target page before the slide starts, so an arrow
                // that leads off the ends is hidden during the move.
                RefreshArrowButtons();

                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 1f).OnComplete(()=> { IsMove = false; });
            }
        }

        public void Btn_SliderRight()
        {
            if (!IsMove)
            {
                SoundManager.Instance.PlayEffect(SoundName.common_button);
               
                IsMove = true;
                TurnNumber = TurnNumber + 1;
                RefreshArrowButtons();

                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 1f).OnComplete(()=> { IsMove = false; });
            }
        }
	}
}
