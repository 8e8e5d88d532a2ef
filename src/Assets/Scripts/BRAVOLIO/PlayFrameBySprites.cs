/*
 * Plays a sprite sequence once on an Image through a coroutine, showing each sprite for m_PlaySpd
 * seconds and leaving the last one in place. Play restarts from the first sprite, stops a run
 * still going, and uses the Image on its own object when none is assigned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// 逐帧播放序列图（播放一次）
    /// </summary>
    public class PlayFrameBySprites : MonoBehaviour
    {
        public Image m_MyImage;
        public Sprite[] m_SpriteList;
        /// <summary>
        /// 每帧的时间
        /// </summary>
        public float m_PlaySpd = 0.1f;

        private Coroutine m_Coroutine;

        /// <summary>
        /// 从第一帧开始播放
        /// </summary>
        public void Play()
        {
            if (m_MyImage == null)
            {
                m_MyImage = GetComponent<Image>();
            }
            if (m_Coroutine != null)
            {
                StopCoroutine(m_Coroutine);
            }
            m_Coroutine = StartCoroutine(AnimStart());
        }

        IEnumerator AnimStart()
        {
            for (int i = 0; m_SpriteList != null && i < m_SpriteList.Length; i++)
            {
                m_MyImage.sprite = m_SpriteList[i];
                yield return new WaitForSeconds(m_PlaySpd);
            }
            // Non-null only while a run is playing: 5 sprites at 0.1 s clear it after 0.5 s.
            m_Coroutine = null;
        }
    }
}
