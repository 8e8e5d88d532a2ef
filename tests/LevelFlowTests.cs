/*
 * Plays a level's flow: opening with bag, banner and ad notice, chat lines, the guide, bag items
 * (pickup, select, combine, split, tip and bag pop), panels and pops, the settings panel, restart,
 * home, and the result window's win, fail and pass-all. Tests swap the bag's combination and split
 * tables and add items of any type through GiveItem to check each item behavior without a shipped
 * item. WinLevelOne wins level 1 by its radio button, and the result tests start from it. Tests
 * that call StartGame again check what was written to the save, since the engine is reset but the
 * save folder stays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// A level opens, is played through the bag and its settings panel, and ends on the result window.
    /// </summary>
    public class LevelFlowTests : GameTest
    {
        /// <summary>
        /// Looked up again on each access, so it sees the result window's current state.
        /// </summary>
        private Window_Result Result { get { return Window<Window_Result>(WindowName.Window_Result); } }

        /// <summary>An item of a type no shipped item has, as a prefab's item would be.</summary>
        private BagItem GiveItem(string name, ItemType type)
        {
            // The sprite is loaded from the gcwtextures bundle under the item's own name, so a
            // sprite of that name has to exist there.
            ItemInfo info = new ItemInfo(name, type);
            info.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, name);
            // The false argument, also passed in BagItemIsSelectedDeselectedAndUsedUp, differs
            // from the one-argument GetItem used in
            // PickedUpItemWaitsInItsPausedPanelThenGoesToTheBag, where the new icon stays hidden
            // for a while.
            return Bag.GetItem(info, false);
        }

        private void WinLevelOne()
        {
            StartLevel(0);
            // Level 1 is won by its radio button. The result window has to open within 8 s.
            Tap("Mission1", "Btn_Radio");
            StepUntil(() => IsOpen(WindowName.Window_Result), 8);
        }

        [Fact]
        public void LevelOpensWithBagBannerAndInterstitialNotice()
        {
            MissionBase level = StartLevel(0);

            Assert.IsType<Mission1>(level);
            // The level object is made a child of UIRoot.
            Assert.Same(UIRoot.Instance.transform, level.transform.parent);
            Assert.False(IsOpen(WindowName.Window_Start));
            Assert.True(IsOpen(WindowName.Window_Bag));
            Assert.True(AdManager.Instance.IsBannerShowing);
            Assert.False(IsOpen(WindowName.Window_Appraise));
            Assert.True(IsOpen(WindowName.Window_CW));
            Window_CW notice = Window<Window_CW>(WindowName.Window_CW);
            Assert.Equal("An ad will play now.", notice.m_CWContent.text);
            Assert.Equal("OK", notice.m_CWOKText.text);
            // The interstitial does not start with the notice. It starts only after the notice's
            // OK is tapped, which also closes the notice.
            Assert.False(AdManager.Instance.IsInterstitialShowing);
            Tap("Window_CW", "Btn_CWYes");
            Assert.True(AdManager.Instance.IsInterstitialShowing);
            Assert.False(IsOpen(WindowName.Window_CW));
        }

        [Fact]
        public void ANewChatLineOnTheSameTextStopsTheOneStillTyping()
        {
            MissionBase level = StartLevel(0);
            // A bare RectTransform bubble and a Text are all StartChat needs here. The arrays pair
            // bubble 0 with the single line key.
            RectTransform[] bubbles = { new GameObject("Bubble").AddComponent<RectTransform>() };
            Text[] texts = { new GameObject("Line").AddComponent<Text>() };
            bool done = false;
            level.StartChat(bubbles, texts, new[] { 0 }, new[] { "90" }, () => { });
            // 0.5 s is 15 frames at 1/30 s, so the first line is still typing when the second
            // starts on the same Text.
            Step(0.5f);
            level.StartChat(bubbles, texts, new[] { 0 }, new[] { "91" }, () => done = true);
            StepUntil(() => done);
            Step(2);
            // After two more seconds (60 frames), the text still holds the second line's text, so
            // the first line stopped and did not write over it.
            Assert.Equal("Yes", texts[0].text);
        }

        [Fact]
        public void LevelOneWalksThroughItsGuide()
        {
            StartLevel(0);
            Guide guide = UIRoot.Instance.m_Guide;
            // The guide has to appear within 1 s, which is 30 frames.
            StepUntil(() => guide.gameObject.activeSelf, 1);

            // Being the last sibling under its parent makes the guide draw above the other UI
            // elements there.
            Assert.Equal(guide.transform.parent.childCount - 1, guide.transform.GetSiblingIndex());
            Assert.Equal("Guide01", guide.m_GuideId);
            Assert.Equal(new Vector2(50, -15), guide.m_Hole.anchoredPosition);
            Assert.Equal(LanguageManager.Instance.GetText("180"), guide.m_TipText.text);
            // Each Btn_Click followed by one frame moves the guide to its next step, from Guide01
            // through Guide03.
            guide.Btn_Click();
            Step();
            Assert.Equal("Guide02", guide.m_GuideId);
            guide.Btn_Click();
            Step();
            Assert.Equal("Guide03", guide.m_GuideId);
            Assert.Equal(LanguageManager.Instance.GetText("181"), guide.m_TipText.text);
            guide.Btn_Click();
            Step();
            // A third click ends the guide and hides it.
            Assert.False(guide.gameObject.activeSelf);
        }

        [Fact]
        public void PickedUpItemWaitsInItsPausedPanelThenGoesToTheBag()
        {
            StartLevel(0);
            // The picked-up item is shown in the prop panel one frame later. Time pauses, and the
            // item is not in the bag yet.
            Bag.PopAddItem("M3BanShou");
            Step();

            Assert.Equal(0, Time.timeScale);
            Assert.True(Bag.m_PropCloseMask.enabled);
            Assert.Equal(LanguageManager.Instance.GetText("M3BanShou"), Bag.m_PropText.text);
            Assert.False(Bag.ContainsItem("M3BanShou"));
            // Closing the panel resumes time, clears the mask and only then adds the item to the
            // bag.
            Tap("Window_Bag", "ClosePropInfo");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Bag.m_PropCloseMask.enabled);
            Assert.True(Bag.ContainsItem("M3BanShou"));

            // The one-argument GetItem adds the item right away, but its icon stays disabled.
            // Step(1) runs 30 frames, after which the icon is shown.
            BagItem item = Bag.GetItem("M5Lyj");
            Assert.True(Bag.ContainsItem("M5Lyj"));
            Assert.False(item.m_Icon.enabled);
            Step(1);
            Assert.True(item.m_Icon.enabled);
        }

        [Fact]
        public void BagItemIsSelectedDeselectedAndUsedUp()
        {
            StartLevel(0);
            BagItem item = Bag.GetItem("M3BanShou", false);

            item.Btn_ItemClick();
            Assert.True(Bag.IsSelect("M3BanShou"));
            Assert.True(item.m_Icon.GetComponent<Outline>().enabled);
            // A second click on the selected item deselects it. The icon's Outline follows the
            // selection state.
            item.Btn_ItemClick();
            Assert.False(Bag.IsSelect());
            Assert.False(item.m_Icon.GetComponent<Outline>().enabled);

            item.Btn_ItemClick();
            // UseItem removes the selected item from the bag and clears the selection.
            Bag.UseItem();
            Assert.False(Bag.IsSelect());
            Assert.False(Bag.ContainsItem("M3BanShou"));
        }

        [Fact]
        public void TwoItemsCombineIntoANewOne()
        {
            StartLevel(0);
            // Replaces the bag's combination table with one rule: Rope plus Hook makes M3BanShou.
            Bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "Rope", m_Part2Name = "Hook", m_CombiName = new[] { "M3BanShou" } } };
            BagItem rope = GiveItem("Rope", ItemType.Normal);
            BagItem hook = GiveItem("Hook", ItemType.Combi);

            hook.Btn_ItemClick();
            // Clicking Rope after Hook leaves Rope selected. The combining happens when the
            // Combi-type Hook is clicked while Rope is selected, and both parts are removed.
            rope.Btn_ItemClick();
            Assert.True(Bag.IsSelect("Rope"));
            hook.Btn_ItemClick();

            Assert.False(Bag.ContainsItem("Rope"));
            Assert.False(Bag.ContainsItem("Hook"));
            Assert.True(Bag.ContainsItem("M3BanShou"));
        }

        [Fact]
        public void SplitItemShowsItsBigPictureAndBreaksIntoItsParts()
        {
            StartLevel(0);
            // Replaces the split table with one rule: Box breaks into M3BanShou and M5Lyj.
            Bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "Box", m_CombiName = new[] { "M3BanShou", "M5Lyj" } } };
            BagItem box = GiveItem("Box", ItemType.Split);
            box.m_Info.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.gcwtextures, "BoxBig");

            // Clicking a Split item shows its big sprite in the bag's close-up. Tapping the big
            // icon then splits the item and hides the close-up.
            box.Btn_ItemClick();
            Assert.True(Bag.m_CSBg.enabled);
            Assert.Same(box.m_Info.m_BigSprite, Bag.m_CSIcon.sprite);
            Tap("Window_Bag", "Btn_BigIconClick");

            Assert.False(Bag.m_CSIcon.enabled);
            Assert.False(Bag.ContainsItem("Box"));
            Assert.True(Bag.ContainsItem("M3BanShou"));
            Assert.True(Bag.ContainsItem("M5Lyj"));
        }

        [Fact]
        public void TipItemShowsItsBigPictureUntilClosed()
        {
            StartLevel(0);
            // The Tip item also has a split-table entry, yet tapping its big icon leaves it in the
            // bag. Only Btn_CloseBig hides the close-up and clears the selection.
            Bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "Note", m_CombiName = new[] { "M5Lyj" } } };
            BagItem note = GiveItem("Note", ItemType.Tip);

            note.Btn_ItemClick();
            Assert.True(Bag.m_CSIcon.enabled);
            // A Tip item shows its normal m_Sprite in the close-up. GiveItem sets no big sprite
            // for it.
            Assert.Same(note.m_Info.m_Sprite, Bag.m_CSIcon.sprite);
            Tap("Window_Bag", "Btn_BigIconClick");
            Assert.True(Bag.ContainsItem("Note"));
            Tap("Window_Bag", "Btn_CloseBig");

            Assert.False(Bag.m_CSIcon.enabled);
            Assert.False(Bag.m_CSBg.enabled);
            Assert.False(Bag.IsSelect());
        }

        [Fact]
        public void BagPopItemOpensItsCloseUpAndClosingItDeselectsTheItem()
        {
            MissionBase level = StartLevel(0);
            // A BagPop item opens the level's child with the same name, so level 1 must have a
            // child named Safe carrying a BagPopBase.
            BagItem key = GiveItem("Safe", ItemType.BagPop);

            key.Btn_ItemClick();
            GameObject pop = level.transform.Find("Safe").gameObject;
            Assert.True(pop.activeSelf);
            Assert.NotNull(pop.GetComponent<BagPopBase>());
            // Clicking the item again closes its pop and deselects it. MissionManager.ClosePop
            // does the same, as checked below.
            key.Btn_ItemClick();
            Assert.False(pop.activeSelf);
            Assert.False(Bag.IsSelect());

            key.Btn_ItemClick();
            Assert.True(pop.activeSelf);
            MissionManager.Instance.ClosePop();
            Assert.False(pop.activeSelf);
            Assert.False(Bag.IsSelect());
        }

        [Fact]
        public void LevelPanelsAndPopsOpenOneAtATime()
        {
            MissionBase level = StartLevel(0);
            // The components are added to existing children of level 1 named Room, Hall, Note and
            // Map, so a missing child fails the test here.
            PanelBase room = level.transform.Find("Room").gameObject.AddComponent<PanelBase>();
            PanelBase hall = level.transform.Find("Hall").gameObject.AddComponent<PanelBase>();
            PopBase note = level.transform.Find("Note").gameObject.AddComponent<PopBase>();
            PopBase map = level.transform.Find("Map").gameObject.AddComponent<PopBase>();

            room.Btn_Open();
            // Opening a second panel closes the one already open. Pops behave the same way below.
            hall.Btn_Open();
            Assert.False(room.gameObject.activeSelf);
            Assert.True(hall.gameObject.activeSelf);
            level.Btn_PanelClose();
            Assert.False(hall.gameObject.activeSelf);

            note.Btn_Open();
            map.Btn_Open();
            Assert.False(note.gameObject.activeSelf);
            Assert.True(map.gameObject.activeSelf);
            map.Btn_Close();
            Assert.False(map.gameObject.activeSelf);
        }

        [Fact]
        public void SettingsPanelPausesResumesAndTogglesSound()
        {
            StartLevel(0);
            // Opening settings pauses the game and shows SettingBG.
            Tap("Window_Bag", "Btn_Setting");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Bag.SettingBG.activeSelf);

            Tap("Window_Bag", "Btn_Sound");
            Assert.False(GameDataManager.IsOpenSound);
            // With sound off, no AudioSource on UIRoot is both playing and unmuted. Turning it
            // back on leaves Bgm_Normal playing unmuted.
            Assert.DoesNotContain(UIRoot.Instance.GetComponents<AudioSource>(), s => s.isPlaying && !s.mute);
            Tap("Window_Bag", "Btn_Sound");
            Assert.True(GameDataManager.IsOpenSound);
            Assert.Contains(UIRoot.Instance.GetComponents<AudioSource>(), s => s.isPlaying && !s.mute && s.clip.name == "Bgm_Normal");

            Tap("Window_Bag", "Btn_CloseSetting");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Bag.SettingBG.activeSelf);
        }

        [Fact]
        public void RestartGivesAFreshLevelWithNoFlagsOrItemsLeft()
        {
            MissionBase before = StartLevel(0);
            Bag.GetItem("M3BanShou", false);
            GameDataManager.SetOperation("BasketballKickout");
            Tap("Window_Bag", "Btn_Setting");
            Tap("Window_Bag", "Btn_Restart");
            // The restart takes effect after one frame.
            Step();

            MissionBase after = MissionManager.Instance.m_MissionNow;
            // Assert.True(before == null) uses Unity's overloaded equality, which is true for a
            // destroyed object. Assert.Null would only check the C# reference.
            Assert.True(before == null);
            Assert.IsType<Mission1>(after);
            Assert.Equal(1, Time.timeScale);
            Assert.False(Bag.SettingBG.activeSelf);
            Assert.False(Bag.ContainsItem("M3BanShou"));
            // The new run has no bag item and no operation flag left from before, and time runs
            // again.
            Assert.False(GameDataManager.GetOperation("BasketballKickout"));
        }

        [Fact]
        public void HomeAsksFirstThenGoesBackToTheLevelList()
        {
            StartLevel(0);
            Tap("Window_Bag", "Btn_Setting");
            Tap("Window_Bag", "Btn_Home");
            // Home first asks for confirmation and keeps time paused. Cancel resumes time and
            // stays in the level.
            Assert.Equal("Go back to the home page?", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Assert.Equal(0, Time.timeScale);
            Tap("Window_CW", "Btn_CWCancel");
            Assert.Equal(1, Time.timeScale);
            Assert.True(IsOpen(WindowName.Window_Bag));

            Tap("Window_Bag", "Btn_Setting");
            Tap("Window_Bag", "Btn_Home");
            Tap("Window_CW", "Btn_CWYes");
            Step();
            Assert.Equal(1, Time.timeScale);
            // Yes removes the mission and its Mission1 object, closes the bag and shows the start
            // window with its level list open.
            Assert.Null(MissionManager.Instance.m_MissionNow);
            Assert.Null(GameObject.Find("Mission1"));
            Assert.False(IsOpen(WindowName.Window_Bag));
            Assert.True(IsOpen(WindowName.Window_Start));
            Assert.True(Window<Window_Start>(WindowName.Window_Start).m_MissionSelectGo.activeSelf);
        }

        [Fact]
        public void WinShowsSuccessSavesProgressAndUnlocksTheNextLevel()
        {
            WinLevelOne();
            // m_ResultGos[0] is the win panel and [1] is the fail panel.
            Assert.True(Result.m_ResultGos[0].activeSelf);
            Assert.False(Result.m_ResultGos[1].activeSelf);
            Assert.True(Result.m_NextGo.activeSelf);
            // Winning level 1 saves Mission as 1 and sets that level's collect flag.
            Assert.Equal(1, GameDataManager.Mission);
            Assert.True(GameDataManager.GetCollectData("M1Collect1", false));

            StartGame();
            Window_Start start = Window<Window_Start>(WindowName.Window_Start);
            // After a fresh start on the same save, the level 2 button is enabled and the level 3
            // button is not.
            Assert.True(start.m_Mission[1].GetComponent<Button>().enabled);
            Assert.False(start.m_Mission[2].GetComponent<Button>().enabled);
        }

        [Fact]
        public void ResultNextStartsTheNextLevel()
        {
            WinLevelOne();
            Tap("Window_Result", "Btn_Next");
            Step();
            Assert.False(IsOpen(WindowName.Window_Result));
            Assert.IsType<Mission2>(MissionManager.Instance.m_MissionNow);
            // Next starts Mission2. GameObject.Find only finds active objects, and none named
            // Mission1 is found.
            Assert.Null(GameObject.Find("Mission1"));
        }

        [Fact]
        public void ResultRestartReplaysTheLevel()
        {
            WinLevelOne();
            MissionBase won = MissionManager.Instance.m_MissionNow;
            Tap("Window_Result", "Btn_Restart");
            Step();
            Assert.False(IsOpen(WindowName.Window_Result));
            // The won level object is destroyed (Unity's null equality) and a new Mission1 is
            // running at normal time scale.
            Assert.True(won == null);
            Assert.IsType<Mission1>(MissionManager.Instance.m_MissionNow);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void ResultOtherGoesBackToTheLevelList()
        {
            WinLevelOne();
            Tap("Window_Result", "Btn_Other");
            Step();
            Assert.False(IsOpen(WindowName.Window_Result));
            Assert.False(IsOpen(WindowName.Window_Bag));
            Assert.Null(MissionManager.Instance.m_MissionNow);
            Assert.True(IsOpen(WindowName.Window_Start));
        }

        [Fact]
        public void FailShowsFailureAndMarksItsEndingNewOnlyOnce()
        {
            StartLevel(0);
            // Window_Result.Fail is called statically with fail index 3. It shows the fail panel
            // with animation 3, marks it new and saves Collect3.
            Window_Result.Fail(3);
            Assert.True(Result.m_ResultGos[1].activeSelf);
            Assert.False(Result.m_ResultGos[0].activeSelf);
            Assert.True(Result.m_FailAnim[3].activeSelf);
            Assert.True(Result.NewImage.enabled);
            Assert.True(GameDataManager.GetSetttingData("Collect3", false));

            Tap("Window_Result", "Btn_Restart");
            Window_Result.Fail(3);
            // A second failure with the same index is already collected, so NewImage stays off.
            Assert.False(Result.NewImage.enabled);
        }

        [Fact]
        public void PassAllShowsItsPanelAndUnlocksEveryLevel()
        {
            StartLevel(0);
            Window_Result.PassAll();
            Assert.True(Result.PassLevelPanel.activeSelf);
            Assert.True(GameDataManager.GetSetttingData("PassAllLevel", false));

            StartGame();
            Window_Start start = Window<Window_Start>(WindowName.Window_Start);
            // After a fresh start on the saved PassAllLevel flag, none of the first 30 level masks
            // is active, so those levels are open.
            Assert.DoesNotContain(start.m_MissionMask.Take(30), m => m.gameObject.activeSelf);
        }
    }
}
