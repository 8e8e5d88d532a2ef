using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void LogoPassesAndStartWindowOpensWithMusicAndLanguage()
        {
            Window_Start start = Window<Window_Start>(WindowName.Window_Start);
            Assert.Null(GameObject.Find("LogoTransition"));
            Assert.Contains(UIRoot.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Bgm_Normal");
            Assert.Equal("English", start.m_LanguageText.text);
        }
    }
}
