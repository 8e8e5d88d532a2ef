/*
 * Window names; ToString gives the prefab and object name WindowManager uses, so each member must
 * match its prefab.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 窗口名称（与窗口类名、预制体名相同）
    /// </summary>
    public enum WindowName
    {
        Window_Start,
        Window_Bag,
        Window_Result,
        Window_Pause,
        Window_Store,
        Window_CW,
        Window_Collect,
        Window_AlreadyBuyTip,
        Window_Appraise,
        Window_MoreGame
    }
}
