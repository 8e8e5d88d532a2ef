/*
 * Explicit values keep each kind's number fixed even if members are reordered.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 道具类型（数值与道具配置表的Type相同）
    /// </summary>
    public enum ItemType
    {
        Normal = 0,
        BagPop = 1,
        Combi = 2,
        Split = 3,
        Tip = 4
    }
}
