/*
 * Lets JsonUtility store a Dictionary. Before serialising, the dictionary is flattened into
 * parallel key and value lists. After deserialising, a new dictionary is rebuilt from those lists,
 * and ToDictionary returns whichever dictionary is held.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// Dictionary的序列化包装（JsonUtility不能序列化Dictionary，存为键、值两个List）
    /// </summary>
    [System.Serializable]
    public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TKey> m_Keys;
        [SerializeField]
        private List<TValue> m_Values;

        private Dictionary<TKey, TValue> m_Target;

        public Serialization(Dictionary<TKey, TValue> target)
        {
            m_Target = target;
        }

        public Dictionary<TKey, TValue> ToDictionary()
        {
            return m_Target;
        }

        public void OnBeforeSerialize()
        {
            // New lists each time, so entries from an earlier serialisation don't linger; a null
            // target stores two empty lists.
            m_Keys = new List<TKey>();
            m_Values = new List<TValue>();
            if (m_Target == null)
            {
                return;
            }
            foreach (KeyValuePair<TKey, TValue> pair in m_Target)
            {
                m_Keys.Add(pair.Key);
                m_Values.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            // A fresh dictionary replaces the target, so missing lists give an empty dictionary
            // rather than null.
            m_Target = new Dictionary<TKey, TValue>();
            if (m_Keys == null || m_Values == null)
            {
                return;
            }
            // Unequal lists pair up to the shorter; e.g. 3 keys and 2 values give 2 entries.
            int count = System.Math.Min(m_Keys.Count, m_Values.Count);
            for (int i = 0; i < count; i++)
            {
                // Indexer assignment makes a repeated key keep its last value instead of throwing.
                m_Target[m_Keys[i]] = m_Values[i];
            }
        }
    }
}
