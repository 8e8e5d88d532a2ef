/*
 * Drives the start screen and its mission picker. Init puts a click handler on each mission image
 * and each lock mask. Open refreshes sound, language, collected stars and title art, jumps the
 * six-page slider to the page holding the highest unlocked mission, and enables buttons or masks
 * by that mission index. RefreshMissionInfo runs a two-tap select: the first tap pulses a mission,
 * and a second tap on the same one starts it. TurnNumber is the shared page index that Location,
 * the slider buttons and TurnButton all read and write, and IsMove blocks input while a slide
 * runs.
 */
using BRAVOLIO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    public class Window_Start : WindowBase
    {
        public Image[] m_Mission;
        public Image[] m_MissionMask;
        public Image[] m_MissionStar;

        public GameObject m_MissionSelectGo;


        public RectTransform HSlider;
        public Image BtnLeft;
        public Image BtnRight;
        public Image PageNumber;
        public Sprite[] PageSprites;

        public Image[] Title;
        public Image[] StartGame;

        public Image m_Sound;
        public Sprite[] m_SoundSprites;

        public Text m_LanguageText;

        public Image MoreGameImage;
        public Sprite[] MoreGameSprites;

        /// <summary>
        /// Star slots per mission, in mission order. SetCollectStar walks these as consecutive runs
        /// in the flat m_MissionStar array; the 30 entries sum to 72, so m_MissionStar needs at
        /// least 72 images.
        /// </summary>
        private int[] m_MissCollectCount = new int[] { 1, 1, 1, 1, 2, 2, 5, 4, 3, 3, 4, 1, 1, 2, 2, 2, 3, 2, 4, 4, 2, 1, 3, 4, 2, 3, 2, 2, 2, 3 };

        public RectTransform BackButton;
        public RectTransform CollectButton;

        public GameObject BtnRerurnBuy;
        public GameObject BtnAddAll;
        public GameObject BtnUnLock;
        public GameObject BtnCleanInfo;

        /// <summary>
        /// Holds the previously pulsing mission only long enough to stop its tween; -1 when unused.
        /// </summary>
        private int m_BeforeSelect = -1;
        /// <summary>
        /// -2 means no mission is selected. RefreshMissionInfo treats any negative value that way,
        /// and Btn_Back restores it.
        /// </summary>
        private int m_NowSelect = -2;
        /// <summary>
        /// Pulse target scale for the selected mission; z stays at 1.
        /// </summary>
        private Vector3 MScale = new Vector3(1.1f, 1.1f, 1.0f);
        /// <summary>
        /// Current slider page, 0 to 5. The slider's x anchor is TurnNumber * -640, so page 2 sits
        /// at -1280.
        /// </summary>
        private int TurnNumber;
        /// <summary>
        /// True while a one-second page slide runs. The slider buttons set it, and the tween's
        /// OnComplete clears it.
        /// </summary>
        private bool IsMove;
        private int TestClick;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            for (int i = 0; i < m_Mission.Length; i++)
            {
                // Clicks only register on pixels with alpha of at least 0.1, so transparent parts
                // of the mission art don't catch taps.
                m_Mission[i].alphaHitTestMinimumThreshold = 0.1f;
                // Copied into a loop-local so each lambda captures its own index. Capturing i
                // directly would give every button the value i has after the loop ends.
                int MissionIndex = i;
                // Reuses a Button already on the object and adds one only when none is present.
                Button m_MissionButton = m_Mission[MissionIndex].gameObject.GetComponent<Button>();
                if (m_MissionButton == null)
                {
                    m_MissionButton = m_Mission[MissionIndex].gameObject.AddComponent<Button>();
                }
                m_MissionButton.onClick.AddListener(() => { Btn_MissionSelect(MissionIndex); });
            }


            for (int i = 0; i < m_MissionMask.Length; i++)
            {
                m_MissionMask[i].alphaHitTestMinimumThreshold = 0.1f;
                // Masks must be raycast targets to receive clicks. A tap on a mask opens the
                // locked-mission notice instead of starting a mission.
                m_MissionMask[i].raycastTarget = true;
                int MissionIndex = i;
                Button m_MissionMaskButton = m_MissionMask[MissionIndex].gameObject.GetComponent<Button>();
                if (m_MissionMaskButton == null)
                {
                    m_MissionMaskButton = m_MissionMask[MissionIndex].gameObject.AddComponent<Button>();
                }
                m_MissionMaskButton.onClick.AddListener(() => { Btn_MissionIsLock(); });

            }


        }


        public override void Open()
        {
            base.Open();
            SoundManager.Instance.PlayBGM(SoundName.Bgm_Normal);
            m_LanguageText.text = LanguageManager.Instance.GetText("10000");
            Debug.Log(GameDataManager.IsOpenSound);
            // Sprite 1 stands for sound off and sprite 0 for sound on; Btn_SoundClick uses the
            // same mapping.
            if (!GameDataManager.IsOpenSound)
            {
                m_Sound.sprite = m_SoundSprites[1];
            }
            else
            {
                m_Sound.sprite = m_SoundSprites[0];
            }


            SetCollectStar();
            SetTitle();

            // Shows the page holding the furthest unlocked mission, then updates the arrows and
            // page number to match; for example, Mission 7 lands on page 1.
            Location(GameDataManager.Mission);
            TurnButton();
            // Mission is treated as the highest unlocked index. With Mission 3, buttons 0 to 3
            // respond and the rest are disabled.
            for (int i = 0; i < m_Mission.Length; i++)
            {
                if (i <= GameDataManager.Mission)
                {
                    m_Mission[i].GetComponent<Button>().enabled = true;
                }
                else
                {
                    m_Mission[i].GetComponent<Button>().enabled = false;
                }
            }

            // When the PassAllLevel setting is set, every mask object is deactivated. Otherwise
            // only masks above Mission stay enabled, so taps on locked missions reach
            // Btn_MissionIsLock.
            if (GameDataManager.GetSetttingData("PassAllLevel", false))
            {
                for (int i = 0; i < m_MissionMask.Length; i++)
                {
                    m_MissionMask[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < m_MissionMask.Length; i++)
                {
                    if (i <= GameDataManager.Mission)
                    {
                        m_MissionMask[i].enabled = false;
                    }
                    else
                    {
                        m_MissionMask[i].enabled = true;
                    }
                }
            }


            // Google and iOS builds use the first more-games sprite and every other platform uses
            // the second. SetNativeSize resizes the image to the chosen sprite.
            if (GameDataManager.m_Platform==GamePlatform.Google|| GameDataManager.m_Platform == GamePlatform.Ios)
            {
                MoreGameImage.sprite = MoreGameSprites[0];
                MoreGameImage.SetNativeSize();
            }
            else
            {
                MoreGameImage.sprite = MoreGameSprites[1];
                MoreGameImage.SetNativeSize();
            }

            GameDataManager.IsInGame = true;

            // The banner is hidden only when an AdManager instance exists.
            if (AdManager.Instance != null)
            {
                AdManager.Instance.HideBannerAd();
            }

        }

        public void Btn_Start()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            m_MissionSelectGo.SetActive(true);
            // Opens the picker with the current mission passed in. From the reset state this call
            // only marks the mission, and a second tap on it starts it.
            RefreshMissionInfo(GameDataManager.Mission);

        }



        public void Btn_CloseSelect()
        {
            // Delegates to Btn_Back so both close paths reset the selection and pulses.
            Btn_Back();
        }

        public void Btn_MissionSelect(int Missionindex)
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            RefreshMissionInfo(Missionindex);
        }


        public void RefreshMissionInfo(int Missionindex)
        {

            // Ignored while a page slide runs, so a tap can't snap the slider mid-tween.
            if (IsMove)
            {
                return;
            }
            // Snaps the slider instantly to the tapped mission's page before handling the
            // selection.
            Location(Missionindex);
            TurnButton();

            // Second tap on the pulsing mission: the index is cast to MissionName and passed to
            // StartMission. Its tween is then killed, its scale eases back to 1, and both
            // selection fields return to their sentinels.
            if (m_NowSelect == Missionindex)
            {
                GameManager.Instance.StartMission((MissionName)m_NowSelect);
                m_Mission[Missionindex].rectTransform.DOKill();
                m_Mission[Missionindex].rectTransform.DOScale(Vector3.one, 0.1f);
                m_NowSelect = -2;
                m_BeforeSelect = -1;
                return;
            }


            // Nothing is selected yet, so an endless yoyo pulse toward 1.1 scale starts, with each
            // leg taking 0.5 s.
            if (m_NowSelect < 0)
            {
                m_Mission[Missionindex].rectTransform.DOScale(MScale, 0.5f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
                m_NowSelect = Missionindex;
            }
            else
            {
                // Switching missions: the old one's tween is killed and it shrinks back to 1 over
                // 0.1 s before the new one starts pulsing.
                m_BeforeSelect = m_NowSelect;
                m_NowSelect = Missionindex;

                m_Mission[m_BeforeSelect].rectTransform.DOKill();
                m_Mission[m_BeforeSelect].rectTransform.DOScale(Vector3.one, 0.1f);

                m_Mission[Missionindex].rectTransform.DOScale(MScale, 0.5f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);


            }



        }



        void SetCollectStar()
        {
            // nowIndex is the first star slot of mission i. Missions 0 to 3 own one slot each, so
            // mission 4 starts at slot 4 and owns slots 4 and 5; a saved count of 1 lights only
            // slot 4.
            int nowIndex = 0;
            for (int i = 0; i < m_MissCollectCount.Length; i++)
            {

                // The saved count is read under "CollectM" plus the index, with "0" as the
                // default. int.Parse throws if the stored text is not a number.
                int Count = int.Parse(GameDataManager.GetCollectData("CollectM" + i, "0"));
                for (int j = nowIndex; j < nowIndex + m_MissCollectCount[i]; j++)
                {
                    // Counts above the mission's slot count are capped by the loop bound. Stars
                    // are only switched on here, never off.
                    if (j < nowIndex + Count)
                    {
                        m_MissionStar[j].SetActive(true);
                    }
                }
                nowIndex += m_MissCollectCount[i];
            }


        }






        void TurnButton()
        {
            // Page 0 hides the left arrow and page 5 hides the right. This keeps the slider
            // buttons from moving TurnNumber outside 0 to 5.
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


            // PageSprites is indexed by page, so it needs six sprites.
            PageNumber.sprite = PageSprites[TurnNumber];
            PageNumber.SetNativeSize();

        }

        /// <summary>
        /// Maps a mission index to its page in groups of five: 0 to 4 go to page 0, 5 to 9 to page
        /// 1, and so on up to 25 to 29 on page 5. For example, 12 gives page 2 at x = -1280.
        /// Negative indices land on page 0. An index of 30 or more leaves TurnNumber and the slider
        /// unchanged.
        /// </summary>
        void Location(int missionIndex)
        {

            if (missionIndex < 5)
            {

                TurnNumber = 0;
                // A zero duration makes the move an immediate jump rather than an animated slide.
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);

            }
            else if (missionIndex < 10)
            {


                TurnNumber = 1;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);



            }
            else if (missionIndex < 15)
            {


                TurnNumber = 2;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);



            }
            else if (missionIndex < 20)
            {


                TurnNumber = 3;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);



            }
            else if (missionIndex < 25)
            {


                TurnNumber = 4;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);


            }
            else if (missionIndex < 30)
            {

                TurnNumber = 5;
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0f);


            }

        }

        /// <summary>
        /// Steps one page left with a one-second slide. TurnButton runs before the tween, so the
        /// arrows and page number update at once. IsMove blocks further slides and mission taps
        /// until OnComplete.
        /// </summary>
        public void Btn_SliderLeft()
        {
            if (!IsMove)
            {
                SoundManager.Instance.PlayEffect(SoundName.common_button);
                IsMove = true;
                TurnNumber--;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 1f).OnComplete(() => { IsMove = false; });
            }
        }
        /// <summary>
        /// Same as Btn_SliderLeft, but one page to the right.
        /// </summary>
        public void Btn_SliderRight()
        {
            if (!IsMove)
            {
                SoundManager.Instance.PlayEffect(SoundName.common_button);
                IsMove = true;
                TurnNumber++;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 1f).OnComplete(() => { IsMove = false; });
            }
        }

        /// <summary>
        /// Leaves exactly one title image and one start-game image enabled. Language code 1 picks
        /// index 0, code 6 picks index 2, and code 2 or any other code picks index 1.
        /// </summary>
        public void SetTitle()
        {

            for (int i = 0; i < Title.Length; i++)
            {
                Title[i].enabled = false;
            }
            for (int i = 0; i < StartGame.Length; i++)
            {
                StartGame[i].enabled = false;
            }


            switch (GameDataManager.Language)
            {
                case 1:
                    Title[0].enabled = true;
                    StartGame[0].enabled = true;

                    break;
                case 2:
                    Title[1].enabled = true;

                    StartGame[1].enabled = true;
                    break;
                case 6:
                    Title[2].enabled = true;
                    StartGame[2].enabled = true;
                    break;
                default:
                    Title[1].enabled = true;
                    StartGame[1].enabled = true;

                    break;
            }



        }



        /// <summary>
        /// Each of these buttons plays the click sound and forwards to the matching GameManager
        /// action.
        /// </summary>
        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            GameManager.Instance.BtnLike();
        }
        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            GameManager.Instance.BtnMoreGame();
        }

        public void Btn_Taptap()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);



            GameManager.Instance.BtnTapTap();
        }

        public void Btn_Weibo()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);

            GameManager.Instance.BtnWeiBo();
        }


        public void Btn_SoundClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);

            if (GameDataManager.IsOpenSound)
            {
                GameDataManager.IsOpenSound = false;
                m_Sound.sprite = m_SoundSprites[1];

                SoundManager.Instance.StopSound();
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                m_Sound.sprite = m_SoundSprites[0];
                SoundManager.Instance.StartSound();

                // After StartSound, the menu music and click effect are played again; the effect
                // at the top ran before sound was restarted.
                SoundManager.Instance.PlayBGM(SoundName.Bgm_Normal);
                SoundManager.Instance.PlayEffect(SoundName.common_button);

            }

        }



        public void Btn_LanguageClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // Cycles Simple, then English, then Japenese, then back to Simple. Any other stored
            // language stays as it is, though the title and label still refresh.
            switch (GameDataManager.Language)
            {

                case (int)Languages.Simple:
                    GameDataManager.Language = (int)Languages.English;
                    break;
                case (int)Languages.English:
                    GameDataManager.Language = (int)Languages.Japenese;
                    break;
                case (int)Languages.Japenese:
                    GameDataManager.Language = (int)Languages.Simple;
                    break;


            }

            SetTitle();
            LanguageManager.Instance.GetLanguageInfo();
            // The label is read after GetLanguageInfo has run.
            m_LanguageText.text = LanguageManager.Instance.GetText("10000");
        }

        /// <summary>
        /// Hides the picker, stops every mission pulse, returns all missions to scale 1 and resets
        /// both selection sentinels, so the next Btn_Start begins fresh.
        /// </summary>
        public void Btn_Back()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            m_MissionSelectGo.SetActive(false);
            for (int i = 0; i < m_Mission.Length; i++)
            {
                m_Mission[i].rectTransform.DOKill();
                m_Mission[i].rectTransform.DOScale(Vector3.one, 0.1f);
            }
            m_BeforeSelect = -1;
            m_NowSelect = -2;
        }

        public void Btn_Collect()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            WindowManager.Instance.OpenWindow<Window_Collect>(WindowName.Window_Collect);
        }





        public void Btn_ReturnBuy()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // Asks IAPManager to restore purchases. On success the BuyAllTips setting is saved as
            // "1" and a success window is shown; otherwise a failure notice is shown.
            IAPManager.Instance.RestoreTransaction(
            (isSuss, iapItem) =>
            {
                if (isSuss)
                {


                    GameDataManager.SaveSetting("BuyAllTips", "1");
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowReturnBuySuccess();
                }
                else
                {

                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowReturnBuyFailed();
                }
            });

        }
        public void Btn_MissionIsLock()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // Opens the shared notice window with the locked-mission message; every lock mask
            // calls this.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).MissionIsLock();
        }


        public void Btn_Test()
        {

            // TestClick is never reset, so from the 101st call on, the three test buttons are
            // shown.
            TestClick++;
            if (TestClick > 100)
            {
                BtnAddAll.SetActive(true);
                BtnUnLock.SetActive(true);
                BtnCleanInfo.SetActive(true);


            }

        }
        public void Btn_UnLockMission()
        {
            // 29 is the last index Location maps. PassAllLevel and Mission1Finsh are saved only if
            // not already set, then Open reruns so the buttons, masks and page reflect the change.
            GameDataManager.Mission = 29;
            if (!GameDataManager.GetSetttingData("PassAllLevel", false))
            {
                GameDataManager.SaveSetting("PassAllLevel", "1");
            }

            if (!GameDataManager.GetSetttingData("Mission1Finsh", false))
            {
                GameDataManager.SaveSetting("Mission1Finsh", "1");
            }


            Open();
        }

        public void Btn_LockMission()
        {
            // Clears all PlayerPrefs and deletes the GameTips, Setting and Collect files; the
            // screen itself is not refreshed here.
            PlayerPrefs.DeleteAll();
            FileManager.DeleteFile("GameTips");
            FileManager.DeleteFile("Setting");
            FileManager.DeleteFile("Collect");
        }

        public void Btn_Add()
        {
            // Writes the same BuyAllTips flag that a successful restore saves.
            GameDataManager.SaveSetting("BuyAllTips", "1");
        }
    }

}
