namespace BRAVOLIO
{
    /// <summary>
    /// 异步加载资源的操作，可在协程中yield等待完成
    /// </summary>
    public abstract class LoadAssetOperationBase : LoadOperationBase
    {
    }
}
