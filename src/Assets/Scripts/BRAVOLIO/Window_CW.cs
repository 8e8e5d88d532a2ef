/*
 * Drives one reusable confirm dialog, shown either with a single OK button or with a Yes/Cancel
 * pair, for purchase results, gold-spending skips, reward ads, going back home, locked missions
 * and the all-hints purchase. Each Show method follows the same order: it fills the title and
 * content, calls OpenCWOk or OpenCWYesNo to pick the layout, and only then stores the actions to
 * run. Both layout helpers clear the stored callbacks, so any callback set before them is lost.
 * The button handlers close the window first and then run the stored callback, which is why a
 * callback can re-show this same dialog and leave it open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace BRAVOLIO
{
    public class Window_CW : WindowBase
    {
        public Text m_CWTitleText;
        public Text m_CWContent;
        public Text m_CWOKText;
        public Text m_CWYesText;
        public Text m_CWNoText;
        public GameObject m_CWYNGo;
        public GameObject m_CWOkGo;

        public RectTransform m_TweenTrans ;

        /// <summary>
        /// Actions run by Btn_CWYes and Btn_CWCancel. The OK layout has no cancel button, but both
        /// fields still reset on every layout switch.
        /// </summary>
        System.Action m_YesCallback;
        System.Action m_CancelCallback;
        IAPItem iapItem;
        /// <summary>
        /// Product id used by ShowBuyAllTips, BuyProduct and the price lookup. It is fixed at 1 and
        /// never reassigned here.
        /// </summary>
        int m_ID=1;


        /// <summary>
        /// The window is closed before the callback runs. ShowSkip's not-enough-gold branch calls
        /// Open() from inside this callback, so reversing the order would close the dialog it just
        /// reopened.
        /// </summary>
        public void Btn_CWYes()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Close();
            m_YesCallback?.Invoke();
        }

        public void Btn_CWCancel()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Close();
            m_CancelCallback?.Invoke();
           
        }

        /// <summary>
        /// Makes the single-button layout active and wipes both callbacks. Callers must assign
        /// m_YesCallback after this call, not before.
        /// </summary>
        void OpenCWOk() 
        {
            m_CWOKText.SetText(TextID.Yes);
            m_CWOkGo.SetActive(true);
            m_CWYNGo.SetActive(false);
            m_YesCallback = null;
            m_CancelCallback = null;
        }
        
        /// <summary>
        /// Same as OpenCWOk but for the Yes/Cancel pair, including the reset of both callbacks.
        /// </summary>
        void OpenCWYesNo() 
        {
            m_CWYesText.SetText(TextID.Yes);
            m_CWNoText.SetText(TextID.Cancel);
            m_CWOkGo.SetActive(false);
            m_CWYNGo.SetActive(true);
            m_YesCallback = null;
            m_CancelCallback = null;
        }
       
        /// <summary>
        /// The title is cleared, and the loading overlay is removed so the restore result is not
        /// hidden behind it.
        /// </summary>
        public void ShowReturnBuySuccess() 
        {
            m_CWTitleText.text = null;
            m_CWContent.SetText(TextID.RestoreSuccess);
            UIRoot.Instance.CloseLoading(false);
            OpenCWOk();
        }

        public void ShowReturnBuyFailed() 
        {
            m_CWTitleText.text = null;
            m_CWContent.SetText(TextID.RestoreFailed);
            UIRoot.Instance.CloseLoading(false);
            OpenCWOk();
        }

        public void ShowConnectionFailed() 
        {
            m_CWTitleText.SetText(TextID.ConnectionFailed);
            m_CWContent.SetText(TextID.ConnectionFailed);
            UIRoot.Instance.CloseLoading(false);
            OpenCWOk();
        }
        /// <summary>
        /// Asks whether to spend Num gold to skip. Text 130 has its [consume] token replaced by the
        /// amount. The gold check is deferred until the player presses Yes, not done when the
        /// dialog opens.
        /// </summary>
        public void ShowSkip(int Num, System.Action YesCallBack, System.Action CancelCallBack = null)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("130").Replace("[consume]",Num.ToString());
            OpenCWYesNo();
            // Example: Num = 50. With 120 gold, Gold drops to 70 and YesCallBack runs. With 30
            // gold, nothing is deducted and the dialog is turned into a gold-not-enough prompt.
            m_YesCallback = () => {

                if(GameDataManager.Gold >= Num)
                {
                    GameDataManager.Gold -= Num;
                    YesCallBack.Invoke();
                }
                else
                {
                    m_CWTitleText.SetText(TextID.GoldNotEnough);
                    m_CWContent.SetText(TextID.GoldNotEnough);
                    // Switching the layout clears the callbacks again, so the store shortcut below
                    // has to be assigned after this call. Cancel then has no action.
                    OpenCWYesNo();
                    Open();
                    m_YesCallback = () => {
                        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
                    };
                    Debug.Log("金币不足");
                }
                
            };
            // Added only after OpenCWYesNo has reset the field, so it is the only cancel action. A
            // null argument leaves cancel as a plain close.
            if (CancelCallBack != null)
            {
                m_CancelCallback += CancelCallBack;
            }
        }

        /// <summary>
        /// Offers a reward ad for AppConst.AdReward gold, with the amount inserted into text 105.
        /// Gold is only added when the ad callback reports success. A failed ad does nothing
        /// further.
        /// </summary>
        public void ShowADConfirm()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("105").Replace("[num]", AppConst.AdReward.ToString());
            OpenCWYesNo();
            m_YesCallback = () =>
            {
                AdManager.Instance.ShowRewardAd((bool isSucc) =>
                {
                    if (isSucc)
                    {
                        GameDataManager.Gold += AppConst.AdReward;
                        // The store window is opened or fetched so its gold display shows the new
                        // total right away.
                        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store).RefreshGoldCount();
                        Debug.Log("视频观看成功");
                    }
                }, false);
            };
        }

        /// <summary>
        /// The two layout calls run back to back, so the dialog ends in the OK layout with no
        /// callbacks. It shows the video-not-ready text.
        /// </summary>
        public void ShowADMaxConfirm()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.VideoNotReady);
            OpenCWYesNo();
            OpenCWOk();
            
        }

        /// <summary>
        /// Same flow as ShowADConfirm, but a successful ad runs the caller's YesSkip instead of
        /// granting gold.
        /// </summary>
        public void WatchADSkip(System.Action YesSkip) 
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("162");
            OpenCWYesNo();
            m_YesCallback = () => {
                AdManager.Instance.ShowRewardAd((bool isSucc) =>
                {
                    if (isSucc)
                    {
                        YesSkip();
                        Debug.Log("跳过成功");
                    }
                 }, false);
            };
        }



        public void ShowAdNotReady()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.VideoNotReady);
            OpenCWOk();
        }
        
        /// <summary>
        /// 评价应用
        /// </summary>
        public void ShowAppraiseConfirm()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("1970");
            OpenCWYesNo();
            m_YesCallback = () =>
            {
                Application.OpenURL(AppConst.LikeUrl);
            };
        }
        
        /// <summary>
        /// Both answers call GameDataManager.GamePause(1). Confirming also records the failure with
        /// the analytics helper and returns to the start screen before that call.
        /// </summary>
        public  void BackToHome()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.Homepage);
            OpenCWYesNo();
            m_YesCallback = () => {
                StartTalkingData.TalkingDataFailed(); //TalkingData统计失败
                GameManager.Instance.BackToStart();
                GameDataManager.GamePause(1);
            };
            m_CancelCallback = () => {
                GameDataManager.GamePause(1);
            };
        }
        
        /// <summary>
        /// Shows text 195 with only an OK button. The confirm callback just closes the window
        /// again.
        /// </summary>
        public void PleaseLookTip() 
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("195");
            OpenCWOk();
            m_YesCallback = () =>
            {
                Close();
            };
        }
        
        public void MissionIsLock()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("194");
            OpenCWOk();
            m_YesCallback = () =>
            {
                Close();
            };
        }
        
        /// <summary>
        /// The OK label is overwritten with text 189 after OpenCWOk, because OpenCWOk sets it to
        /// the generic Yes text. Both the OK and the cancel path run YesCallBack and then close, so
        /// the caller's action runs whichever way the dialog is dismissed.
        /// </summary>
        public void ShowInterAdTip(System.Action YesCallBack)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText("188");
            OpenCWOk();
            m_CWOKText.text = LanguageManager.Instance.GetText("189");
            m_YesCallback = () =>
            {
                YesCallBack?.Invoke();
                Close();
            };
            m_CancelCallback = () => {
                YesCallBack?.Invoke();
                Close();
            };
        }

        /// <summary>
        /// Loads the IAP item for m_ID and fills text 164's [num] token with that product's price.
        /// Confirming starts the purchase.
        /// </summary>
        public void ShowBuyAllTips() 
        {
            m_CWTitleText.text = string.Empty;
            iapItem = IAPManager.Instance.GetIAPItemByID(m_ID);
            m_CWContent.text = LanguageManager.Instance.GetText(164.ToString()).Replace("[num]",IAPManager.Instance.GetProdectPrice( m_ID).ToString());
            OpenCWYesNo();
            m_YesCallback = () => {
                BuyProduct();
            };
        }

        public void BuyProduct() 
        {
            // The purchase result is handed to BuyResult. The analytics charge request below is
            // sent after every callback, successful or not.
            IAPManager.Instance.BuyProduct(m_ID, (bool isSuss, IAPResult iapItem) =>
            {
                BuyResult(m_ID,isSuss, iapItem);
                TDGAVirtualCurrency.OnChargeRequest("订单全部提示", "全部提示", 12, "CNY", 99, "GoogleOrIOS");
            });
        }
        /// <summary>
        /// On success, the BuyAllTips setting is saved. Window_Collect.LookTips reads this setting
        /// to reveal unlock hints without an ad. An open already-bought tip window is also closed,
        /// along with this dialog. A failed purchase changes nothing.
        /// </summary>
        void BuyResult(int ID, bool isSuss, IAPResult m_iapItem)
        {
            if (isSuss == true)
            {
                GameDataManager.SaveSetting("BuyAllTips", "1");
                var AlreadyBuyScript = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
                if (AlreadyBuyScript != null && AlreadyBuyScript.gameObject.activeInHierarchy == true)
                {
                    AlreadyBuyScript.Close();
                }
                Close();
                TDGAVirtualCurrency.OnChargeSuccess("订单全部提示");
            }
        }
        /// <summary>
        /// Shows text 165 with only an OK button, whose callback closes the window.
        /// </summary>
        public void ShowBuyAllTipsSucc() 
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.Instance.GetText((165).ToString());
            OpenCWOk();
            m_YesCallback = () =>
            {
                Close();
            };
        }
    }
}
