/*
 * Public hooks that send the "Succ" message to the mission held by MissionManager as the current
 * one, and play Big Mom's rough sound effect.
 */
using UnityEngine;

namespace BRAVOLIO
{
    public class FightEnd : MonoBehaviour
    {
        public void FightEndAction()
        {
            MissionManager.Instance.m_MissionNow.SendMessage("Succ");
        }

        public void PlayEffect()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);
        }
    }
}
