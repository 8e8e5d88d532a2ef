/*
 * Adds SetActive to any component, acting on the GameObject it sits on, so callers need not write
 * .gameObject.
 */
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 组件的扩展方法
    /// </summary>
    public static class ExtendClass
    {
        /// <summary>
        /// 显示或隐藏组件所在的物体
        /// </summary>
        public static void SetActive(this Component c, bool active)
        {
            c.gameObject.SetActive(active);
        }
    }
}
