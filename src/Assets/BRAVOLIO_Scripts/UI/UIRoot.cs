/*
 * Sets up the UI root. Init records the instance, hides the loading, tip and guide overlays, and
 * lets clicks pass the full-screen blockers. It then creates the window, level and sound managers
 * on this object and initialises data, language and the remaining services. Top tips and floating
 * text show for two seconds, then a coroutine hides them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// UI根节点：窗口和关卡都放在它下面，另有遮挡、顶部提示、飘字、加载和引导
    /// </summary>
    public class UIRoot : MonoBehaviour
    {
        public static UIRoot Instance { get; private set; }

        /// <summary>
        /// 全屏遮挡，打开时屏蔽点击
        /// </summary>
        public Image m_LoadingBg;
        /// <summary>
        /// 场景左右移动时的全屏遮挡
        /// </summary>
        public Image m_FloatingBg;
        /// <summary>
        /// 加载中
        /// </summary>
        public Image m_Loading;
        /// <summary>
        /// 顶部提示条
        /// </summary>
        public Text m_TopText;
        /// <summary>
        /// 飘字
        /// </summary>
        public Text m_FloatingText;
        /// <summary>
        /// 新手引导
        /// </summary>
        public Guide m_Guide;

        /// <summary>
        /// 提示显示的时间
        /// </summary>
        private const float ShowTime = 2;

        public void Init()
        {
            Instance = this;
            // The fixed name lets the object be found by name.
            name = "UIRoot";
            // Blockers start off letting clicks through; CloseLoading can turn the full-screen one
            // back on.
            m_LoadingBg.raycastTarget = false;
            m_FloatingBg.raycastTarget = false;
            m_Loading.SetActive(false);
            m_TopText.gameObject.SetActive(false);
            m_FloatingText.gameObject.SetActive(false);
            m_Guide.gameObject.SetActive(false);

            // Windows and levels get this transform as their parent, so both are children of
            // UIRoot.
            WindowManager.Init(transform);
            MissionManager.Init(transform);
            // The sound manager's AudioSources are added to this same object.
            SoundManager.Init(gameObject);

            GameDataManager.Init();
            LanguageManager.Instance.Init();
            StartTalkingData.Instance.Init();
        }

        /// <summary>
        /// 顶部提示，textId为多语言ID
        /// </summary>
        public void ShowTop(string textId)
        {
            // textId is a language ID looked up through the language manager, not text shown as
            // given.
            m_TopText.text = LanguageManager.Instance.GetText(textId);
            ShowForAWhile(m_TopText.gameObject);
        }

        /// <summary>
        /// 飘字
        /// </summary>
        public void ShowFloatingText(string text)
        {
            m_FloatingText.text = text;
            ShowForAWhile(m_FloatingText.gameObject);
        }

        public void CloseLoading(bool isBlock)
        {
            m_Loading.SetActive(false);
            // With isBlock true the full-screen background keeps catching clicks after loading
            // ends; with false they pass through.
            m_LoadingBg.raycastTarget = isBlock;
        }

        private void ShowForAWhile(GameObject go)
        {
            go.SetActive(true);
            // The coroutine is registered under the object's name.
            CoroutineManager.Instance.AddCoroutine(go.name, HideLater(go));
        }

        /// <summary>
        /// WaitForSeconds counts scaled time, so a time scale of 0 holds the tip on screen.
        /// </summary>
        private System.Collections.IEnumerator HideLater(GameObject go)
        {
            yield return new WaitForSeconds(ShowTime);
            go.SetActive(false);
        }
    }
}
