/*
 * Lets a load be yielded in a coroutine: MoveNext keeps returning true, with a null Current, until
 * a subclass sets IsDone.
 */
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
        public bool IsDone { get; protected set; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone;
        }

        /// <summary>
        /// Leaves IsDone untouched, so a finished operation stays finished.
        /// </summary>
        public void Reset()
        {
        }
    }
}
