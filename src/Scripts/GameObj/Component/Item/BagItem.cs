/*
 * One bag slot that shows an item's sprite and marks selection with an outline and a 1.25x icon
 * scale. On click it hands itself to the owning Window_Bag, which decides the selection. Init must
 * run first because it caches the icon transform and outline that the other methods use.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class BagItem : MonoBehaviour
    {
        public UnityEngine.UI.Image m_Trigger;
        public UnityEngine.UI.Image m_Icon;
        public RectTransform m_IconTrans { get; private set; }
        private UnityEngine.UI.Outline m_OutLine;
        public ItemInfo m_Info { get; private set; }
        public Window_Bag m_Bag { get; private set; }

        public void Init(Window_Bag bag)
        {
            m_Bag = bag;
            m_IconTrans = m_Icon.rectTransform;
            m_OutLine = m_Icon.GetComponent<Outline>();
        }

        public void Refresh(ItemInfo info)
        {
            m_Info = info;
            m_Icon.sprite = info.m_Sprite; 
            // Only the outline is reset here; the icon scale is reset by Clear and UnSelect.
            m_OutLine.enabled = false;
            gameObject.SetActive(true);
        }

        public void Clear()
        {
            m_Info = null;
            m_Icon.sprite = null;
            m_IconTrans.localScale = new Vector3(1, 1, 1);
            gameObject.SetActive(false);
        }

        public void UnSelect()
        {
            m_OutLine.enabled = false;
            m_IconTrans.localScale = new Vector3(1, 1, 1);
        }

        public void Select()
        {
            m_OutLine.enabled = true;
            m_IconTrans.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        }

        public void Btn_ItemClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // The slot does not change its own look here; Select and UnSelect do that.
            m_Bag.SelectItem(this);
        }
    }
}
