/*
 * Serializable settings for one UI animation: its type, target image and transform, time, value,
 * delay, vibrato, randomness and a callback trigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    [System.Serializable]
    public class AnimationInfo  {
      
        public AnimType m_AnimType;

        public Image m_Image;
        public RectTransform m_Trans;
        public float m_Time = 1;
        public Vector3 m_Value;
        public float m_Delay;
        public int m_Vibrato = 10;
        public int m_Randomness = 90;

        public EventTrigger m_CallBack;
    }
}
