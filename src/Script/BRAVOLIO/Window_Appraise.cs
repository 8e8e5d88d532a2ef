/*
 * Shows a prompt with either a yes/no pair or a single OK button and runs whichever callback is
 * stored for the pressed button. ShowAppraise switches to the yes/no layout and then installs both
 * callbacks. The order matters because switching layouts clears the callbacks. Yes calls
 * GameManager.BtnLike, sets GameDataManager.IsAppraise and closes. Cancel also sets IsAppraise,
 * then switches the same window to the single-OK layout, whose OK only closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    public class Window_Appraise : WindowBase
    {
        public Text m_CWContent;                       //确定或者取消
        public Text m_CWOKText;                        //确定
        public Text m_CWYesText;                        //是
        public Text m_CWNoText;                        //否
        public GameObject m_CWYNGo;
        public GameObject m_CWOkGo;

        public Window_Appraise()
        {
        }

        /// <summary>
        /// Both callbacks are reset by each layout switch; a button whose callback is null only
        /// plays the click sound.
        /// </summary>
        private Action m_YesCallback;
        private Action m_CancelCallback;

        public void Btn_CWYes()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            if (m_YesCallback != null)
            {
                m_YesCallback();
            }
        }

        public void Btn_CWCancel()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            if (m_CancelCallback != null)
            {
                m_CancelCallback();
            }
        }

        private void OpenCWOk()
        {
            m_CWOKText.text = LanguageManager.Instance.GetText("189");
            m_CWOkGo.SetActive(true);
            m_CWYNGo.SetActive(false);
            // Clearing here means callbacks must be assigned after the layout call, never before.
            m_YesCallback = m_CancelCallback = null;
        }

        private void OpenCWYesNo()
        {
            m_CWYesText.SetText(TextID.Yes);
            m_CWNoText.text = LanguageManager.Instance.GetText("92");
            m_CWOkGo.SetActive(false);
            m_CWYNGo.SetActive(true);
            m_YesCallback = m_CancelCallback = null;
        }

        public void ShowAppraise()
        {
            m_CWContent.text = LanguageManager.Instance.GetText("1970");
            OpenCWYesNo();
            // Assigned after OpenCWYesNo, which would otherwise wipe them.
            m_YesCallback = () =>
            {
                GameManager.Instance.BtnLike();
                GameDataManager.IsAppraise = true;
                Close();
            };
            m_CancelCallback = () =>
            {
                GameDataManager.IsAppraise = true;
                ShowWorkHard(); };
        }

        private void ShowWorkHard()
        {
            m_CWContent.text = LanguageManager.Instance.GetText("90");
            OpenCWOk();
            // Only the yes callback is set, because the OK layout wires OK to Btn_CWYes; the
            // cancel callback stays null.
            m_YesCallback = () => { Close(); };
        }

    }
}
