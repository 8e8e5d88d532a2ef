namespace BRAVOLIO
{
    /// <summary>
    /// 完成时的回调
    /// </summary>
    public delegate void EventTrigger();
}
