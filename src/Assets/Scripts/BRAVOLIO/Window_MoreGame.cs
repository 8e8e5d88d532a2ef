/*
 * Shows a list of other games, with labels filled from localized texts each time the window opens.
 * A button click opens that game's store page. The link is chosen by the current
 * GameDataManager.m_Platform together with the button index. Init decides once whether the
 * OtherGame4 image is visible, based on the platform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Window_MoreGame : WindowBase
    {
        public Text MoreGameText;
        public Text[] OtherGameText;
        public Image OtherGame4;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            // Only GamePlatform.TapTap shows OtherGame4. The check runs in Init, so a platform
            // change after Init is not reflected.
            if (GameDataManager.m_Platform == GamePlatform.TapTap)
            {
                OtherGame4.SetActive( true);
            }
            else
            {
                OtherGame4.SetActive(false);
            }
        }

        public override void Open()
        {
            // OtherGameText must have at least six entries. The last one uses text 178, not the
            // next number in the 183 to 187 run.
            base.Open();
            MoreGameText.text = LanguageManager.Instance.GetText("144");
            OtherGameText[0].text = LanguageManager.Instance.GetText("183");
            OtherGameText[1].text = LanguageManager.Instance.GetText("184");
            OtherGameText[2].text = LanguageManager.Instance.GetText("185");
            OtherGameText[3].text = LanguageManager.Instance.GetText("186");
            OtherGameText[4].text = LanguageManager.Instance.GetText("187");
            OtherGameText[5].text = LanguageManager.Instance.GetText("178");

        }

        /// <summary>
        /// The index is 1-based, from 1 to 6, matching the button order. Any other value, or a
        /// platform other than the three checked, opens nothing.
        /// </summary>
        public void Btn_OtherGame(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            if (GameDataManager.m_Platform == GamePlatform.Ios)
            {
                switch (index)
                {
                    case 1:
                        Application.OpenURL("https://itunes.apple.com/app/idIOS_APP_ID_1");
                        break;
                    case 2:
                        Application.OpenURL("https://itunes.apple.com/app/idIOS_APP_ID_2");
                        break;
                    case 3:
                        Application.OpenURL("https://itunes.apple.com/app/idIOS_APP_ID_3");
                        break;
                    case 4:
                        Application.OpenURL("https://itunes.apple.com/app/idIOS_APP_ID_4");
                        break;
                    // Index 5 has no link on this platform, so the click only plays the sound.
                    case 5:
                        break;
                    case 6:
                        Application.OpenURL("https://itunes.apple.com/app/idIOS_APP_ID_6");
                        break;
                    default :
                        break;
                }
            }
            else if (GameDataManager.m_Platform == GamePlatform.Google)
            {
                switch (index)
                {
                    case 1:
                        Application.OpenURL("https://play.google.com/store/apps/details?id=GOOGLE_PLAY_APP_ID_1");
                        break;
                    case 2:
                        Application.OpenURL("https://play.google.com/store/apps/details?id=GOOGLE_PLAY_APP_ID_2");
                        break;
                    case 3:
                        Application.OpenURL("https://play.google.com/store/apps/details?id=GOOGLE_PLAY_APP_ID_3");
                        break;
                    case 4:
                        Application.OpenURL("https://play.google.com/store/apps/details?id=GOOGLE_PLAY_APP_ID_4");
                        break;
                    // Indexes 5 and 6 have no link on this platform.
                    case 5:
                        break;
                    case 6:
                        break;
                    default:
                        break;
                }
            }
            else if (GameDataManager.m_Platform == GamePlatform.TapTap)
            {
                switch (index)
                {
                    case 1:
                        Application.OpenURL("https://www.taptap.com/app/TAPTAP_APP_ID_1");
                        break;
                    case 2:
                        Application.OpenURL("https://www.taptap.com/app/TAPTAP_APP_ID_2");
                        break;
                    case 3:
                        Application.OpenURL("https://www.taptap.com/app/TAPTAP_APP_ID_3");
                        break;
                    case 4:
                        Application.OpenURL("https://www.taptap.com/app/TAPTAP_APP_ID_4");
                        break;
                    case 5:
                        Application.OpenURL("https://www.taptap.com/app/TAPTAP_APP_ID_5");
                        break;
                    case 6:
                        Application.OpenURL("https://www.taptap.com/app/TAPTAP_APP_ID_6");
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
