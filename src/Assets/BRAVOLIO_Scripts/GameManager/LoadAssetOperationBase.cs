using System.Collections;

namespace BRAVOLIO
{
    /// <summary>
    /// 异步加载资源的操作，可在协程中yield等待完成
    /// </summary>
    public abstract class LoadAssetOperationBase : IEnumerator
    {
        /// <summary>
        /// 是否加载完成
        /// </summary>
        public abstract bool IsDone { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone;
        }

        public void Reset()
        {
        }
    }
}
