/*
 * Starts a scene load and, when the engine reports it complete, marks the operation done and runs
 * the callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BRAVOLIO
{
    /// <summary>
    /// 异步加载场景，完成后回调
    /// </summary>
    public class LoadLevelOperation : LoadOperationBase
    {
        private System.Action m_CallBack;

        public LoadLevelOperation(string levelName, LoadSceneMode mode, System.Action callBack)
        {
            m_CallBack = callBack;
            // Loading begins in the constructor, so creating the object is enough to start it; the
            // callback runs from the completed event, not from a coroutine.
            SceneManager.LoadSceneAsync(levelName, mode).completed += Loaded;
        }

        /// <summary>
        /// 场景加载完成（单场景加载会销毁挂着CoroutineManager的GameManager，故不用协程等待）
        /// </summary>
        private void Loaded(AsyncOperation request)
        {
            IsDone = true;
            if (m_CallBack != null)
            {
                m_CallBack();
            }
        }
    }
}
