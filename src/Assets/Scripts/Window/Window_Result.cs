/*
 * Result window shown when a mission ends, with three outcomes: success, failure and passing every
 * level. Game code calls the static entry points Succ, Fail and PassAll. Each one opens the window
 * through WindowManager, calls the matching instance method to switch panels and play sounds, and
 * adjusts ads. The failure paths record which fail animation or collectible was shown in
 * ClickFail. Btn_Collect later passes that value to the collection window. Button handlers close
 * the window before restarting, advancing or returning to the start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace BRAVOLIO
{
    public class Window_Result : WindowBase
    {
        public GameObject m_NextGo;
        public Image m_NextLevelText;
        public Sprite[] NextLevelSprites;
        public Image NextClickEffect;
        public GameObject[] m_ResultGos;
        public RectTransform SuccessImage;
        public RectTransform FailImage;
        int m_MissionCount = 0;
        /// <summary>
        /// Index of the fail animation currently active, or -1 before any failure has been shown,
        /// so WhichFail knows whether one needs hiding.
        /// </summary>
        int m_Before = -1;
        /// <summary>
        /// Fail index from the most recent WhichFail call; Btn_Collect forwards it to
        /// Window_Collect, still -1 if no indexed failure has occurred.
        /// </summary>
        int ClickFail = -1;
        public GameObject PassLevelPanel;
        public GameObject[] m_FailAnim;
        public Image NewImage;
        public Text ProgressText;
        public Text MoreText;
        public Image MoreGameImage;
        public Sprite[] MoreGameSprites;
        public RectTransform BackButton;
        public GameObject BtnTapTap;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MissionCount = Enum.GetValues(typeof(MissionName)).Length;

            // Zero-duration tweens snap the result images into place instead of animating; an
            // aspect of 2 or more keeps full scale, narrower screens shrink to 0.8.
            if (GameDataManager.ScreenAspect >= 2)
            {
                SuccessImage.DOAnchorPos(new Vector2(0, -100), 0f);
                FailImage.DOAnchorPos(new Vector2(0, -100), 0f);

                SuccessImage.DOScale(new Vector3(1f, 1f, 1), 0f);
                FailImage.DOScale(new Vector3(1f, 1f, 1), 0f);
            }
            else
            {
                SuccessImage.DOAnchorPos(new Vector2(0, -50), 0f);
                FailImage.DOAnchorPos(new Vector2(0, 0), 0f);

                SuccessImage.DOScale(new Vector3(0.8f, 0.8f, 1), 0f);
                FailImage.DOScale(new Vector3(0.8f, 0.8f, 1), 0f);
            }
        }

        public override void Open()
        {
            base.Open();
            // Turning off raycastTarget keeps the loading background Image from receiving clicks
            // meant for this window.
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            ProgressText.text = LanguageManager.Instance.GetText("168");
            MoreText.text = LanguageManager.Instance.GetText("169");
            // Language is used 1-based here: a value of 1 selects NextLevelSprites[0].
            m_NextLevelText.sprite = NextLevelSprites[GameDataManager.Language - 1];
            m_NextLevelText.SetNativeSize();
        }

        public override void Close()
        {
            base.Close();
            AdManager.Instance.HideClueAd();
            NewImage.enabled = false;
        }

        public void Success()
        {
            SoundManager.Instance.SetBGM(1);
            // Enum value plus one is the count of levels passed; e.g. enum value 4 gives 5, and if
            // the saved Mission is 3 it is raised to 5 while level 6 is reported. A replay of an
            // earlier level never lowers the saved value.
            int m_NowMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            if (m_NowMission > GameDataManager.Mission)
            {
               GameDataManager.Mission = m_NowMission;
                int level = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 2;

                if (StartTalkingData.Instance != null)
                {
                    StartTalkingData.Instance.SetLevel(level);
                }

                Debug.Log("升级   " + level);
            }
            PassLevelPanel.SetActive(false);
            m_ResultGos[0].SetActive(true);
            m_ResultGos[1].SetActive(false);
            m_NextGo.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.common_success);
            int passedLevel = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            // The next-button click effect is shown only after the first level (enum value 0).
            if (passedLevel == 1)
            {
                NextClickEffect.Visiable();
            }
            else
            {
                NextClickEffect.InVisiable();
            }
        }

        public void Failed()
        {
            SoundManager.Instance.SetBGM(1);
            m_ResultGos[1].SetActive(true);
            m_ResultGos[0].SetActive(false);
            PassLevelPanel.SetActive(false);
            SoundManager.Instance.PlayEffect(SoundName.common_failed);
        }

        public void Btn_Restart()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Close();
            GameManager.Instance.StartMission(MissionManager.Instance.m_MissionNow.m_MissionName);
            // Runs after StartMission, so the pause state is set for the newly started mission.
            GameDataManager.GamePause(1);
        }

        public void Btn_Next()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            index += 1;
            Close();
            // Starts the mission whose enum value follows the current one.
            GameManager.Instance.StartMission((MissionName)(index));
        }

        public void Btn_Other()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            GameManager.Instance.BackToStart();
            Close();
        }

        public void PassAllLevel()
        {
            // Platforms outside these branches keep whatever sprite MoreGameImage already has;
            // P3839 also hides the TapTap button.
            if (GameDataManager.m_Platform == GamePlatform.Google || GameDataManager.m_Platform == GamePlatform.Ios)
            {
                MoreGameImage.sprite = MoreGameSprites[0];
                MoreGameImage.SetNativeSize();
            }
            else if (GameDataManager.m_Platform == GamePlatform.P3839)
            {
                BtnTapTap.SetActive(false);
                MoreGameImage.sprite = MoreGameSprites[1];
                MoreGameImage.SetNativeSize();
            }
            else if (GameDataManager.m_Platform == GamePlatform.Win)
            {
                MoreGameImage.sprite = MoreGameSprites[1];
                MoreGameImage.SetNativeSize();
            }

            SetBackButtonScale();

            PassLevelPanel.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.common_success);
            // The PassAllLevel flag is written only the first time, so later passes leave the
            // setting untouched.
            if (!GameDataManager.GetSetttingData("PassAllLevel", false))
            {
                GameDataManager.SaveSetting("PassAllLevel", "1");
            }
        }

        private void SetBackButtonScale()
        {
            if (GameDataManager.ScreenAspect >= 2)
            {
                BackButton.DOScale(new Vector3(1, 1, 1), 0f);
                BackButton.DOAnchorPos(new Vector2(30, -30), 0f);
            }
            else
            {
                BackButton.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0f);
                BackButton.DOAnchorPos(new Vector2(30, -5), 0f);
            }
        }

        public void Btn_Collect()
        {
            AdManager.Instance.HideClueAd();
            NewImage.enabled = false;
            WindowManager.Instance.OpenWindow<Window_Collect>(WindowName.Window_Collect).Btn_UnLockClick(ClickFail);
        }

        /// <summary>
        /// Plain failure: switches to the fail panel without choosing a fail animation or touching
        /// ads.
        /// </summary>
        public static void Fail()
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
        }

        public static void Fail(int FailIndex)
        {
            // Failed runs before WhichFail so the fail panel is active before a specific animation
            // and the new badge are set on it.
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
            WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result).WhichFail(FailIndex);
            // Banner and clue ads are swapped only when IsWhiteBag is false.
            if(!GameDataManager.IsWhiteBag)
            {
                AdManager.Instance.HideBannerAd();
                AdManager.Instance.ShowClueAd(false);
            }

            StartTalkingData.TalkingDataFailed(FailIndex);
        }


        /// <summary>
        /// Variant for a collectible-based failure; the string carries both the sprite name and the
        /// index, and no failure analytics event is sent.
        /// </summary>
        public static void Fail(string CollectInfo)
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
            WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result).WhichFail(CollectInfo);
            if (!GameDataManager.IsWhiteBag)
            {
                AdManager.Instance.HideBannerAd();
                AdManager.Instance.ShowClueAd(false);
            }
        }

        public static void Succ()
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success();
            if (!GameDataManager.IsWhiteBag)
            {
                AdManager.Instance.HideBannerAd();
                AdManager.Instance.ShowClueAd(false);
            }
            StartTalkingData.TalkingDataSuccess();
        }

        /// <summary>
        /// Unlike Succ and Fail, ads are hidden here regardless of IsWhiteBag, and the completed
        /// event is tagged with the 1-based level number (enum value plus one).
        /// </summary>
        public static void PassAll()
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).PassAllLevel();
            AdManager.Instance.HideBannerAd();
            AdManager.Instance.HideClueAd();

            int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            index += 1;
            TDGAMission.OnCompleted("关卡" + index);
        }

        /// <summary>
        /// Shows only the animation for FailIndex: the previous one (m_Before) is deactivated
        /// first. Repeating the same index just turns it off and on again.
        /// </summary>
        public void WhichFail(int FailIndex)
        {
            if (m_Before < 0)
            {
                m_FailAnim[FailIndex].SetActive(true);
                m_Before = FailIndex;
                ClickFail = FailIndex;
            }
            else
            {
                m_FailAnim[m_Before].SetActive(false);
                m_FailAnim[FailIndex].SetActive(true);
                m_Before = FailIndex;
                ClickFail = FailIndex;
            }

            // First time a given index is seen, e.g. 3, the setting "Collect3" is stored and the
            // new badge is lit; later repeats leave the badge as it is.
            if (!GameDataManager.GetSetttingData("Collect" + FailIndex, false))
            {
                GameDataManager.SaveSetting("Collect" + FailIndex, "1");
                NewImage.enabled = true;
            }
        }

        /// <summary>
        /// Expects text split by '_' with an integer as the second part. For example "name_4" gives
        /// index 4. Fewer than two parts or a non-numeric second part makes Int32.Parse or the
        /// array access throw.
        /// </summary>
        public void WhichFail(string CollectInfo)
        {
            int ClickFailIndex = 0;
            string[] CollectName = CollectInfo.Split('_');
            ClickFailIndex = Int32.Parse(CollectName[1]);
            ClickFail = ClickFailIndex;
            // Unlike the int overload, this overload swaps the sprite on the first fail animation
            // slot, loaded from the bundle under the full CollectInfo name, and does not change
            // which slots are active.
            m_FailAnim[0].GetComponent<Image>().sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, CollectInfo);
            if (!GameDataManager.GetSetttingData("Collect" + ClickFailIndex, false))
            {
                GameDataManager.SaveSetting("Collect" + ClickFailIndex, "1");
                NewImage.enabled = true;
            }
        }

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
    }
}
