using System.Collections;

namespace BRAVOLIO
{
    /// <summary>
    /// 异步加载的操作（场景或资源），可在协程中yield等待完成
    /// </summary>
    public abstract class LoadOperationBase : IEnumerator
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
