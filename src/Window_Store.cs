/*
 * Runs the store window. Open fills the localized labels, shows the like buttons from mission 4
 * on, and refreshes the gold readout. When gold is 20 or more, Open also works out how much of an
 * hour-long ad cooldown remains, using an epoch-seconds start time kept in PlayerPrefs under
 * AdCellTime. Btn_WatchAd shows a wait popup at 20 gold or more and otherwise plays a reward ad
 * that adds AppConst.AdReward. Close refreshes gold and fires a one-shot callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Window_Store : WindowBase
    {
        public Text m_Title;
        public Text[] m_Prices;
        public Text[] m_TipNum;
        public GameObject m_WatchAdGo;
        public GameObject m_TapLikeGo;
        public GameObject m_GoogleLikeGo;

        public Text TapWatchText;
        public Text TapLikeText;
        public Text GoogleWatchText;
        public Text GoogleLikeText;


        private string[] m_ProductNames;
        private int m_NowLanguage = -1;

        /// <summary>
        /// One-shot hook: Close invokes it and then clears it, so it must be set again before each
        /// opening.
        /// </summary>
        public System.Action m_CloseCallBack;
        private float m_LeaveTime;
        /// <summary>
        /// Seconds left in the ad cooldown: 3600 when a new hour starts, and negative once the hour
        /// has passed.
        /// </summary>
        private int m_WaitTime;


        public Text m_Gold;
        public GameObject WaitPop;
        public Text m_AdCeiling;
        public Text m_WaitText;
        bool isRun;

        public Text m_Preferential;
        public Text m_Unlimited;
        public Text m_InfiniteGold;

        public GameObject BuyBargainObject;

        private void Update()
        {
            UpdateOneTime();

        }

        void UpdateOneTime()
        {





        }




        public override void Init(WindowName Name)
        {
            base.Init(Name);
            RefreshGoldCount();


        }


        public override void Open()
        {
            base.Open();
            TapWatchText.text = LanguageManager.Instance.GetText("143");
            TapLikeText.text = LanguageManager.Instance.GetText("138");

            GoogleWatchText.text = LanguageManager.Instance.GetText("143");
            GoogleLikeText.text = LanguageManager.Instance.GetText("138");

            m_Preferential.text = LanguageManager.Instance.GetText("179");
            m_Unlimited.text = LanguageManager.Instance.GetText("178");

            ShowOrHiddenLikeButton();

            RefreshGoldCount();
            if (m_NowLanguage != GameDataManager.Language)
            {
                m_Title.SetText(TextID.Store);
            }

            if (GameDataManager.GetSetttingData("BuyBargain", false))
            {
                BuyBargainObject.SetActive(false);
            }

            // The cooldown is tracked only at 20 gold or more, the same threshold at which
            // Btn_WatchAd shows the wait popup.
            if (GameDataManager.Gold >= 20)
            {
                if (PlayerPrefs.HasKey("AdCellTime"))
                {
                    Debug.Log("已有");
                    // Whole seconds since the Unix epoch, taken from DateTime.Now; the saved start
                    // time has the same form.
                    long Rtime = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
                    long DTime = long.Parse(PlayerPrefs.GetString("AdCellTime", "0"));

                    // A stored value of 0 or less means no hour is running, so a new one starts
                    // now.
                    if (DTime <= 0)
                    {
                        PlayerPrefs.SetString("AdCellTime", Rtime.ToString());
                        m_WaitTime = 3600;
                    }
                    else
                    {
                        // Remaining time is 3600 minus elapsed: a start saved 1000 s ago gives
                        // 2600. Once elapsed passes 3600, the key goes back to "0", so the next
                        // such Open starts a fresh hour.
                        long dTime = Rtime - DTime;
                        m_WaitTime = (int)(3600 - dTime);
                        if (m_WaitTime < 0)
                        {
                            PlayerPrefs.SetString("AdCellTime", "0");
                        }
                    }

                }
                else
                {
                    // No key yet, so the current time is recorded and a full hour's wait begins.
                    Debug.Log("没有");
                    long Rtime = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
                    PlayerPrefs.SetString("AdCellTime", Rtime.ToString());
                    m_WaitTime = 3600;
                }
            }

            GameDataManager.GamePause(1);

        }



        public override void Close()
        {
            base.Close();
            RefreshGoldCount();
            GameDataManager.GamePause(1);

            if (m_CloseCallBack != null)
            {
                m_CloseCallBack();
                m_CloseCallBack = null;
            }
            Debug.Log("商店检测-----" + gameObject.activeInHierarchy);
        }

        public void RefreshGoldCount()
        {
            // Below 1000 the number is shown. At 1000 or more the m_InfiniteGold label replaces
            // it, so 999 reads as "999" and 1000 shows no figure.
            if (GameDataManager.Gold < 1000)
            {
                m_InfiniteGold.enabled = false;
                m_Gold.enabled = true;
                m_Gold.text = GameDataManager.Gold.ToString();
            }
            else
            {
                m_InfiniteGold.enabled = true;
                m_Gold.enabled = false;
            }


        }




        public void Btn_WatchAd()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // At 20 gold or more no ad is offered and the popup shows text 107. Below that, an ad
            // plays only when IsRewardAdOk is true; otherwise the tap does nothing.
            if (GameDataManager.Gold >= 20)
            {
                m_AdCeiling.text = LanguageManager.Instance.GetText("107");
                WaitPop.SetActive(true);
            }
            else if (AdManager.Instance.IsRewardAdOk())
            {
                AdManager.Instance.ShowRewardAd((isSucc) =>
                {
                    if (isSucc)
                    {
                        // Gold is added only on success. The store is then reached through
                        // WindowManager so its gold text is refreshed.
                        GameDataManager.Gold = GameDataManager.Gold + AppConst.AdReward;
                        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store).RefreshGoldCount();

                    }
                }, false);
            }

        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Application.OpenURL(AppConst.LikeUrl);



        }

        public void Btn_Evaluate()
        {

            SoundManager.Instance.PlayEffect(SoundName.common_button);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm();


        }

        public void ShowOrHiddenLikeButton()
        {
            // Both like objects show only once Mission reaches 4.
            if (GameDataManager.Mission >= 4)
            {
                m_TapLikeGo.SetActive(true);
                m_GoogleLikeGo.SetActive(true);

            }
            else
            {
                m_TapLikeGo.SetActive(false);
                m_GoogleLikeGo.SetActive(false);
            }
        }




    }



}
