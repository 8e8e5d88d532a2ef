using System.Collections;
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 从资源包异步加载资源，完成后回调
    /// </summary>
    public class LoadAssetOperation : LoadAssetOperationBase
    {
        private AssetBundleRequest m_Request;
        private LoadFinishCallBack m_CallBack;
        private bool m_IsDone;

        public override bool IsDone
        {
            get { return m_IsDone; }
        }

        public LoadAssetOperation(AssetBundleRequest request, LoadFinishCallBack callBack)
        {
            m_Request = request;
            m_CallBack = callBack;
            CoroutineManager.Instance.StartCoroutine(Load());
        }

        IEnumerator Load()
        {
            while (!m_Request.isDone)
            {
                yield return null;
            }
            m_IsDone = true;
            if (m_CallBack != null)
            {
                m_CallBack(m_Request.asset);
            }
        }
    }
}
