/*
 * Holds the tip configuration loaded from JSON, and the player's unlocked tip IDs, which are
 * persisted in the "GameTips" file through FileManager. A tip ID begins with a mission number
 * before an underscore, such as "3_1", and both lists are grouped by mission through that prefix.
 * The static constructor creates a GameObject that survives scene loads. Init must run before the
 * lookups, because it fills m_TipData and m_GameTips. Unlocking an ID appends it and rewrites the
 * whole file.
 */
using System.Collections.Generic;
using UnityEngine;
namespace BRAVOLIO
{
    [System.Serializable]
    public class TipData
    {
        public List<TipsInfo> TipConfig;

        /// <summary>
        /// Returns the first entry whose ID matches, or null if no entry does.
        /// </summary>
        public TipsInfo GetTipInfoByID(string id)
        {
            for (int i = 0; i < TipConfig.Count; i++)
            {
                if (TipConfig[i].ID == id)
                {
                    return TipConfig[i];
                }
            }

            return null;
        }

        public void RemoveTipInfoByID(string id)
        {
            for (int i = 0; i < TipConfig.Count; i++)
            {
                // Only the first match is removed, and the break also stops the loop from skipping
                // the element that shifts into index i.
                if (TipConfig[i].ID == id)
                {
                    TipConfig.RemoveAt(i);
                    break;
                }
            }
        }
    }

    [System.Serializable]
    public class TipsInfo
    {
        public string ID; // 帮助ID
        public string PicName;  // 图片名称
        public int UseGold;// 使用金币
        public string Condition;//对应的条件
        public string InScene;// 在此场景生效
        public string TipLanguage;

        public int GetMissionId()
        {
            // Parses the text before the first underscore, and a non-numeric prefix gives 0
            // because TryParse leaves 0 on failure. For example, "12_3" gives 12 and "A_1" gives
            // 0.
            string[] _ids = this.ID.Split('_');
            string _missionId = _ids[0];
            int missionId = 0;
            int.TryParse(_missionId, out missionId);
            return missionId;
        }
    }


    public class TipManager : MonoBehaviour
    {
        private static TipManager m_Instance;
        static TipManager()
        {
            // The GameObject is created when the type is first used. A UnityException during
            // creation is only logged and leaves m_Instance null.
            try
            {
                GameObject go = new GameObject("TipManager");
                m_Instance = go.AddComponent<TipManager>();
                DontDestroyOnLoad(go);
            }
            catch (UnityException)
            {
                Debug.LogWarning("It looks like you have the TipManager on a GameObject in your scene. Please remove the script from your scene.");
            }
        }

        public static TipManager Instance
        {
            get
            {
                // The getter only warns, so callers receive null in that case.
                if (m_Instance == null)
                {
                    Debug.LogWarning(" TipManager is NUll");
                }
                return m_Instance;
            }
        }

        public TipData m_TipData;
        private List<string> m_GameTips;
        public void Init(TextAsset textAsset)
        {
            TipData _tipsConfig = null;
            if (textAsset != null)
            {
                // A parse error returns before anything is assigned, so any earlier config and
                // unlock data stay as they were. A null textAsset, by contrast, sets m_TipData to
                // null.
                try
                {
                    _tipsConfig = JsonUtility.FromJson<TipData>(textAsset.text);
                }
                catch (System.Exception)
                {
                    Debug.LogError("提示配置文件错误!");
                    return;
                }

            }

            m_TipData = _tipsConfig;

            string gameTips = FileManager.ReadFile("GameTips");
            try
            {
                // A missing file arrives as an empty string. Any failure to deserialize the data
                // is logged as a warning, and the list then falls back to empty below.
                m_GameTips = JsonUtility.FromJson<Serialization<string>>(gameTips).ToList();
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(e);
            }

            if (m_GameTips == null)
            {
                m_GameTips = new List<string>();
            }
        }

        public List<TipsInfo> GetAllTipsInfo()
        {
            return m_TipData.TipConfig;
        }

        public List<TipsInfo> GetNowMissionAllTipsInfo(int mission)
        {
            List<TipsInfo> _tipsInfos = new List<TipsInfo>();
            for (int i = 0; i < m_TipData.TipConfig.Count; i++)
            {
                if (m_TipData.TipConfig[i].GetMissionId() == mission)
                {
                    _tipsInfos.Add(m_TipData.TipConfig[i]);
                }
            }
            // Returns null rather than an empty list when the mission has no configured tips, so
            // callers must check for null.
            if (_tipsInfos.Count > 0)
                return _tipsInfos;
            return null;
        }

        public List<string> GetMissionAreadyBuyTips(int mission)
        {
            // Filters the unlocked IDs with the same prefix parsing as TipsInfo.GetMissionId. It
            // returns a new list, so callers can reorder it without changing the saved list.
            List<string> tipsInfos = new List<string>();
            for (int i = 0; i < m_GameTips.Count; i++)
            {
                string str = m_GameTips[i];
                string[] _ids = str.Split('_');
                string _missionId = _ids[0];
                int missionId = 0;
                int.TryParse(_missionId, out missionId);
                if (missionId == mission)
                {
                    tipsInfos.Add(str);
                }
            }
            return tipsInfos;
        }
        public bool IsUnLock(string ID)
        {
            for (int i = 0; i < m_GameTips.Count; i++)
            {
                if (m_GameTips[i] == ID)
                {
                    return true;
                }
            }
            return false;
        }
        private bool AddUnLock(string ID)
        {
            bool _isHad = false;
            for (int i = 0; i < m_GameTips.Count; i++)
            {
                if (m_GameTips[i] == ID)
                {
                    _isHad = true;
                    break;
                }
            }
            // A duplicate is ignored and causes no write. A new ID rewrites the whole list to
            // disk. The method returns true in both cases.
            if (!_isHad)
            {
                m_GameTips.Add(ID);
                string _data = JsonUtility.ToJson(new Serialization<string>(m_GameTips));
                BRAVOLIO.FileManager.WriteFile("GameTips", _data);
            }
            return true;
        }

        public static void AddUnLockTip(string ID)
        {
            Instance.AddUnLock(ID);
        }

        public TipsInfo GetTipInfoByID(string id)
        {
            return m_TipData.GetTipInfoByID(id);
        }
    }
}
