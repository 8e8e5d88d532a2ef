/*
 * Creates each window from the prefab of the same name, under the UI root, the first time it is
 * opened. It keeps the window by name so later opens reuse it. Init must run before Instance is
 * used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 窗口管理：第一次打开时从同名预制体创建
    /// </summary>
    public class WindowManager
    {
        public static WindowManager Instance { get; private set; }

        private Transform m_Root;
        private Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();

        public static void Init(Transform root)
        {
            Instance = new WindowManager();
            Instance.m_Root = root;
        }

        public T OpenWindow<T>(WindowName name) where T : WindowBase
        {
            WindowBase window = GetWindow<T>(name);
            if (window == null)
            {
                GameObject go = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.gcwprefabs, name.ToString()), m_Root);
                go.name = name.ToString();
                // The prefab root must carry a T; Init runs only on creation, Open on every call.
                window = go.GetComponent<T>();
                m_Windows[name] = window;
                window.Init(name);
            }
            window.Open();
            return (T)window;
        }

        public T GetWindow<T>(WindowName name) where T : WindowBase
        {
            WindowBase window;
            // A stored window that Unity has destroyed compares equal to null, so it counts as
            // absent and OpenWindow creates it again.
            if (m_Windows.TryGetValue(name, out window) && window != null)
            {
                // Returns null, without throwing, when the stored window is not a T.
                return window as T;
            }
            return null;
        }

        public void CloseWindow(WindowName name)
        {
            WindowBase window = GetWindow<WindowBase>(name);
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
