namespace BRAVOLIO
{
    /// <summary>
    /// 资源加载完成的回调
    /// </summary>
    public delegate void LoadFinishCallBack(UnityEngine.Object asset);
}
