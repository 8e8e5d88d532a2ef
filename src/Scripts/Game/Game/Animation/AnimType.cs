/*
 * Animation kinds, numbered 0 to 4 in declared order.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 动画类型
    /// </summary>
    public enum AnimType
    {
        Move,
        PunchRotate,
        Rotate,
        Jump,
        Fade
    }
}
