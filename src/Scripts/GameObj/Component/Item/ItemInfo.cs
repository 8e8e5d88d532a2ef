/*
 * Plain data for one item: a name, a type defaulting to Normal, and a small sprite. Neither
 * constructor sets m_BigSprite, so it stays null unless assigned afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class ItemInfo
    {
        public string m_ItemName;
        public ItemType m_ItemType;
        public Sprite m_Sprite;
        public Sprite m_BigSprite;
        public ItemInfo(string Name, ItemType ItemType = ItemType.Normal)
        {
            m_ItemName = Name;
            m_ItemType = ItemType;
        }
        public ItemInfo(string Name, Sprite Sprite, ItemType ItemType = ItemType.Normal)
        {
            m_ItemName = Name;
            m_Sprite = Sprite;
            m_ItemType = ItemType;
        }
    }
}
