/*
 * Puts a List in one serialized field so it can be stored as an object. ToList returns that field,
 * the list given or the one deserialised.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// List的序列化包装（JsonUtility不能直接序列化List）
    /// </summary>
    [System.Serializable]
    public class Serialization<T>
    {
        [SerializeField]
        private List<T> m_Target;

        public Serialization(List<T> target)
        {
            m_Target = target;
        }

        public List<T> ToList()
        {
            return m_Target;
        }
    }
}
