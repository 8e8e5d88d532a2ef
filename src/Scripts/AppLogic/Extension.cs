/*
 * Static helpers for UI images and texts: instant or faded show and hide, language-table text and
 * a typewriter effect. Each image helper first kills that image's tweens, so a newer call
 * overrides an unfinished fade. SetChatText keeps one coroutine per Text in a static map, runs
 * them on CoroutineManager.Instance, and stops the previous one before starting the next.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// 图片、文字的扩展方法（图片的显示隐藏会先停止该图片正在进行的淡入淡出）
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// 淡入淡出的时间
        /// </summary>
        private const float FadeTime = 0.5f;

        /// <summary>
        /// 每个文字正在进行的逐字显示
        /// </summary>
        private static readonly Dictionary<Text, Coroutine> s_ChatTexts = new Dictionary<Text, Coroutine>();

        /// <summary>
        /// 立即显示
        /// </summary>
        public static void Visiable(this Image image)
        {
            image.DOKill();
            image.gameObject.SetActive(true);
            Color color = image.color;
            color.a = 1;
            image.color = color;
        }

        /// <summary>
        /// 立即隐藏
        /// </summary>
        public static void InVisiable(this Image image)
        {
            image.DOKill();
            image.gameObject.SetActive(false);
        }

        /// <summary>
        /// 淡入显示，raycastTarget设置是否可点击
        /// </summary>
        public static void Show(this Image image, bool raycastTarget = false)
        {
            image.DOKill();
            image.gameObject.SetActive(true);
            Color color = image.color;
            color.a = 0;
            image.color = color;
            image.raycastTarget = raycastTarget;
            image.DOFade(1, FadeTime);
        }

        /// <summary>
        /// 淡出隐藏，raycastTarget设置是否可点击
        /// </summary>
        public static void Hide(this Image image, bool raycastTarget = false)
        {
            image.DOKill();
            image.raycastTarget = raycastTarget;
            // The object is only deactivated once the fade ends. A Show or Visiable before then
            // kills this tween together with its OnComplete, so the image stays active.
            image.DOFade(0, FadeTime).OnComplete(() => image.gameObject.SetActive(false));
        }

        /// <summary>
        /// 设置多语言文字
        /// </summary>
        public static void SetText(this Text text, TextID id)
        {
            // The enum value becomes the language key, so TextID.Store looks up "110".
            text.text = LanguageManager.Instance.GetText(((int)id).ToString());
        }

        /// <summary>
        /// 对话文字在time秒内逐字显示（先停止该文字上一句的逐字显示）
        /// </summary>
        public static void SetChatText(this Text text, string content, float time)
        {
            Coroutine running;
            if (s_ChatTexts.TryGetValue(text, out running))
            {
                CoroutineManager.Instance.StopCoroutine(running);
            }
            s_ChatTexts[text] = CoroutineManager.Instance.StartCoroutine(ChatText(text, content, time));
        }

        private static IEnumerator ChatText(Text text, string content, float time)
        {
            float passTime = 0;
            int count = 0;
            text.text = "";
            while (passTime < time && count < content.Length)
            {
                yield return null;
                passTime += Time.deltaTime;
                // The number of characters shown grows with elapsed time: 20 characters over 2 s
                // show 5 after 0.5 s. Min keeps the count within the string when a frame
                // overshoots the time.
                count = System.Math.Min(content.Length, (int)(content.Length * passTime / time));
                text.text = content.Substring(0, count);
            }
            // The loop stops on time or on length, and this line always leaves the whole sentence
            // shown. A time of 0 or an empty content skips the loop and shows it at once.
            text.text = content;
        }
    }
}
