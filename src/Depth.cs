namespace BRAVOLIO
{
    /// <summary>
    /// 窗口层级
    /// </summary>
    public enum Depth
    {
    }
}
