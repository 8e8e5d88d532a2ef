/*
 * Keeps the text table for the current language, built from the LanguageText JSON in the
 * gcwgamedatas bundle. Init picks the system language when none is saved and then builds the
 * table, and GetText looks ids up in it. The serializable classes below describe that JSON and
 * related text data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// A plain class rather than a component; its singleton is created on first access.
    /// </summary>
    public class LanguageManager
    {
        #region Instance

        private static LanguageManager m_Instance;

        public static LanguageManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new LanguageManager();
                }
                return m_Instance;
            }
        }

        #endregion

        private Dictionary<string, TextsData> m_TextDic = new Dictionary<string, TextsData>();

        /// <summary>
        /// Must run after GameDataManager's settings are loaded, because reading and saving
        /// Language go through the settings table. The first run stores the detected language so
        /// later launches keep it.
        /// </summary>
        public void Init()
        {

            if (GameDataManager.Language == -1)
            {
                GameDataManager.Language = GetNowLanguage();
            }
            GetLanguageInfo();
        }

        /// <summary>
        /// Clears and rebuilds the table, so calling it again after Language changes switches every
        /// text. Ids repeated in the JSON keep their last entry.
        /// </summary>
        public void GetLanguageInfo()
        {
            m_TextDic.Clear();
            TextAsset ta = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gcwgamedatas, "LanguageText");
            LanguageData languageData = JsonUtility.FromJson<LanguageData>(ta.text);
            for (int i = 0; i < languageData.languageText.Length; i++)
            {
                string str = string.Empty;
                // Only the Ch, En and Ja columns are read here; any other language value falls
                // back to English.
                switch (GameDataManager.Language)
                {
                    case (int)Languages.Simple:
                        {
                            str = languageData.languageText[i].Ch;
                        }
                        break;
                    case (int)Languages.English:
                        {
                            str = languageData.languageText[i].En;
                        }
                        break;
                    case (int)Languages.Japenese:
                        {
                            str = languageData.languageText[i].Ja;
                        }
                        break;
                    default:
                        {
                            str = languageData.languageText[i].En;
                        }
                        break;
                }
                TextsData data = new TextsData();
                data.text = str;
                m_TextDic[languageData.languageText[i].ID] = data;
            }
        }

        /// <summary>
        /// Unknown ids log an error and return an empty string rather than throwing.
        /// </summary>
        public string GetText(string id)
        {
            TextsData data;
            if (!m_TextDic.TryGetValue(id, out data))
            {
                Debug.LogError(string.Format("ID = {0} Language Not Found", id));
                return string.Empty;
            }
            return data.text;
        }

        public int GetNowLanguage()
        {
            // All Chinese variants map to Simple, and every unlisted system language maps to
            // English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese: return (int)Languages.Simple;
                case SystemLanguage.English: return (int)Languages.English;
                case SystemLanguage.Japanese: return (int)Languages.Japenese;
                default: return (int)Languages.English;
            }
        }
    }

    #region 多语言数据结构

    [System.Serializable]
    public class GameDatas
    {
        public GameData[] Infos;
    }

    [System.Serializable]
    public class GameData
    {
        public string[] Texts;
    }

    [System.Serializable]
    public class LanguageData
    {
        public LanguageModel[] languageText;
    }

    [System.Serializable]
    public class LanguageModel
    {
        /// <summary>
        /// Key under which GetText finds this entry.
        /// </summary>
        public string ID;
        public string Ch;
        public string En;
        public string Ge;
        public string Ru;
        public string Fr;
        public string Ja;
        public string Rok;
    }

    [System.Serializable]
    public class TextsData
    {
        public string text = string.Empty;
        public string faceType = "1";

        public string Shake = string.Empty;
    }

    [System.Serializable]
    public class ChatsData
    {
        public ChatText[] chatsText;
    }

    [System.Serializable]
    public class ChatText
    {
        public string ID;
        public string Ch;
        public string En;
        public string Ge;
        public string Ru;
        public string Fr;
        public string Ja;
        public string Rok;

        public string RoleID;
        public string Des;
        public string FaceType;

        public string Shake = string.Empty;
    }
    #endregion
}
