/*
 * Runs the collection screen. Init builds one button per m_Collect entry and spreads them over
 * five pages of twelve, held in CollectItems. Open then marks which entries are unlocked from
 * saved settings. Clicking an unlocked entry shows its detail popup and jumps the horizontal
 * slider to that entry's page. Clicking a locked entry shows a lock popup, whose hint can be
 * revealed by the all-hints purchase or by a reward ad. Two flags, IsMovePop and IsMove, make
 * popup and page tweens ignore clicks until the running animation ends. TurnNumber is the current
 * page, and it drives both the arrow visibility and the slider offset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    public class Window_Collect : WindowBase
    {
        /// <summary>
        /// One detail object per collectible. Its length sets how many buttons Init creates and the
        /// total shown in AllCollectCount.
        /// </summary>
        public GameObject[] m_Collect;
        public RectTransform[] CollectItems;
        public GameObject LockPop;
        public RectTransform LockPopPanel;
        public GameObject UnLockPop;
        public RectTransform UnLockPopPanel;
        public Text LockText;
        public Text CanUnLockText;
        public Text CanUnLockNumber;
        public Image LockTipBtn;
        public Text UnlockConditions;
        public Text LockTipText;
        public Text UnLockText;
        public Text UnLockCollectCount;
        public Text AllCollectCount;
        public RectTransform BackButton;
        public RectTransform HSlider;
        public Image BtnLeft;
        public Image BtnRight;
        public Image PageNumber;
        public Sprite[] PageSprites;

        /// <summary>
        /// These three lists hold the children of each created button, in the same order as
        /// m_Collect. Index 0 is the unlocked picture, 1 is the lock overlay and 2 is the "new"
        /// marker.
        /// </summary>
        List<Image> m_CreateUnlockCollect = new List<Image>();
        List<Image> m_CreateLockCollect = new List<Image>();
        List<Image> m_CreateNew = new List<Image>();
        List<CollectBtn> m_CollectBtn = new List<CollectBtn>();
        /// <summary>
        /// Current page, 0 to 4. Each page is 640 units wide on HSlider, so the slider x position
        /// is TurnNumber * -640.
        /// </summary>
        int TurnNumber;


        /// <summary>
        /// True while a lock or unlock popup is scaling. All four popup open/close methods share
        /// it, so a second popup click during any tween is ignored.
        /// </summary>
        bool IsMovePop = false;
        /// <summary>
        /// Index of the locked entry whose popup was last shown. LookTips uses it to know which
        /// hint to save.
        /// </summary>
        int WhichLook = 0;
        bool IsMove = false;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            GameObject prefab_CollectBtn;
            RectTransform Btn;

            for (int i = 0; i < m_Collect.Length; i++)
            {
                // The prefab is loaded again on every pass. Each instance comes from the same
                // BtnCollect asset.
                prefab_CollectBtn = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.gcwprefabs, "BtnCollect");
                Btn = GameObject.Instantiate(prefab_CollectBtn).GetComponent<RectTransform>();
                // Buttons are grouped twelve per page. For example, i = 30 goes to
                // CollectItems[2]. An index of 60 or more matches no branch and keeps no page
                // parent.
                if (i<12)
                {
                    Btn.transform.SetParent(CollectItems[0]);
                }
                else if (i<24)
                {
                    Btn.transform.SetParent(CollectItems[1]);
                }
                else if (i < 36)
                {
                    Btn.transform.SetParent(CollectItems[2]);
                }
                else if (i < 48)
                {
                    Btn.transform.SetParent(CollectItems[3]);
                }
                else if (i < 60)
                {
                    Btn.transform.SetParent(CollectItems[4]);
                }

                Btn.localScale = new Vector3(1, 1, 1);
                m_CollectBtn.Add(Btn.GetComponent<CollectBtn>());
                // The sprite name adds 1 to the index, so entry 0 uses the asset numbered 1.
                m_CreateUnlockCollect.Add(Btn.transform.GetChild(0).GetComponent<Image>());
                m_CreateUnlockCollect[i].sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, "收集" + (i + 1));
                m_CreateLockCollect.Add(Btn.transform.GetChild(1).GetComponent<Image>());
                m_CreateNew.Add(Btn.transform.GetChild(2).GetComponent<Image>());
            }


            for (int i = 0; i < m_Collect.Length; i++)
            {
                // The index is copied per iteration so each lambda keeps its own value. Capturing
                // the shared loop variable would give every listener the value left after the loop
                // ends.
                int index_temp = i;
                // A Button is added only if the picture lacks one, so the prefab may already
                // provide one.
                var temp_btnScript = m_CreateUnlockCollect[index_temp].gameObject.GetComponent<Button>();
                if (temp_btnScript == null)
                    temp_btnScript = m_CreateUnlockCollect[index_temp].gameObject.AddComponent<Button>();
                temp_btnScript.onClick.AddListener(() => { Btn_UnLockClick(index_temp); });
            }

            for (int i = 0; i < m_Collect.Length; i++)
            {
                int index_temp = i;
                var temp_btnScript = m_CreateLockCollect[index_temp].gameObject.GetComponent<Button>();
                if (temp_btnScript == null)
                    temp_btnScript = m_CreateLockCollect[index_temp].gameObject.AddComponent<Button>();
                temp_btnScript.onClick.AddListener(() => { Btn_LockClick(index_temp); });
            }

            // Runs once at Init, so the back button layout follows the screen aspect at that
            // moment.
            SetBackButtonScale();
        }

        /// <summary>
        /// The unlock state and the page arrows are refreshed on every open, since entries may have
        /// been unlocked while the screen was closed.
        /// </summary>
        public override void Open()
        {
            base.Open();
            AdManager.Instance.HideBannerAd();
            UnLockCollect();
            TurnButton();
            SwitchOffOn();
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Zero-duration tweens set the value at once. Screens with an aspect of at least 2.0 keep
        /// full scale at (30, -50). All others use 0.8 scale at (30, -5).
        /// </summary>
        private void SetBackButtonScale()
        {
            if (GameDataManager.ScreenAspect >= 2.0f)
            {
                BackButton.DOScale(new Vector3(1, 1, 1), 0);
                BackButton.DOAnchorPos(new Vector2(30, -50), 0);
            }
            else
            {
                BackButton.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0);
                BackButton.DOAnchorPos(new Vector2(30, -5), 0);
            }
        }

        /// <summary>
        /// 关闭收集窗口
        /// </summary>
        public void Btn_CloseCollect()
        {
            // After closing, a clue ad is shown only when the result window is active, the build
            // is not a white bag, and the platform is not GamePlatform.Oppo or GamePlatform.Vivo.
            base.Close();
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            var resultScript = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
            if (resultScript != null && resultScript.gameObject.activeInHierarchy && !GameDataManager.IsWhiteBag&& GameDataManager.m_Platform != GamePlatform.Oppo && GameDataManager.m_Platform != GamePlatform.Vivo)
            {
                AdManager.Instance.ShowClueAd(false);
            }
            
        }
        

       
        

        /// <summary>
        /// 解锁已解锁收集
        /// </summary>
        public void UnLockCollect()
        {
            // Only entries whose Collect setting is true are changed. Others keep their lock
            // overlay from creation. The new marker shows until the entry's IsClickCollect setting
            // is saved.
            int unlockCountCache = 0;
            /*初始化赋值所有收集种类信息*/
            for (int i = 0; i < m_Collect.Length; i++)
            {
                if (GameDataManager.GetSetttingData("Collect" + i, false))
                {
                    if (!GameDataManager.GetSetttingData("IsClickCollect"+i, false))
                    {
                        m_CreateNew[i].Visiable();
                    }
                    else
                    {
                        m_CreateNew[i].InVisiable();
                    }
                    m_CreateLockCollect[i].gameObject.SetActive(false);
                    // Turning on raycasts lets the unlocked picture receive clicks once the lock
                    // overlay is hidden.
                    m_CreateUnlockCollect[i].raycastTarget = true;
                    unlockCountCache++;
                }
            }
            AllCollectCount.text = m_Collect.Length.ToString();
            UnLockCollectCount.text = unlockCountCache.ToString();
        }
        /// <summary>
        /// 收集按钮点击
        /// </summary>
        /// <param name="index">选中的收集index</param>
        public void Btn_LockClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Btn_LockPopOpen();
            SwitchLockPop(index);
        }

        public void Btn_UnLockClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Btn_UnLockPopOpen();
            SwitchUnLockPop(index);
            // The first click on an entry saves its IsClickCollect flag and hides the new marker.
            // Later clicks skip this.
            if (!GameDataManager.GetSetttingData("IsClickCollect" + index, false))
            {
                GameDataManager.SaveSetting("IsClickCollect" + index, "1");
                m_CreateNew[index].InVisiable();
            }

            #region 页数切换
            // The slider jumps instantly to the clicked entry's page. For example, index 30 gives
            // TurnNumber 2 and an x position of -1280. An index of 60 or more leaves the page
            // unchanged.
            if (index < 12)
            {
                TurnNumber = 0;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0);
            }
            else if (index < 24)
            {
                TurnNumber = 1;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0);
            }
            else if (index < 36)
            {
                TurnNumber = 2;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0);
            }
            else if (index < 48)
            {
                TurnNumber = 3;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0);
            }
            else if (index < 60)
            {
                TurnNumber = 4;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 0);
            }
            #endregion
        }
        












        /// <summary>
        /// Opening shows the popup and scales it to 1 with a 0.5 second OutBack ease. The guard
        /// clears when the tween completes.
        /// </summary>
        public void Btn_LockPopOpen()
        {
            if (IsMovePop)
                return;
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            IsMovePop = true;
            LockPop.SetActive(true);
            LockPopPanel.DOScale(new Vector2(1,1), 0.5f).SetEase(Ease.OutBack).OnComplete(() => { IsMovePop = false; });
        }
        public void Btn_LockPopClose()
        {
            if (IsMovePop)
                return;
            IsMovePop = true;
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // The popup is hidden only when the shrink tween finishes. That way it animates to 0.7
            // first, and the next open starts from that scale.
            LockPopPanel.DOScale(new Vector2(0.7f, 0.7f), 0.5f).OnComplete(() => { IsMovePop = false; LockPop.SetActive(false); });
        }
        public void Btn_UnLockPopOpen()
        {
            if (IsMovePop)
                return;
            IsMovePop = true;
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            UnLockPop.SetActive(true);
            UnLockPopPanel.DOScale(new Vector2(1, 1), 0.5f).SetEase(Ease.OutBack).OnComplete(() => { IsMovePop = false; });
        }
        public void Btn_UnLockPopClose()
        {
            if (IsMovePop)
                return;
            IsMovePop = true;
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            UnLockPopPanel.DOScale(new Vector2(0.7f, 0.7f), 0.5f).OnComplete(() => { IsMovePop = false; UnLockPop.SetActive(false); });
        }

        /// <summary>
        /// Hides every detail object and then shows only the chosen one. Its name comes from text
        /// key 3000 plus the index.
        /// </summary>
        void SwitchUnLockPop(int CollectIndex)
        {
            for (int i = 0; i < m_Collect.Length; i++)
            {
                m_Collect[i].SetActive(false);
            }
            m_Collect[CollectIndex].SetActive(true);
            UnLockText.text = LanguageManager.Instance.GetText((3000 + CollectIndex).ToString());
        }

        /// <summary>
        /// Fills the lock popup from text keys built from the index: 3000+i for the name, 300+i for
        /// the number and 200+i for the conditions. The hint fields appear only if this entry's
        /// LookTipCollect setting was saved. Otherwise the hint button is shown instead.
        /// </summary>
        void SwitchLockPop(int CollectIndex)
        {
            LockTipText.text = LanguageManager.Instance.GetText("177");
            LockText.text = LanguageManager.Instance.GetText((3000 + CollectIndex).ToString());
            CanUnLockText.text = LanguageManager.Instance.GetText("171");
            CanUnLockNumber.text = LanguageManager.Instance.GetText((300 + CollectIndex).ToString());
            UnlockConditions.text = LanguageManager.Instance.GetText((200 + CollectIndex).ToString());
            WhichLook = CollectIndex;

            if (GameDataManager.GetSetttingData("LookTipCollect" + CollectIndex, false))
            {
                LockTipBtn.gameObject.SetActive(false);
                CanUnLockText.gameObject.SetActive(true);
                CanUnLockNumber.gameObject.SetActive(true);
                UnlockConditions.gameObject.SetActive(true);
            }
            else
            {
                LockTipBtn.gameObject.SetActive(true);
                CanUnLockText.gameObject.SetActive(false);
                CanUnLockNumber.gameObject.SetActive(false);
                UnlockConditions.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reveals the hint for WhichLook. If BuyAllTips is saved, this happens at once. Otherwise
        /// it needs a ready reward ad that succeeds. If no ad is ready, the shared dialog shows its
        /// not-ready message. Either way, the reveal is saved and the entry number plus one is
        /// reported to analytics.
        /// </summary>
        public void LookTips()
        {
            if (GameDataManager.GetSetttingData( "BuyAllTips", false))
            {
                LockTipBtn.gameObject.SetActive(false);
                CanUnLockText.gameObject.SetActive(true);
                CanUnLockNumber.gameObject.SetActive(true);
                UnlockConditions.gameObject.SetActive(true);


                GameDataManager.SaveSetting("LookTipCollect" + WhichLook, "1");
                //TalkingData统计视频观看
                StartTalkingData.TalkingDataWatchAd( WhichLook + 1);
                SwitchOffOn();
            }
            else if (AdManager.Instance.IsRewardAdOk())
            {
                AdManager.Instance.ShowRewardAd((bool isSucceed) => {
                    if (isSucceed)
                    {
                        LockTipBtn.gameObject.SetActive(false);
                        CanUnLockText.gameObject.SetActive(true);
                        CanUnLockNumber.gameObject.SetActive(true);
                        UnlockConditions.gameObject.SetActive(true);
                        
                        GameDataManager.SaveSetting("LookTipCollect" + WhichLook, "1");
                        //TalkingData统计视频观看
                        StartTalkingData.TalkingDataWatchAd(WhichLook + 1);
                        SwitchOffOn();
                    }
                }, false);
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
            }
            
        }

        void SwitchOffOn()
        {
        }

        /// <summary>
        /// Page 0 hides the left arrow and page 4 hides the right one. PageSprites is indexed by
        /// TurnNumber, so it needs five sprites.
        /// </summary>
        void TurnButton()
        {
            if (TurnNumber == 0)
            {
                BtnLeft.gameObject.SetActive(false);
                BtnRight.gameObject.SetActive(true);
            }
            else if (TurnNumber == 4)
            {
                BtnLeft.gameObject.SetActive(true);
                BtnRight.gameObject.SetActive(false);
            }
            else
            {
                BtnLeft.gameObject.SetActive(true);
                BtnRight.gameObject.SetActive(true);
            }
            PageNumber.sprite = PageSprites[TurnNumber];
            PageNumber.SetNativeSize();

        }

        /// <summary>
        /// IsMove blocks a new turn until the 1 second slide finishes. The range is not checked
        /// here. Only the hidden arrow at page 0 keeps TurnNumber from going negative.
        /// </summary>
        public void Btn_SliderLeft()
        {
            if (!IsMove)
            {
                SoundManager.Instance.PlayEffect(SoundName.common_button);
                IsMove = true;
                TurnNumber--;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 1f, false).OnComplete(() => { IsMove = false; });
            }
        }

        /// <summary>
        /// The mirror of Btn_SliderLeft. At page 4, the hidden right arrow is what stops TurnNumber
        /// from passing the last page.
        /// </summary>
        public void Btn_SliderRight()
        {
            if (!IsMove)
            {
                SoundManager.Instance.PlayEffect(SoundName.common_button);
                IsMove = true;
                TurnNumber++;
                TurnButton();
                HSlider.DOAnchorPos(new Vector2(TurnNumber * -640, 0), 1f, false).OnComplete(() => { IsMove = false; });
            }

        }
    }
}
