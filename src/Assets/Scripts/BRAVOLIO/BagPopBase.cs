/*
 * A popup opened from a bag item takes the item's name from the first Init argument. When it
 * closes, it first runs the base close, then looks up the bag window and, if it finds one, asks it
 * to release that item by name.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 由背包道具打开的弹窗
    /// </summary>
    public class BagPopBase : PopBase
    {
        /// <summary>
        /// 打开弹窗的背包道具名称
        /// </summary>
        protected string m_BagItemName;

        public override void Init(params string[] itemName)
        {
            if (itemName != null && itemName.Length > 0)
            {
                m_BagItemName = itemName[0];
            }
            base.Init(itemName);
        }

        /// <summary>
        /// 关闭弹窗，并取消选中背包道具
        /// </summary>
        public override void Close()
        {
            base.Close();
            // When Init got no name or an empty one, the bag window is left alone.
            if (!string.IsNullOrEmpty(m_BagItemName))
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                if (bag != null)
                {
                    bag.CloseBagPop(m_BagItemName);
                }
            }
        }
    }
}
