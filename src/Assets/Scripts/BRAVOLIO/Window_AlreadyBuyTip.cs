/*
 * Shows the tip window for the current mission, pausing the game in Open and resuming it in Close.
 * ShowType picks one of three panels. If tips are already unlocked for the mission, the tips panel
 * pages through them. If none are unlocked but one can be bought, the first-buy panel appears;
 * otherwise the no-tip panel does. An unlock goes through the BuyAllTips setting or a rewarded ad,
 * then through TipManager, which persists it, and ShowType rebuilds the panels. nowIndex and
 * nowMisAreadyBuyTipIDs hold the paging state, which Close resets.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{

    public class Window_AlreadyBuyTip : WindowBase
    {
        public GameObject FirstLook;
        public Text FirstLookText;
        public Text SecondConfirm;
        public GameObject SecondLook;
        public Image SecondPageNumber;
        public Image SecondCountPageNumber;
        public Sprite[] PageSprites;

        public Image m_TipImage;
        public RectTransform m_TipImageConent;
        public Image m_BtnPreImage;
        public Image m_BtnNextImage;
        public Image m_MaskImage;
        public Text m_titleText;

        private GameObject tipPanel;
        private GameObject firstBuyPanel;

        public Text firstBuyPanelYes;
        public Text firstBuyPanelNo;
        public Text NoBuyPanelYes;

        private GameObject noTipPanel;
        public Image m_videoImage;

        private AspectRatioFitter m_AspectRatioFitter;

        /// <summary>
        /// 当前关卡的帮助提示Id
        /// </summary>
        private List<string> nowMisAreadyBuyTipIDs = new List<string>();

        /// <summary>
        /// Zero-based page index into nowMisAreadyBuyTipIDs. OnBtnNextTouch can push it one past
        /// the end just before a newly unlocked tip is appended.
        /// </summary>
        private int nowIndex = 0;//当前查看的index

        private int infoCount = 0; // 总共要看的索引

        private Vector2 initPos;

        private void Awake()
        {
            RectTransform Rect = (RectTransform)transform;
            initPos = Rect.anchoredPosition;
            initPos.y += 50;
            // These children must exist under these exact names, or Find returns null and reading
            // gameObject throws. All three panels start hidden until ShowType picks one.
            tipPanel = transform.Find("TipsPanel").gameObject;
            firstBuyPanel = transform.Find("FirstBuyPanel").gameObject;
            noTipPanel = transform.Find("NoBuyPanel").gameObject;
            tipPanel.SetActive(false);
            firstBuyPanel.SetActive(false);
            noTipPanel.SetActive(false);

            m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();
        }

        private int m_MissionId;
        public override void Init(WindowName Name)
        {
            base.Init(Name);
          
        }

        public override void Open()
        {
            base.Open();
            firstBuyPanelYes.text = LanguageManager.Instance.GetText("177");
            firstBuyPanelNo.text = LanguageManager.Instance.GetText("193");
            SecondConfirm.text = LanguageManager.Instance.GetText("193");
            NoBuyPanelYes.text = LanguageManager.Instance.GetText("124");

            // Close calls GamePause(1) to undo this, so the window's exits go through Close.
            GameDataManager.GamePause(0);
            // Tip IDs use one-based mission numbers, so the zero-based enum is shifted by one:
            // enum value 2 selects IDs that start with "3_".
            m_MissionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            ShowType();
        }

        public override void Close()
        {
            base.Close();
            GameDataManager.GamePause(1);
            // Clearing the paging state makes the next Open rebuild it from saved data.
            nowIndex = 0;
            infoCount = 0;
            nowMisAreadyBuyTipIDs.Clear();
        }

        bool IsNowMissionAreadyBuyTip()
        {
            var _list = TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId);
            return _list.Count > 0 ? true : false;
        }

        /// <summary>
        /// 是否是第一次打开, 文字提示还是 图文并茂
        /// </summary>
        void ShowType()
        {
            // There are three outcomes: tips already unlocked lead to the tips panel, a buyable
            // tip from EnterFirstTip leads to the first-buy panel, and otherwise the no-tip panel
            // is shown.
            if (IsNowMissionAreadyBuyTip())
            {
                tipPanel.SetActive(true);
                firstBuyPanel.SetActive(false);
                noTipPanel.SetActive(false);
                // The total shown is the number of configured tips for the mission, not only the
                // unlocked ones.
                SetPageCount();
                int missionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
                //关卡数+关卡名
                FirstLookText.text = LanguageManager.Instance.GetText("SaveTipData" + missionId);
                //如果是 有保存图文并茂 提示记录那么 图文并茂显示  如果不是则 隐藏
                if (GameDataManager.GetSetttingData("SaveTipData" + missionId, false))
                {
                    // The "SaveTipData{n}" setting is written by the parameterless SaveTipData
                    // once the picture view has been unlocked. While the setting is present, the
                    // picture view (SecondLook) replaces the text view (FirstLook).
                    FirstLook.SetActive(false);
                    SecondLook.SetActive(true);
                    SetPageNumber(0);
                }
                else
                {
                    FirstLook.SetActive(true);
                    SecondLook.SetActive(false);
                }
                EnterTip();
            }
            else
            {
                // EnterFirstTip ignores unlock state, but on this branch nothing is unlocked for
                // the mission yet.
                TipsInfo _tips = EnterFirstTip();
                if (_tips == null)
                {
                    tipPanel.SetActive(false);
                    firstBuyPanel.SetActive(false);
                    noTipPanel.SetActive(true);
                }
                else
                {
                    noTipPanel.SetActive(false);
                    tipPanel.SetActive(false);
                    firstBuyPanel.SetActive(true);
                }
            }
        }

        private void EnterTip()
        {
            m_videoImage.SetActive(false);
            infoCount = 0;
            nowMisAreadyBuyTipIDs.Clear();
            // GetMissionAreadyBuyTips returns a fresh list, so the sort below reorders only this
            // window's copy.
            nowMisAreadyBuyTipIDs = TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId);
            // Sorts ascending by string.Compare. For each j, any earlier slot k that holds a
            // greater string swaps with slot j, which inserts the element into the sorted prefix.
            // The order is textual, so "1_10" sorts before "1_2".
            for (int j = 1; j < nowMisAreadyBuyTipIDs.Count; j++)
            {
                for (int k = 0; k < j; k++)
                {
                    string temp;
                    if (string.Compare(nowMisAreadyBuyTipIDs[j], nowMisAreadyBuyTipIDs[k]) < 0)
                    {
                        temp = nowMisAreadyBuyTipIDs[k];
                        nowMisAreadyBuyTipIDs[k] = nowMisAreadyBuyTipIDs[j];
                        nowMisAreadyBuyTipIDs[j] = temp;
                    }
                }
            }
            if (nowMisAreadyBuyTipIDs.Count > 0)
            {
                // A single unlocked tip is shown at once with both arrows hidden. The next arrow
                // and the video image return only when CheckBuy finds another tip to unlock.
                if (nowMisAreadyBuyTipIDs.Count == 1)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(false);
                    m_videoImage.SetActive(false);
                    ShowLastImage();
                    if (IsCheckOk(nowMisAreadyBuyTipIDs[0]))
                    {
                        TipsInfo _tips1 = CheckBuy();
                        if (_tips1 != null)
                        {
                            m_BtnNextImage.SetActive(true);
                            m_videoImage.SetActive(true);
                        }
                        else
                        {
                            m_BtnPreImage.gameObject.SetActive(false);
                            m_BtnNextImage.gameObject.SetActive(false);
                            firstBuyPanel.SetActive(false);
                        }
                    }
                    else
                    {
                        TipsInfo _tips1 = CheckBuy();
                        if (_tips1 != null)
                        {
                            m_BtnNextImage.SetActive(true);
                            m_videoImage.SetActive(true);
                        }
                    }

                }
                else
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                    m_videoImage.SetActive(false);

                    // With several tips, the first one in sorted order whose conditions are not
                    // all met is shown. _index stays -1 when the conditions of every tip are met.
                    int _index = -1;
                    for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
                    {
                        string tipId = nowMisAreadyBuyTipIDs[i];
                        if (!IsCheckOk(tipId))
                        {
                            ShowImageById(tipId);
                            _index = i;
                            break;
                        }
                    }
                    if (_index > -1)
                    {
                        // That tip is the last page. Next and the video image appear only if
                        // another tip can still be bought, and the previous arrow appears because
                        // there are earlier pages.
                        if (_index + 1 == nowMisAreadyBuyTipIDs.Count)
                        {
                            m_videoImage.SetActive(false);
                            m_BtnNextImage.gameObject.SetActive(false);
                            TipsInfo _tipStory = CheckBuy();
                            if (_tipStory != null)
                            {
                                m_videoImage.SetActive(true);
                                m_BtnNextImage.gameObject.SetActive(true);
                            }
                            if (nowMisAreadyBuyTipIDs.Count == 1)
                            {
                                m_BtnPreImage.gameObject.SetActive(false);
                            }
                            else
                            {
                                m_BtnPreImage.gameObject.SetActive(true);
                            }
                            ShowLastImage();
                        }
                        else
                        {
                            // That tip sits before the last page. The previous arrow shows unless
                            // it is page 0, and next always shows because later pages exist.
                            if (_index == 0)
                            {
                                m_BtnPreImage.gameObject.SetActive(false);
                                if (_index + 1 == nowMisAreadyBuyTipIDs.Count)
                                {
                                    TipsInfo _tipStory = CheckBuy();
                                    if (_tipStory != null)
                                    {
                                        m_videoImage.SetActive(true);
                                        m_BtnNextImage.gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        m_BtnNextImage.gameObject.SetActive(false);
                                        firstBuyPanel.SetActive(false);

                                    }
                                }
                            }
                            else
                            {
                                m_BtnPreImage.gameObject.SetActive(true);
                            }
                            m_BtnNextImage.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // The conditions of every tip are met. Show the last page with the
                        // previous arrow, and keep next only while CheckBuy still finds a buyable
                        // tip.
                        ShowLastImage();
                        m_BtnPreImage.gameObject.SetActive(true);
                        TipsInfo _tipStory = CheckBuy();
                        m_BtnNextImage.gameObject.SetActive(true);
                        if (_tipStory != null)
                        {
                            m_videoImage.SetActive(true);
                            m_BtnNextImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                            firstBuyPanel.SetActive(false);
                        }
                    }
                }

                RefreshTotalGold();

            }
            else
            {
                // No unlocked tips exist for the mission, so the window closes, which also runs
                // GamePause(1).
                Close();
            }
        }

        bool isShowLast(int index)
        {
            if (index + 1 == nowMisAreadyBuyTipIDs.Count)
            {
                return true;
            }
            return false;
        }
        public void ShowLastImage()
        {
            // Moves to the last unlocked page, shows it with its page number, and sets the mask to
            // a fixed partial alpha.
            nowIndex = nowMisAreadyBuyTipIDs.Count - 1;
            ShowImage(nowIndex);
            SetPageNumber(nowIndex);
            Color c = m_MaskImage.color;
            c.a = 0.3921569f;
            m_MaskImage.color = c;
        }

        public void NowUnlockImage(string ID)
        {
            // The new tip is displayed only when nowIndex already points one past the old last
            // page, as in OnBtnNextTouch. With 2 pages and nowIndex 2, the append makes 3 pages
            // and index 2 shows the new tip.
            nowMisAreadyBuyTipIDs.Add(ID + "");
            ShowImage(nowIndex);
            if (nowMisAreadyBuyTipIDs.Count > 0)
            {
                m_BtnPreImage.gameObject.SetActive(true);
            }
        }

        private void ShowImage(int index)
        {
            if (nowMisAreadyBuyTipIDs.Count > 0)
            {
                // An out-of-range index is ignored, so the current image stays in place.
                if (index > -1 && index < nowMisAreadyBuyTipIDs.Count)
                {
                    string str = nowMisAreadyBuyTipIDs[index];
                    // The ID must exist in the config. The title comes from its TipLanguage key,
                    // and the sprite comes from the tip texture bundle under PicName.
                    TipsInfo _tipsInfo = TipManager.Instance.GetTipInfoByID(str);
                    m_titleText.text = LanguageManager.Instance.GetText(_tipsInfo.TipLanguage);
                    Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, _tipsInfo.PicName);
                    // The fitter then gets the sprite rect's width divided by its height, so 800
                    // by 600 gives about 1.33 and the image keeps the sprite's proportions.
                    m_TipImage.sprite = sprite;

                    //自动调整宽高比
                    m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
                }
            }
        }

        private void ShowImageById(string id)
        {
            for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
            {
                // Matches on the exact ID text and moves nowIndex and the page number to the found
                // position. An unknown ID changes nothing.
                if (nowMisAreadyBuyTipIDs[i].Equals(id + ""))
                {
                    ShowImage(i);
                    nowIndex = i;
                    SetPageNumber(nowIndex);
                    break;
                }
            }
        }

        public void OnBtnPreTouch()
        {
            // Going back from page 1 or later shows the earlier page, restores the next arrow and
            // hides the video image. Reaching page 0 also hides the previous arrow.
            nowIndex--;
            if (nowIndex >= 0)
            {
                m_BtnNextImage.gameObject.SetActive(true);
                ShowImage(nowIndex);
                if (nowIndex == 0)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                }
                m_videoImage.SetActive(false);
            }
            SetPageNumber(nowIndex);
        }

        public void OnBtnNextTouch()
        {
            nowIndex++;
            if (nowMisAreadyBuyTipIDs.Count > 1)
            {
                m_BtnPreImage.gameObject.SetActive(true);
            }
            bool isShow = false;
            // Within the unlocked list the page is simply shown. On the last page, next and the
            // video image stay only if CheckBuy finds another buyable tip.
            if (nowIndex < nowMisAreadyBuyTipIDs.Count)
            {
                ShowImage(nowIndex);
                isShow = true;
                Debug.Log("---isShow = true---");
            }

            if (isShow)
            {
                if (nowIndex + 1 >= nowMisAreadyBuyTipIDs.Count)//最后一张 看是否显示看剧情
                {
                    TipsInfo _tips = CheckBuy();
                    if (_tips != null)
                    {
                        m_videoImage.SetActive(true);
                        m_BtnNextImage.SetActive(true);
                    }
                    else
                    {
                        m_BtnNextImage.SetActive(false);
                    }
                }
                else
                {
                    Debug.Log("===========OnBtnNextTouch===========1");
                }
            }
            else
            {
                // Past the last page, the next buyable tip is unlocked, persisted, appended and
                // shown at this index. The next arrow stays only if yet another tip is buyable,
                // and with no buyable tip nowIndex steps back to the last page.
                TipsInfo _tips = CheckBuy();
                if (_tips != null)
                {
                    if (GameDataManager.GetSetttingData("BuyAllTips", false))
                    {
                        SaveTipData(_tips.ID);
                        NowUnlockImage(_tips.ID);
                        TipsInfo _tips1 = CheckBuy();
                        if (_tips1 != null)
                            m_BtnNextImage.gameObject.SetActive(true);
                        else
                            m_BtnNextImage.SetActive(false);
                    }
                    else
                    {
                        SaveTipData(_tips.ID);
                        NowUnlockImage(_tips.ID);
                        TipsInfo _tips1 = CheckBuy();
                        if (_tips1 != null)
                            m_BtnNextImage.gameObject.SetActive(true);
                        else
                            m_BtnNextImage.SetActive(false);
                    }
                }
                else
                {
                    nowIndex--;
                    m_BtnNextImage.gameObject.SetActive(false);
                    firstBuyPanel.SetActive(false);
                    m_BtnPreImage.gameObject.SetActive(true);
                }
            }
            SetPageNumber(nowIndex);
        }


        private TipsInfo CheckBuy()
        {
            // Returns the first tip of the mission, in config order, that IsCanBuy accepts and
            // that is not yet unlocked. Returns null if there is none.
            TipsInfo t = null;
            List<TipsInfo> _tipInfos = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
            if (_tipInfos != null)
            {
                for (int i = 0; i < _tipInfos.Count; i++)
                {
                    if (IsCanBuy(_tipInfos[i].ID))
                    {
                        if (!TipManager.Instance.IsUnLock(_tipInfos[i].ID))
                        {
                            t = _tipInfos[i];
                            break;
                        }
                    }
                }
            }
            return t;
        }

        private bool IsCheckOk(string id)
        {
            // Every condition must hold. The comma-separated Condition is split and each part is
            // checked with GameDataManager.GetOperation, so "a,b" passes only when both a and b
            // do. The ID must exist in the config.
            TipsInfo _tipInfo = TipManager.Instance.GetTipInfoByID(id);
            string tipCondition = _tipInfo.Condition;
            string[] _conditions = tipCondition.Split(',');

            bool _isOK = true;
            for (int i = 0; i < _conditions.Length; i++)
            {
                if (!GameDataManager.GetOperation(_conditions[i]))
                {
                    _isOK = false;
                }
            }
            return _isOK;
        }

        bool IsCanBuy(string ID)
        {
            bool b = true;
            // This is the inverse of IsCheckOk: it is true as soon as one condition is unmet and
            // false when all are met. For "a,b" with a met and b unmet it returns true, so the tip
            // can still be bought.
            TipsInfo _tipsInfo = TipManager.Instance.GetTipInfoByID(ID);
            string tipCondition = _tipsInfo.Condition;
            string[] _conditions = tipCondition.Split(',');
            bool _isOk = false;
            for (int i = 0; i < _conditions.Length; i++)
            {
                if (!GameDataManager.GetOperation(_conditions[i]))
                {
                    _isOk = true;
                    break;

                }
            }
            if (!_isOk)//需要前置条件
            {
                b = false;
            }
            return b;
        }

        void SaveTipData(string ID)
        {
            // Unlocks one tip ID through TipManager, which persists it. The parameterless
            // SaveTipData is different: it records the picture-view setting.
            TipManager.AddUnLockTip(ID);
        }
        void RefreshTotalGold()
        {
        }

        public void Btn_GoStore()
        {
            // Close runs after the store opens, so GamePause(1) is called here as well.
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            this.Close();
        }
        public void Btn_FirstPanelClose()
        {
            Close();
        }

        public void Btn_FirstPanelBuyTip()
        {
        }

        /// <summary>
        /// 进入后 没有拥有任何提示的情况下
        /// </summary>
        TipsInfo EnterFirstTip()
        {
            // Unlike CheckBuy, this ignores whether a tip is already unlocked and only requires
            // IsCanBuy. A null result means the mission has no buyable tip.
            TipsInfo _t = null;
            List<TipsInfo> _tipInfos = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);

            if (_tipInfos != null)
            {
                for (int i = 0; i < _tipInfos.Count; i++)
                {
                    if (IsCanBuy(_tipInfos[i].ID))
                    {
                        _t = _tipInfos[i];
                        break;
                    }
                }
            }
            return _t;
        }

        public void OnBtnBuyPuzzles()
        {
        }

        public static Window_AlreadyBuyTip OpenWindow()
        {
            return  WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }

        public static Window_AlreadyBuyTip GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }

        public void OnClickYesButton()
        {
            // With the BuyAllTips setting or IsWhiteBag, every tip is unlocked without an ad.
            // Otherwise a rewarded ad must first finish successfully.
            if (GameDataManager.GetSetttingData("BuyAllTips", false)||GameDataManager.IsWhiteBag)
            {
                UnlockAllTip();
                ShowType();
            }
            else
            {
                if (AdManager.Instance.IsRewardAdOk())
                {
                    // The callback may run later. On success it unlocks all tips, rebuilds the
                    // panels and reports the ad view with the text-tip label; a failed ad changes
                    // nothing.
                    AdManager.Instance.ShowRewardAd((isSucceed) =>
                    {
                        if (isSucceed)
                        {
                            UnlockAllTip();
                            ShowType();

                            Debug.Log("第一次看广告成功 " + isSucceed);
                            StartTalkingData.TalkingDataWatchAd("提示界面_文字提示_ ");
                        }

                    });
                }
                else
                {
                    // No ad is ready, so a notice window opens and nothing is unlocked.
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
                }
            }
        }

        public void ShowReward()
        {
            // Unlocks only the next buyable tip, then ShowType rebuilds the panels from saved
            // data.
            TipsInfo _tips = CheckBuy();
            if (_tips != null)
            {
                SaveTipData(_tips.ID);
                NowUnlockImage(_tips.ID);
                ShowType();
            }
        }

        public void OnClickNoButton()
        {
            Btn_CloseWindow();
        }

        public void Btn_Shop()
        {
            // Opens the purchase offer while BuyAllTips is unset, and the already-bought notice
            // once it is set.
            if (!GameDataManager.GetSetttingData("BuyAllTips", false))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowBuyAllTips();

            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowBuyAllTipsSucc();
            }
        }

        /// <summary>
        /// 第二次点击看广告进度按钮
        /// </summary>
        public void SecondWatchAd()
        {
            // Switches from the text view to the picture view and stores the per-mission setting
            // that ShowType reads on later opens. Without BuyAllTips, this first needs a
            // successful rewarded ad.
            if (GameDataManager.GetSetttingData("BuyAllTips", false))
            {
                FirstLook.SetActive(false);
                SecondLook.SetActive(true);
                SaveTipData();
            }
            else
            {
                if (AdManager.Instance.IsRewardAdOk())
                {
                    AdManager.Instance.ShowRewardAd((isSucceed) =>
                    {
                        if (isSucceed)
                        {
                            FirstLook.SetActive(false);
                            SecondLook.SetActive(true);
                            SaveTipData();
                            Debug.Log("第二次看广告图文并茂 " + isSucceed);
                            StartTalkingData.TalkingDataWatchAd("提示界面_图文提示_ ");
                        }

                    });
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
                }
            }
        }

        /// <summary>
        /// 记录第二次点击图文并茂
        /// </summary>
        private void SaveTipData()
        {
            int missionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            // The key is "SaveTipData" plus the one-based mission number, the same key ShowType
            // checks with a default of false.
            GameDataManager.SaveSetting("SaveTipData" + missionId, "1");
        }

        /// <summary>
        /// 此关卡 解锁图文并茂
        /// </summary>
        public void UnlockAllTip()
        {
            // Saves every configured tip of the mission. TipManager skips IDs that are already
            // unlocked, and each new one rewrites the file.
            List<TipsInfo> _tipInfos = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
            if (_tipInfos != null)
            {
                for (int i = 0; i < _tipInfos.Count; i++)
                {
                    SaveTipData(_tipInfos[i].ID);
                }
            }
        }
        private void SetPageNumber(int number)
        {
            // PageSprites is indexed by zero-based page, so it needs one sprite per page, and page
            // 0 uses PageSprites[0].
            SecondPageNumber.sprite = PageSprites[number];
            SecondPageNumber.SetNativeSize();
        }
        private void SetPageCount()
        {
            List<TipsInfo> _tipInfos = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
            // The count sprite sits at index count - 1, so 3 configured tips use PageSprites[2].
            SecondCountPageNumber.sprite = PageSprites[_tipInfos.Count - 1];
            SecondCountPageNumber.SetNativeSize();
        }

        public void Btn_PleaseLook()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).PleaseLookTip();

        }
    }
}
