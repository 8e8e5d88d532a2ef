namespace BRAVOLIO
{
    /// <summary>
    /// 多语言文字ID（数值即LanguageText表的ID，用于Text.SetText）
    /// </summary>
    public enum TextID
    {
        /// <summary>
        /// 是
        /// </summary>
        Yes = 91,
        /// <summary>
        /// 取消
        /// </summary>
        Cancel = 93,
        /// <summary>
        /// 商店标题
        /// </summary>
        Store = 110,
        /// <summary>
        /// 恢复购买成功
        /// </summary>
        RestoreSuccess = 111,
        /// <summary>
        /// 恢复购买失败
        /// </summary>
        RestoreFailed = 112,
        /// <summary>
        /// 网络连接失败
        /// </summary>
        ConnectionFailed = 113,
        /// <summary>
        /// 金币不足
        /// </summary>
        GoldNotEnough = 114,
        /// <summary>
        /// 视频还没准备好
        /// </summary>
        VideoNotReady = 115,
        /// <summary>
        /// 是否返回主页
        /// </summary>
        Homepage = 116
    }
}
