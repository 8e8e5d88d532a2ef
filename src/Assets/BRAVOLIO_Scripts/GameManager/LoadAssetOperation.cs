/*
 * Lets a coroutine wait on an asset bundle request. The request's completed event marks the
 * operation done and then hands the loaded asset to the callback.
 */
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 从资源包异步加载资源，完成后回调
    /// </summary>
    public class LoadAssetOperation : LoadAssetOperationBase
    {
        private LoadFinishCallBack m_CallBack;

        public LoadAssetOperation(AssetBundleRequest request, LoadFinishCallBack callBack)
        {
            m_CallBack = callBack;
            request.completed += Loaded;
        }

        private void Loaded(AsyncOperation request)
        {
            IsDone = true;
            if (m_CallBack != null)
            {
                // With a null callback the load is only marked done.
                m_CallBack(((AssetBundleRequest)request).asset);
            }
        }
    }
}
