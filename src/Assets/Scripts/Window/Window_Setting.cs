/*
 * Settings window holding a sound toggle and a language switch. Both write their state to
 * GameDataManager and update the window's own sprite or text right away. The sound sprite index is
 * 0 when sound is on and 1 when it is off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BRAVOLIO
{
	public class Window_Setting : WindowBase
	{
		public Image m_Sound;
        public Sprite[] m_SoundSprites;
        public Text m_LanguageText;

		public override void Init(WindowName Name)
		{
			base.Init(Name);

            m_LanguageText.text = LanguageManager.Instance.GetText("10000");

			if (!GameDataManager.IsOpenSound)
			{
                m_Sound.sprite = m_SoundSprites[1];
            }
			else
			{
				m_Sound.sprite = m_SoundSprites[0];
            }
		}

		/// <summary>
		/// Turning sound on restarts the sound system first, then plays the click and the normal
		/// background music.
		/// </summary>
		public void Btn_SoundClick()
		{
			if (GameDataManager.IsOpenSound)
			{
				GameDataManager.IsOpenSound = false;
				m_Sound.sprite = m_SoundSprites[1];

				SoundManager.Instance.StopSound();
			}
			else
			{
				GameDataManager.IsOpenSound = true;
				m_Sound.sprite = m_SoundSprites[0];

				SoundManager.Instance.StartSound();
				SoundManager.Instance.PlayEffect(SoundName.common_button);
				SoundManager.Instance.PlayBGM(SoundName.Bgm_Normal);
            }
		}

        /// <summary>
        /// Cycles Simple → English → Japenese → Simple; any other stored value is left unchanged.
        /// Language data is reloaded before the label is re-read, so the text comes from the new
        /// language.
        /// </summary>
        public void Btn_LanguageClick()
        {
            switch (GameDataManager.Language)
            {
                case (int)Languages.Simple:
                    GameDataManager.Language = (int)Languages.English;
                    break;
                case (int)Languages.English:
                    GameDataManager.Language = (int)Languages.Japenese;
                    break;
                case (int)Languages.Japenese:
                    GameDataManager.Language = (int)Languages.Simple;
                    break;
            }
            LanguageManager.Instance.GetLanguageInfo();
            m_LanguageText.text = LanguageManager.Instance.GetText("10000");
        }
	}
}
