/*
 * Directions for the guide cursor, numbered 0 to 3 in declared order.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 指引光标的移动方向
    /// </summary>
    public enum CursorDirection
    {
        Down,
        Up,
        Left,
        Right
    }
}
