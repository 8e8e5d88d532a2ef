/*
 * Creates the logo from its prefab under the UI root. It fades the logo in over 0.5 s and starts
 * fading it out at 1.5 s. At 2 s it opens the start window if asked, then destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// 启动时的Logo，淡入淡出后结束
    /// </summary>
    public class LogoTransition : MonoBehaviour
    {
        public Image m_Logo;

        /// <summary>
        /// 结束后打开开始界面
        /// </summary>
        public bool IsGoStartWindow;

        public static LogoTransition OpenLogoTransition()
        {
            // IsGoStartWindow is read only when the sequence completes, so callers can set it
            // after this returns.
            GameObject go = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.gcwprefabs, "LogoTransition"), UIRoot.Instance.transform);
            go.name = "LogoTransition";
            return go.GetComponent<LogoTransition>();
        }

        private void Start()
        {
            // Alpha starts at 0 so the logo is hidden before the fade-in.
            m_Logo.color = new Color(1, 1, 1, 0);
            DOTween.Sequence().Append(m_Logo.DOFade(1, 0.5f)).Insert(1.5f, m_Logo.DOFade(0, 0.5f)).OnComplete(() =>
            {
                if (IsGoStartWindow)
                {
                    WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
                }
                Destroy(gameObject);
            });
        }
    }
}
