/*
 * Holds the game's persistent data as static state. A settings table and a collection table are
 * each kept as string pairs and saved whole through FileManager on every change; bag item
 * definitions and in-memory operation flags sit alongside them. Init must run after the
 * gcwgamedatas bundle is loaded. It hands the tip config to TipManager, reads the settings and
 * collection data, loads the bag definitions and then seeds a collection counter for every
 * MissionName value. Typed properties such as Gold, Mission and Language wrap the settings table
 * and convert through strings on every read and write.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace BRAVOLIO
{
    public static class GameDataManager
    {
        #region 字段
        /// <summary>
        /// Null until InitSettingData runs, and every settings getter and SaveSetting depend on it.
        /// </summary>
        public static Dictionary<string, string> m_SettingDic { get; private set; }
        public static Dictionary<string, string> m_CollectDic { get; private set; }

        /// <summary>
        /// Flags kept for the session only and never written to disk.
        /// </summary>
        private static Dictionary<string, bool> m_OperationDic = new Dictionary<string, bool>();

        /// <summary>
        /// Selects platform-specific behaviour elsewhere, such as which pages the GameManager
        /// buttons open and when the app pauses on suspend.
        /// </summary>
        public static GamePlatform m_Platform = GamePlatform.Taptap;
        #endregion


        #region 通用方法
        public static void Init()
        {
            TextAsset ta = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gcwgamedatas, "TipConfig");
            TipManager.Instance.Init(ta);
            InitSettingData();
            InitCollectData();
            InitBagItemDic();
            // Runs after InitCollectData because it reads and writes m_CollectDic.
            SetAllCollect();

        }

        /// <summary>
        /// Prefers the saved BagInfos file. If reading or parsing it fails or gives null, it falls
        /// back to the BagInfos text asset in the gcwgamedatas bundle and writes that copy to the
        /// file, so later launches read it from there.
        /// </summary>
        public static void InitBagItemDic()
        {
            BagData bag = null;
            try
            {
                bag = JsonUtility.FromJson<BagData>(FileManager.ReadFile("BagInfos"));
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (bag == null)
            {

                TextAsset ta = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gcwgamedatas, "BagInfos");
                if (ta != null)
                {
                    bag = JsonUtility.FromJson<BagData>(ta.text);
                    if (bag != null)
                    {
                        FileManager.WriteFile("BagInfos", JsonUtility.ToJson(bag));
                    }
                }
            }
            bag.Init();
            bagData = bag;
        }

        [Serializable]
        public class BagData
        {
            public List<BagInfo> bagInfos;

            private Dictionary<string, BagInfo> m_Dic;
            /// <summary>
            /// Builds the ID lookup from the serialized list. Dictionary.Add throws if two entries
            /// share an ID.
            /// </summary>
            public void Init()
            {
                m_Dic = new Dictionary<string, BagInfo>();
                for (int i = 0; i < bagInfos.Count; i++)
                {
                    m_Dic.Add(bagInfos[i].ID, bagInfos[i]);
                }
            }

            /// <summary>
            /// Returns null for an unknown ID and works only after Init has built the lookup.
            /// </summary>
            public BagInfo GetBagInfoByID(string id)
            {
                BagInfo info;
                m_Dic.TryGetValue(id, out info);
                return info;
            }
        }

        public static BagData bagData { get; private set; }

        [Serializable]
        public class BagInfo
        {
            public string ID;
            public string Sprite;
            /// <summary>
            /// Cast to ItemType in GetItemInfo.
            /// </summary>
            public int Type;
            /// <summary>
            /// An empty value means the item has no large sprite.
            /// </summary>
            public string SpriteBig;
        }

        /// <summary>
        /// 获得工具信息
        /// </summary>
        /// <param name="ItemName"></param>
        /// <returns></returns>
        public static ItemInfo GetItemInfo(string ItemName)
        {
            // Unknown names log an error and return null. For known names the int Type is cast to
            // ItemType, and both sprites come from the gcwtextures bundle, the large one only when
            // its name is non-empty.
            if (bagData.GetBagInfoByID(ItemName) != null)
            {
                ItemInfo item = new ItemInfo(bagData.GetBagInfoByID(ItemName).ID, (ItemType)bagData.GetBagInfoByID(ItemName).Type);
                item.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, bagData.GetBagInfoByID(ItemName).Sprite);
                if (!string.IsNullOrEmpty(bagData.GetBagInfoByID(ItemName).SpriteBig))
                {
                    item.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, bagData.GetBagInfoByID(ItemName).SpriteBig);
                }

                return item;
            }
            Debug.LogError("没有道具:" + ItemName + "的信息");
            return null;
        }

        /// <summary>
        /// 游戏暂停
        /// </summary>
        /// <param name="timeScale"></param>
        public static void GamePause(int timeScale)
        {
            // With a single int argument, C# picks this overload over the one with an optional
            // parameter, so GamePause(0) leaves the sound setting untouched.
            Time.timeScale = timeScale;
        }

        public static void GamePause(int timeScale, bool isSound = true)
        {
            Time.timeScale = timeScale;
            // Also persists the sound flag through the IsOpenSound setter, so each call rewrites
            // the settings file.
            IsOpenSound = isSound;
        }

        #endregion

        #region 逻辑属性

        public static bool IsWhiteBag = false;

        /// <summary>
        /// 是否为游戏流程中
        /// </summary>
        public static bool IsInGame = false;

        /// <summary>
        /// 刷新金币
        /// </summary>
        public static void RefreshGold()
        {

        }
        #endregion

        #region 操作记录

        /// <summary>
        /// Keys that were never set read as false.
        /// </summary>
        public static bool GetOperation(string key)
        {
            bool isSet = false;
            m_OperationDic.TryGetValue(key, out isSet);
            return isSet;
        }

        public static void SetOperation(string key)
        {
            m_OperationDic[key] = true;
        }

        public static void ClearOperation()
        {
            m_OperationDic.Clear();
        }


        #endregion

        #region 设置存取信息
        /// <summary>
        /// When reading or parsing the Setting file throws, an error is logged and shown as
        /// floating text. Whenever no data results, the table starts empty.
        /// </summary>
        public static void InitSettingData()
        {
            Serialization<string, string> e = null;
            try
            {
                e = JsonUtility.FromJson<Serialization<string, string>>(FileManager.ReadFile("Setting"));
            }
            catch (System.Exception ex)
            {
                Debug.LogError("设置存档损坏！" + ex);
                UIRoot.Instance.ShowFloatingText("设置存档损坏！");
            }
            if (e == null)
            {
                m_SettingDic = new Dictionary<string, string>();
            }
            else
            {
                m_SettingDic = e.ToDictionary();
            }

        }

        //字符串
        public static string GetSetttingData(string Key, string defaultValue = "")
        {
            string str;
            if (m_SettingDic.TryGetValue(Key, out str))
            {
                return str;
            }
            return defaultValue;
        }

        //bool值
        public static bool GetSetttingData(string Key, bool defaultValue = false)
        {
            // Any non-empty stored value counts as true, including "0", so presence rather than
            // content decides. The default applies only when the key is absent.
            string boo;
            if (m_SettingDic.TryGetValue(Key, out boo))
            {
                return string.IsNullOrEmpty(boo) ? false : true;
            }
            return defaultValue;
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public static void SaveSetting(string Key, string Value)
        {
            // Each save rewrites the whole table to the Setting file.
            if (m_SettingDic.ContainsKey(Key))
            {
                m_SettingDic[Key] = Value;
            }
            else
            {
                m_SettingDic.Add(Key, Value);
            }
            string b = JsonUtility.ToJson(new Serialization<string, string>(m_SettingDic));
            FileManager.WriteFile("Setting", b);
        }

        /// <summary>
        /// 当没有道具信息时设置
        /// </summary>
        /// <param name="Key"></param>
        public static void IsSaveSetting(string Key)
        {
            // Because "0" reads as true in the bool overload, this writes only when the key is
            // absent or stored empty. For example, a first call stores "0" and later calls do
            // nothing.
            if (!GetSetttingData(Key, false))
            {
                SaveSetting(Key, "0");
            }
        }
        #endregion

        #region 储存相关

        /// <summary>
        /// Uses the same scheme as InitSettingData, but reads the Collect file into m_CollectDic.
        /// </summary>
        public static void InitCollectData()
        {
            Serialization<string, string> saved = null;
            try
            {
                saved = JsonUtility.FromJson<Serialization<string, string>>(FileManager.ReadFile("Collect"));
            }
            catch (System.Exception ex)
            {
                Debug.LogError("设置存档损坏！" + ex);
                UIRoot.Instance.ShowFloatingText("设置存档损坏！");
            }
            if (saved == null)
            {
                m_CollectDic = new Dictionary<string, string>();
                Debug.Log("null");
            }
            else
            {
                m_CollectDic = saved.ToDictionary();
            }
        }

        /// <summary>
        /// Seeds one counter per MissionName value, with keys CollectM0 to CollectM(n-1). With 3
        /// values the keys are CollectM0, CollectM1 and CollectM2, each set to "0" only if not
        /// already present.
        /// </summary>
        public static void SetAllCollect()
        {
            for (int i = 0; i < System.Enum.GetValues(typeof(MissionName)).Length; i++)
            {
                IsSaveCollect("CollectM" + i);
            }
        }

        public static string GetCollectData(string Key, string defaultValue = "")
        {
            string str;
            if (m_CollectDic.TryGetValue(Key, out str))
            {
                return str;
            }
            return defaultValue;
        }

        //bool值
        public static bool GetCollectData(string Key, bool defaultValue = false)
        {
            string value;
            if (m_CollectDic.TryGetValue(Key, out value))
            {
                // Follows the same presence rule as the settings bool overload: any non-empty
                // value means true.
                return !string.IsNullOrEmpty(value);
            }
            return defaultValue;
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public static void SaveCollect(string Key, string Value)
        {
            if (m_CollectDic.ContainsKey(Key))
            {
                m_CollectDic[Key] = Value;
            }
            else
            {
                m_CollectDic.Add(Key, Value);
            }
            FileManager.WriteFile("Collect", JsonUtility.ToJson(new Serialization<string, string>(m_CollectDic)));
        }

        /// <summary>
        /// 当没有道具信息时设置
        /// </summary>
        /// <param name="Key"></param>
        public static void IsSaveCollect(string Key)
        {
            if (!GetCollectData(Key, false))
            {
                SaveCollect(Key, "0");
            }
        }

        /// <summary>
        /// Marks a collectible once. The first time, it stores "1" and bumps the mission counter,
        /// whose key uses MissionIndex - 1, so MissionIndex 1 updates CollectM0. Repeat calls
        /// change nothing.
        /// </summary>
        public static void AddCollect(string CollectName, int MissionIndex)
        {
            if (!GetCollectData(CollectName, false))
            {
                SaveCollect(CollectName, "1");
                IsAddCollect("CollectM" + (MissionIndex - 1));
            }
        }

        //根据任务增加收藏数量
        public static void IsAddCollect(string Key)
        {
            // A missing key starts from "1" and so becomes 2, while a seeded "0" becomes 1.
            // int.Parse throws if the stored text is not a number.
            int count = int.Parse(GetCollectData(Key, "1"));
            count++;
            SaveCollect(Key, count.ToString());
        }
        #endregion



        #region 设置相关

        /// <summary>
        /// 是否已购买去广告
        /// </summary>
        public static bool IsBuyAd
        {
            get
            {
                // bool.ToString gives "True" or "False", which is why these getters compare
                // against those exact strings.
                return GetSetttingData("BuyAd", "False") == "True" ? true : false;
            }
            set
            {
                SaveSetting("BuyAd", value.ToString());
            }
        }

        /// <summary>
        /// 是否已经Appraise
        /// </summary>
        public static bool IsAppraise
        {
            get
            {
                return GetSetttingData("IsAppraise", "False") == "True";
            }
            set
            {
                SaveSetting("IsAppraise", value.ToString());
            }
        }

        /// <summary>
        /// 设置是否打开声音
        /// </summary>
        public static bool IsOpenSound
        {
            get
            {
                // Defaults to on when the key has never been saved.
                return GetSetttingData("OpenSound", "True") == "True";
            }
            set
            {
                SaveSetting("OpenSound", value.ToString());
            }
        }

        /// <summary>
        /// 设置语言
        /// </summary>
        public static int Language
        {
            get
            {
                // -1 means no language has been chosen yet; LanguageManager.Init replaces it with
                // the system language.
                return int.Parse(GetSetttingData("Language", "-1"));
            }
            set
            {
                SaveSetting("Language", value.ToString());
            }
        }

        /// <summary>
        /// 设置关卡
        /// </summary>
        public static int Mission
        {
            get
            {
                // Parses the decimal text written by the setter, defaulting to 0.
                return int.Parse(GetSetttingData("Mission", "0"));
            }
            set
            {
                SaveSetting("Mission", value.ToString());
            }
        }


        #endregion


        /// <summary>
        /// 金币数量
        /// </summary>
        public static int Gold
        {
            get
            {
                // Parses the decimal text written by the setter, defaulting to 0.
                return int.Parse(GetSetttingData("Gold", "0"));
            }
            set
            {
                SaveSetting("Gold", value.ToString());
            }
        }


        /// <summary>
        /// 屏幕比例
        /// </summary>
        public static float ScreenAspect
        {
            get
            {
                // Height over width. For example, a 1080 by 1920 portrait screen gives about 1.78,
                // and the same screen in landscape gives 0.5625.
                return (float)Screen.height / (float)Screen.width;
            }
        }

    }
}
