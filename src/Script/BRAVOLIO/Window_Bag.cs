/*
 * Runs the inventory window: pooled BagItem slots, a single selection that drives previews, pop
 * windows and combining or splitting, plus the skip button, settings panel, sound toggles, prop
 * info popup and a drag proxy image. Items enter through GetItem, PopAddItem or AddProp. Each of
 * these goes through AddBagItem, which reuses a pooled slot or instantiates one, then Refresh.
 * When floating is on, the slot's icon stays hidden until a flying image reaches it. SelectItem is
 * the central state machine around m_SelectedItem; picking a second item tries a combine from
 * m_CombiInfos. Init must run before Open or any drag, because it builds the prop tweener and the
 * drag references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace BRAVOLIO
{
    [System.Serializable]
    public class CSInfo
    {
        /// <summary>
        /// For combines this pair matches in either order; for splits only this name is compared
        /// with the selected item.
        /// </summary>
        public string m_Part1Name;                          //基础的
        public string m_Part2Name;                          //结合之后的
        /// <summary>
        /// Names of the items added by CombiOrSplit once the recipe fires, one slot per entry.
        /// </summary>
        public string[] m_CombiName;                        //需要的
        public int m_Step;                                  //分步骤的
        /// <summary>
        /// Destroy1 and Destroy2 control whether the bag item matching the first or the second part
        /// is removed.
        /// </summary>
        public bool m_Destroy1 = true;
        public bool m_Destroy2 = true;
    }
    public class Window_Bag : WindowBase
    {
        /// <summary>
        /// Visible slots live in m_ItemList; removed slots are cleared and pushed onto m_ItemPool,
        /// and AddBagItem pops them before instantiating new ones.
        /// </summary>
        private List<BagItem> m_ItemList = new List<BagItem>();
        private Stack<BagItem> m_ItemPool = new Stack<BagItem>();
        /// <summary>
        /// Flying images are hidden and pushed back here when their move finishes, so they can be
        /// reused.
        /// </summary>
        private Stack<Image> m_FloatingPool = new Stack<Image>();       //飞行物体

        private int m_AdIndex = -1;

        public CSInfo[] m_CombiInfos;
        public CSInfo[] m_SplitInfos;
        public Image m_CSBg;                            //长图大框
        public Image m_CSIcon;                          //长图
        public Image m_Sounds;
        public Image Miss4SoundsButton;
        public Image Miss4Sounds;
        public Sprite[] m_SoundSprites;
        public Text m_SkipText;                         //skip数值
        public RectTransform m_VerticalTrans;           //背包里physics区域
        public GameObject m_SkipGo;                     //skip图
        public GameObject m_SkipBg;                     //skip大框
        public GameObject m_BagItemPrefab;              //背包里的道具实体
        public GameObject m_FloatingPrefab;             //飞出来的物体实体
        private Sequence m_SettingTweener;
        public BagItem m_SelectedItem { get; private set; }            //个人拖拽
        public bool m_IsDraged { get; private set; }                   

        private int m_SkipConsume;                               //skip数值
        private string m_SkipID;
        private Action m_SkipCallBack;

        public GameObject SettingBG;                                //设置大框
        public GameObject SettingBGBtnHome;
        public GameObject SettingBGBtnReplace;

        public Image BtnSetting;                                    //背包角的设置icon
        public Image BtnTip;                                        //背包当前显示的tip

        //道具信息
        public RectTransform BagBg;
        public RectTransform BagBgContect;
        public RectTransform m_PropPanel;
        public Image m_PropCloseMask;
        public Image m_PropImage;
        public Text m_PropText;
        private Tweener m_PropScaleTweener;
        public Image DragProp;

        private Vector2 reset;
        /// <summary>
        /// Clamp bounds for the drag proxy, in the local space of its parent: x stays within ±320
        /// and y within ±711.
        /// </summary>
        private Vector2 m_Max = new Vector2(320, 711);
        private Vector2 m_Min = new Vector2(-320, -711);

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            // A zero-duration tween places the bag instantly: y 100 when the aspect is 2 or more,
            // otherwise 80.
            if (GameDataManager.ScreenAspect >= 2)
                BagBg.DOAnchorPos(new Vector2(0, 100), 0, false); //1图长坑
            else
                BagBg.DOAnchorPos(new Vector2(0, 80), 0, false); //1图长坑
            // Built once and kept alive. It is paused until OpenPropInfo restarts it, and it runs
            // independently of Time.timeScale.
            m_PropScaleTweener = m_PropPanel.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetAutoKill(false).SetUpdate(true).Pause();
            DragProp.rectTransform.localPosition = BagBg.localPosition;
            // Home position for the drag proxy, 150 units above the bag; OnDragEnd snaps the proxy
            // back here.
            reset = new Vector2(0, DragProp.rectTransform.localPosition.y + 150);
            DragProp.rectTransform.anchoredPosition = reset;
            m_DragTrans = DragProp.rectTransform;
            m_DragParent = m_DragTrans.parent.transform as RectTransform;
            // OnDrag uses this camera to convert screen points into the proxy parent's local
            // space.
            m_camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        }

        public override void Open()
        {
            base.Open();
            // Returns the prop panel to its start scale, so each opening of the window starts with
            // the popup closed.
            m_PropScaleTweener.Rewind(true);
            m_PropCloseMask.enabled = false;
            Miss4SoundsButton.SetActive(false);
            // Sprite index 0 shows sound on and index 1 shows it off; Btn_Sound follows the same
            // convention.
            if (GameDataManager.IsOpenSound)
            {
                m_Sounds.sprite = m_SoundSprites[0];
            }
            else
            {
                m_Sounds.sprite = m_SoundSprites[1];
            }
        }

        public override void Close()
        {
            base.Close();
        }

        //用于关卡的skip图标和数值的显示
        public void ShowSkip(int SkipConsume, string SkipID, Action SkipCallBack)
        {
            m_SkipGo.SetActive(true);
            m_SkipBg.SetActive(true);
            m_SkipID = SkipID;
            m_SkipCallBack = SkipCallBack;
            // The PlayerPrefs key SkipID set to 1 marks this skip as already paid. The cost
            // becomes 0, so Btn_Skip runs the callback directly, and the count and frame are
            // hidden while the icon stays visible.
            if (PlayerPrefs.GetInt(SkipID, 0) == 1)
            {
                m_SkipConsume = 0;
                m_SkipText.enabled = false;
                m_SkipBg.SetActive(false);
                return;
            }
            m_SkipConsume = SkipConsume;
            m_SkipText.text = ("X" + m_SkipConsume);
            m_SkipText.enabled = true;
        }

        public void HideSkip()
        {
            m_SkipBg.SetActive(false);
            m_SkipGo.SetActive(false);
            // Zeroing the cost and dropping the callback keeps a later Btn_Skip from acting on a
            // previous level's skip.
            m_SkipConsume = 0;
            m_SkipCallBack = null;
        }

        /// <summary>
        /// skip按钮：已付过的直接解锁，否则花费金币确认
        /// </summary>
        public void Btn_Skip()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // A zero cost comes from ShowSkip's already-paid path or from HideSkip; the callback
            // is null-checked because HideSkip clears it.
            if (m_SkipConsume == 0)
            {
                m_SkipCallBack?.Invoke();
                return;
            }
            // Otherwise the cost and callback are handed to a confirmation window, which decides
            // whether to run the callback.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkip(m_SkipConsume, m_SkipCallBack);
        }

        public void SelectItem(BagItem Item)
        {
            ItemInfo info = Item.m_Info;
            // The drag proxy takes the clicked item's sprite on every click, whatever happens to
            // the selection afterwards.
            DragProp.sprite = info.m_Sprite;
            DragProp.Visiable();
            // Nothing is selected yet: BagPop, Tip and Split items open their view, and any other
            // type is simply selected below.
            if (m_SelectedItem == null)
            {
                if (info.m_ItemType == ItemType.BagPop)
                {
                    OpenBagPop(Item.m_Info);
                }
                else if (info.m_ItemType == ItemType.Tip)
                {
                    OpenBig(info);
                }
                else if (info.m_ItemType == ItemType.Split)
                {
                    OpenBig(info);
                }
            }
            else
            {
                // The previous item is unselected first in every branch, so at most one item shows
                // as selected.
                m_SelectedItem.UnSelect();
                // Clicking the selected item again toggles it off. The open preview or bag pop is
                // closed, and the early return skips reselection.
                if (m_SelectedItem == Item)
                {
                    if(m_CSIcon.enabled)
                    {
                        CloseBig();
                    }
                    else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                    {
                        MissionManager.Instance.ClosePop();
                    }
                    m_SelectedItem = null;
                    return;
                }
                else
                {
                    if (info.m_ItemType == ItemType.BagPop)
                    {
                        OpenBagPop(info);
                    }
                    else if (info.m_ItemType == ItemType.Combi)
                    {
                        // Example: if item A is selected and B is clicked, a recipe with parts A
                        // and B in either order fires. Both parts are consumed or kept per the
                        // recipe, the results are added, and the return leaves nothing selected.
                        // When no recipe matches, B just becomes the selection.
                        CSInfo combiInfo;
                        if (GetCombiInfo(info, out combiInfo))
                        {
                            CombiOrSplit(combiInfo, Item);
                            return;
                        }
                    }
                    else if (info.m_ItemType == ItemType.Tip)
                    {
                        OpenBig(info);
                    }
                    else if (info.m_ItemType == ItemType.Split)
                    {
                        OpenBig(info);
                    }
                    else if (m_CSIcon.enabled)
                    {
                        CloseBig();
                    }
                }
            }
            // Reached by every path that did not return early; the clicked item becomes the single
            // selection.
            m_SelectedItem = Item;
            m_SelectedItem.Select();
        }

        /// <summary>
        /// The slot is added and filled at once, but a floating add hides its icon and disables its
        /// trigger until FloatingImage's flight completes, so it cannot be clicked during the
        /// animation.
        /// </summary>
        public BagItem GetItem(ItemInfo Info, bool Floating = true)
        {
            BagItem item = AddBagItem();
            item.Refresh(Info);
            if (Floating)
            {
                item.m_Icon.enabled = item.m_Trigger.enabled = false;
                CoroutineManager.Instance.DelayStart(() =>
                {
                    FloatingImage(item);
                });
                SoundManager.Instance.PlayEffect(SoundName.common_pickup);
            }
            return item;
        }

        /// <summary>
        /// Same as the ItemInfo overload, but resolves the info by name through GameDataManager
        /// first.
        /// </summary>
        public BagItem GetItem(string InfoName, bool Floating = true)
        {
            BagItem item = AddBagItem();
            item.Refresh(GameDataManager.GetItemInfo(InfoName));

            if (Floating)
            {
                item.m_Icon.enabled = item.m_Trigger.enabled = false;
                CoroutineManager.Instance.DelayStart(() =>
                {
                    FloatingImage(item);
                });
                SoundManager.Instance.PlayEffect(SoundName.common_pickup);
            }
            return item;
        }

        /// <summary>
        /// With ShowProp the item is not added yet: the info popup opens, and ClosePropInfo adds
        /// the stored PropInfo when dismissed. Without it the item goes straight in with floating.
        /// </summary>
        public void PopAddItem(ItemInfo Info, bool ShowProp = true)
        {
            SoundManager.Instance.PlayEffect(SoundName.common_pickup);
            if (ShowProp)
            {
                OpenPropInfo(Info.m_ItemName);
                PropInfo = Info;
            }
            else
            {
                AddProp(Info);
            }
            
        }

        /// <summary>
        /// Name-based variant; here Floating is passed through only when the popup is skipped.
        /// </summary>
        public void PopAddItem(string PropName, bool ShowProp = true, bool Floating = true)
        {
            SoundManager.Instance.PlayEffect(SoundName.common_pickup);
            if (ShowProp)
            {
                OpenPropInfo(GameDataManager.GetItemInfo(PropName).m_ItemName);
                PropInfo = GameDataManager.GetItemInfo(PropName);
            }
            else
            {
                AddProp(GameDataManager.GetItemInfo(PropName), Floating);
            }

        }

        /// <summary>
        /// Unselects the current item; with Destroy it is also removed and returned to the pool,
        /// which clears the selection.
        /// </summary>
        public void UseItem(bool Destroy = true)
        {
            m_SelectedItem.UnSelect();
            if (Destroy)
            {
                RemoveItem(m_SelectedItem);
            }
        }

        public void UnSelect()
        {
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }
        }

        public bool IsSelect(string ItemName)
        {
            if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(ItemName))
            {
                return true;
            }
            return false;
        }

        public bool IsSelect()
        {
            if (m_SelectedItem != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear scan by item name over visible slots only; pooled slots are not counted.
        /// </summary>
        public bool ContainsItem(string ItemName)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info.m_ItemName.Equals(ItemName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the first slot with this name; duplicates remain.
        /// </summary>
        public void DeleteItem(string ItemName)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info.m_ItemName.Equals(ItemName))
                {
                    RemoveItem(m_ItemList[i]);
                    break;
                }
            }
        }

        public void Clear()
        {
            // CloseBig runs first so that the selection and preview are dropped before their slots
            // are pooled.
            CloseBig();
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].Clear();
                m_ItemPool.Push(m_ItemList[i]);
            }
            m_ItemList.Clear();
        }

        private void FloatingImage(BagItem Item)
        {
            Image img;
            RectTransform rect;
            // Reuses a hidden pooled image, or instantiates one under this window the first time.
            if (m_FloatingPool.Count > 0)
            {
                img = m_FloatingPool.Pop();
                rect = img.rectTransform;
                img.enabled = true;
            }
            else
            {
                img = Instantiate(m_FloatingPrefab).GetComponent<Image>();
                rect = img.GetComponent<RectTransform>();
                rect.SetParent(transform, false);
            }
            img.sprite = Item.m_Info.m_Sprite;
            // The flight starts at the pointer position, converted from screen to world space with
            // Camera.main.
            rect.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A 0.5 second move to the slot's icon. On completion the slot's icon and trigger come
            // back, and the flying image is hidden and pooled.
            rect.DOMove(Item.m_IconTrans.position, 0.5f).OnComplete(() =>
            {
                Item.m_Icon.enabled = Item.m_Trigger.enabled = true;
                img.enabled = false;//隐藏
                m_FloatingPool.Push(img);
            });
        }

        /// <summary>
        /// Same path as GetItem, but without the pickup sound and without returning the slot.
        /// </summary>
        private void AddProp(ItemInfo Info, bool Floating = true)
        {
            BagItem item = AddBagItem();
            item.Refresh(Info);
            if (Floating)
            {
                item.m_Icon.enabled = item.m_Trigger.enabled = false;
                CoroutineManager.Instance.DelayStart(() => { FloatingImage(item); });
            }
        }

        private BagItem AddBagItem()
        {
            BagItem item;
            if (m_ItemPool.Count > 0)
            {
                item = m_ItemPool.Pop();
                m_ItemList.Add(item);
                // A reused slot moves to the end of its parent, so it shows after the existing
                // items just as a new one would.
                item.GetComponent<RectTransform>().SetAsLastSibling();
                return item;
            }
            item = Instantiate(m_BagItemPrefab).GetComponent<BagItem>();
            item.GetComponent<RectTransform>().SetParent(m_VerticalTrans, false);
            // Init(this) runs only for newly instantiated slots; pooled slots keep their earlier
            // initialisation.
            item.Init(this);
            m_ItemList.Add(item);
            return item;
        }

        private void RemoveItem(BagItem Item)
        {
            // Clears the selection when its slot is removed, so no pooled slot stays referenced as
            // selected.
            if (Item == m_SelectedItem)
            {
                m_SelectedItem = null;
            }
            m_ItemList.Remove(Item);
            Item.Clear();
            m_ItemPool.Push(Item);
        }

        private void OpenBagPop(ItemInfo info)
        {
            // A preview left open by another item is closed before the pop opens.
            if (m_CSBg.enabled)
            {
                CloseBig();
            }
            MissionManager.Instance.OpenBagPop(info.m_ItemName);
        }

        public void CloseBagPop(string ItemName)
        {
            // Only drops the selection when it is the item whose pop closed; other selections are
            // left alone.
            if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }
        }

        private void OpenBig(ItemInfo Info)
        {
            // Uses the large sprite when one is set, else the normal icon.
            m_CSIcon.sprite = Info.m_BigSprite != null ? Info.m_BigSprite : Info.m_Sprite;
            m_CSIcon.enabled = m_CSBg.enabled = true;
        }

        private void CloseBig()
        {
            // Closing the preview also ends the selection, which is why the same-item toggle in
            // SelectItem needs no separate unselect afterwards.
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }
            m_CSIcon.sprite = null;
            m_CSIcon.enabled = m_CSBg.enabled = false;
        }

        /// <summary>
        /// Checks the clicked item and the current selection against every recipe in either order,
        /// and the first match wins. It relies on m_SelectedItem being non-null, which SelectItem
        /// guarantees by calling it only in its already-selected branch.
        /// </summary>
        private bool GetCombiInfo(ItemInfo Now, out CSInfo CSInfo)
        {
            CSInfo = null;
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                if ((m_CombiInfos[i].m_Part1Name.Equals(Now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName)) ||
                    (m_CombiInfos[i].m_Part2Name.Equals(Now.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName)))
                {
                    CSInfo = m_CombiInfos[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A split recipe matches when its first part is the selected item's name; the second part
        /// is not checked.
        /// </summary>
        private bool GetSplitInfo(out CSInfo CSInfo)
        {
            CSInfo = null;
            for (int i = 0; i < m_SplitInfos.Length; i++)
            {
                if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_SplitInfos[i];
                    return true;
                }
            }
            return false;
        }

        private void CombiOrSplit(CSInfo CSInfo, BagItem Item)
        {
            // Works out which bag item plays the first part by comparing names with the selection,
            // so Destroy1 and Destroy2 always refer to the right slots.
            if (CSInfo.m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
            {
                if (CSInfo.m_Destroy1)
                {
                    RemoveItem(m_SelectedItem);
                }
                // During a split, Item and m_SelectedItem are the same slot. When Destroy1 has
                // already removed it, Contains is false, which stops a second removal and a double
                // push into the pool.
                if (CSInfo.m_Destroy2 && m_ItemList.Contains(Item))
                {
                    RemoveItem(Item);
                }
            }
            else
            {
                if (CSInfo.m_Destroy1)
                {
                    RemoveItem(Item);
                }
                if (CSInfo.m_Destroy2)
                {
                    RemoveItem(m_SelectedItem);
                }
            }
            // Results are added without the flying animation, in the recipe's order.
            for (int i = 0; i < CSInfo.m_CombiName.Length; i++)
            {
                GetItem(GameDataManager.GetItemInfo(CSInfo.m_CombiName[i]), false);
            }
        }

        public void Btn_BigIconClick()
        {
            // Tip items only preview; they never split.
            if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
            {
                return;
            }
            CSInfo splitInfo;
            if (!GetSplitInfo(out splitInfo))
            {
                return;
            }
            // The selection is passed as both parts of the split; CloseBig then hides the preview
            // and drops any remaining selection.
            CombiOrSplit(splitInfo, m_SelectedItem);
            CloseBig();
        }

        public void Btn_CloseBig()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            CloseBig();
        }

        public void Btn_Setting()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // Opening settings calls GamePause(0); closing or restarting calls GamePause(1).
            GameDataManager.GamePause(0);
            SettingBG.SetActive(true);
        }

        public void Btn_CloseSetting()
        {
            GameDataManager.GamePause(1);
            SettingBG.SetActive(false);
        }

        public void Btn_Restart()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            SettingBG.SetActive(false);
            // Restarts the mission currently held by MissionManager, by its name.
            GameManager.Instance.StartMission(MissionManager.Instance.m_MissionNow.m_MissionName);
            GameDataManager.GamePause(1);
        }
        
        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Application.OpenURL(AppConst.MoreGameUrl);
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Application.OpenURL(AppConst.LikeUrl);
        }

        public void Btn_Sound()
        {
            // Toggles the saved flag and icon together. Turning sound on restarts it before the
            // click sound and the normal music play; turning it off stops sound without a click.
            if (GameDataManager.IsOpenSound)
            {
                GameDataManager.IsOpenSound = false;
                m_Sounds.sprite = m_SoundSprites[1];
                SoundManager.Instance.StopSound();
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                m_Sounds.sprite = m_SoundSprites[0];
                SoundManager.Instance.StartSound();
                SoundManager.Instance.PlayEffect(SoundName.common_button);
                SoundManager.Instance.PlayBGM(SoundName.Bgm_Normal);
            }
        }
        /// <summary>
        /// Shows the mission's own sound button with the on sprite and makes it clickable again.
        /// </summary>
        public void ActiveM4Sound()
        {
            Miss4Sounds.sprite = m_SoundSprites[0];
            Miss4SoundsButton.raycastTarget = true;
            Miss4SoundsButton.SetActive(true);
        }

        public void Btn_M4Sound()
        {
            // Disabling raycasts makes the button accept one press until ActiveM4Sound re-arms it.
            // The press is forwarded to the current mission object by message name.
            Miss4SoundsButton.raycastTarget = false;
            Miss4Sounds.sprite = m_SoundSprites[1];
            MissionManager.Instance.m_MissionNow.SendMessage("Btn_CloseSound");
        }

        public void Btn_Home()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            SettingBG.SetActive(false);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).BackToHome();
        }

        public void Btn_Shop()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // The saved setting "BuyAllTips" decides which of the two purchase prompts the
            // confirmation window shows.
            if (!GameDataManager.GetSetttingData("BuyAllTips", false))
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowBuyAllTips();
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowBuyAllTipsSucc();
            }
        }

        public void Btn_Tip()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }

        public void Btn_OpenBtnTip()
        {
            BtnTip.gameObject.SetActive(true);
        }

        public void Btn_CloseBtnTip()
        {
            BtnTip.gameObject.SetActive(false);
        }

        public void BagSettingTrue()
        {
            BtnSetting.SetActive(true);
        }

        public void BagSettingFalse()
        {
            BtnSetting.SetActive(false);
        }

        public void OpenPropInfo(string m_PropName)
        {
            // The scale tween restarts only when the popup is not already open, so repeated calls
            // just swap its text and image.
            if (!m_PropCloseMask.enabled)
            {
                m_PropScaleTweener.Restart(true);
                m_PropCloseMask.enabled = true;
            }
            // The game is paused unless the current mission is World; ClosePropInfo mirrors the
            // same check when resuming.
            if (MissionManager.Instance.m_MissionNow.m_MissionName != MissionName.World)
            {
                GameDataManager.GamePause(0);
            }
            // Text and sprite are both looked up with the item's name as the key.
            m_PropText.text = LanguageManager.Instance.GetText(m_PropName);
            m_PropImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, m_PropName);
        }

        public void ClosePropInfo()
        {
            if (MissionManager.Instance.m_MissionNow.m_MissionName != MissionName.World)
            {
                GameDataManager.GamePause(1);
            }
            // Adds the item held since PopAddItem, with the flying animation, before clearing the
            // stored reference.
            AddProp(PropInfo);
            m_PropCloseMask.enabled = false;
            m_PropScaleTweener.Rewind(true);
            PropInfo = null;
            SoundManager.Instance.PlayEffect(SoundName.common_button);
        }
        public float DragDistance { get; private set; }
        protected Camera m_camera;
        protected Vector2 m_NowPos;
        protected Vector2 m_DownPoint;
        protected Vector2 m_UpPoint;
        RectTransform m_DragTrans;
        RectTransform m_DragParent;
        private ItemInfo PropInfo;

        public void OnPointDown(PointerEventData eventData)
        {
            m_DownPoint = eventData.position;
        }

        public void OnPointUp(PointerEventData eventData)
        {
            m_UpPoint = eventData.position;
            // Straight-line distance in screen pixels between pointer down and up.
            DragDistance = Vector2.Distance(m_DownPoint, m_UpPoint);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Converts the pointer into the parent's local space, then clamps the result. Example:
            // a local point of (400, -800) becomes (320, -711).
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_DragParent, eventData.position, m_camera, out m_NowPos);
            m_NowPos.x = Mathf.Clamp(m_NowPos.x, m_Min.x, m_Max.x);
            m_NowPos.y = Mathf.Clamp(m_NowPos.y, m_Min.y, m_Max.y);
            m_DragTrans.anchoredPosition = m_NowPos;
        }

        public void OnDragEnd(PointerEventData eventData, BagItem Item)
        {
            // Forwards the drop to whatever lies under the pointer, then snaps the proxy back to
            // its home position.
            PassEvent(eventData, ExecuteEvents.endDragHandler);
            DragProp.rectTransform.anchoredPosition = reset;
        }

        public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
            where T : IEventSystemHandler
        {
            List<RaycastResult> results = new List<RaycastResult>();
            // Raycasts all UI under the pointer in hit order. The first enabled Button gets its
            // onClick, or the first enabled OperationItem gets a click, and the loop stops at that
            // first handler.
            EventSystem.current.RaycastAll(data, results);
            for (int i = 0; i < results.Count; i++)
            {
                Button onClickButton = results[i].gameObject.GetComponent<Button>();
                if (onClickButton != null && onClickButton.enabled)
                {
                    onClickButton.onClick.Invoke();
                    break;
                }
                OperationItem operationItem = results[i].gameObject.GetComponent<OperationItem>();
                if (operationItem != null && operationItem.enabled)
                {
                    operationItem.OnPointerClick(data);
                    break;
                }
            }
        }
        public bool secondClick = false;
    }
}
