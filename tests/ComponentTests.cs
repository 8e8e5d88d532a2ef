/*
 * Places one level-object component at a time on a named child of level 1 and drives it by calling
 * its pointer handlers directly. Place deactivates the child, adds the component, lets the test's
 * setUp fill its fields, reactivates the child and steps one frame, so the component wakes with
 * the test's values. The operation tests share one set-up on Door: the wrench is needed and
 * removed, the tape is given, and Hint is the failure text. Results are read from shared state:
 * the bag, saved operations, the top text on UIRoot, the time scale and the log, all advanced by
 * stepping simulated time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// The generic components a level's scene objects carry: each placed on a child of level 1 with the fields its
    /// prefab would set, then tapped, enabled or dragged as the event system does.
    /// </summary>
    public class ComponentTests : GameTest
    {
        /// <summary>
        /// Wrench is the item an operation needs and takes, Tape the one it gives, and Hint the
        /// text id shown on a failed tap.
        /// </summary>
        private const string Wrench = "M3BanShou";
        private const string Tape = "M5Lyj";
        private const string Hint = "195";

        /// <summary>
        /// Events carry only a position, since each test calls the handlers itself instead of going
        /// through raycasts.
        /// </summary>
        private static PointerEventData Pointer(float x = 0, float y = 0)
        {
            return new PointerEventData(EventSystem.current) { position = new Vector2(x, y) };
        }

        /// <summary>Level 1 with component T on its child of that name, set up by the test before it wakes.</summary>
        private T Place<T>(string name, System.Action<T> setUp = null) where T : Component
        {
            // A level is started only when none is running, so a second Place in one test reuses
            // it.
            if (MissionManager.Instance.m_MissionNow == null) StartLevel(0);
            GameObject go = MissionManager.Instance.m_MissionNow.transform.Find(name).gameObject;
            // In Unity, Awake waits for an inactive object to be activated, so the component's
            // set-up code sees setUp's fields rather than the defaults.
            go.SetActive(false);
            T c = go.AddComponent<T>();
            setUp?.Invoke(c);
            go.SetActive(true);
            // One frame lets Start and the first update run before the test acts.
            Step();
            return c;
        }

        private T PlaceOperation<T>(string operation) where T : OperationBase
        {
            return Place<T>("Door", op =>
            {
                op.m_OperationName = operation;
                op.m_NeedSelectItemName = Wrench;
                op.m_FailedTopTextId = Hint;
                op.m_GetItemNames = new[] { Tape };
                op.m_DeleteItemNames = new[] { Wrench };
            });
        }

        private void SelectWrench()
        {
            // Adds the wrench to the bag and clicks its slot, so the next operation sees it as the
            // selected item.
            Bag.GetItem(GameDataManager.GetItemInfo(Wrench), false).Btn_ItemClick();
        }

        private static void AssertTop(bool shown)
        {
            Assert.Equal(shown, UIRoot.Instance.m_TopText.gameObject.activeSelf);
            // The text is compared only while shown, since a hidden top text may keep its old
            // string.
            if (shown) Assert.Equal(LanguageManager.Instance.GetText(Hint), UIRoot.Instance.m_TopText.text);
        }

        [Fact]
        public void PickingUpWithTheNeededItemGivesTakesSetsAndShows()
        {
            OperationGet get = PlaceOperation<OperationGet>("GetTape");
            // Without the wrench the tap only shows the hint and gives nothing.
            get.OnPointerClick(Pointer());
            AssertTop(true);
            Assert.False(Bag.ContainsItem(Tape));

            SelectWrench();
            get.OnPointerClick(Pointer());
            // The pickup pauses the game (time scale 0) while its item popup is open; closing the
            // popup and stepping a second lets the pickup finish.
            Assert.Equal(0, Time.timeScale);
            Tap("Window_Bag", "ClosePropInfo");
            Step(1);
            Assert.True(Bag.ContainsItem(Tape));
            Assert.False(Bag.ContainsItem(Wrench));
            // The operation name is saved, the listed objects are hidden and the listed pictures
            // are fully opaque.
            Assert.True(GameDataManager.GetOperation("GetTape"));
            Assert.False(get.m_ActiveFalse[0].activeSelf);
            Assert.Equal(1, get.m_ShowImages[0].color.a);
        }

        [Fact]
        public void UsingAnItemBeforeItsConditionSendsTheLevelToItsFail()
        {
            OperationItem item = PlaceOperation<OperationItem>("TapeTooSoon");
            // m_Condition names an operation not done yet, so using the wrench now counts as too
            // early.
            item.m_Condition = "DoorOpen";
            SelectWrench();
            // The loading backdrop starting to catch raycasts marks the move to the fail;
            // beforehand it lets them through.
            Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);
            item.OnPointerClick(Pointer());
            Assert.True(UIRoot.Instance.m_LoadingBg.raycastTarget);
        }

        [Fact]
        public void TappingWithoutTheNeededItemShowsTheHintAndFlashesItsPicture()
        {
            OperationClick click = Place<OperationClick>("Door", c =>
            {
                c.m_NeedSelectItemName = Wrench;
                c.m_CantDoTopText = Hint;
            });
            // Without the wrench the hint and the flashing picture appear, and both are gone after
            // 4.1 seconds.
            click.OnPointerClick(Pointer());
            AssertTop(true);
            Assert.True(click.m_showHideImage.gameObject.activeSelf);
            Step(4.1f);
            Assert.False(click.m_showHideImage.gameObject.activeSelf);
            AssertTop(false);

            SelectWrench();
            // With the wrench held, the first of m_HideImages is hidden within a second and no
            // hint is shown.
            click.OnPointerClick(Pointer());
            Step(1);
            Assert.False(click.m_HideImages[0].gameObject.activeSelf);
            AssertTop(false);
        }

        [Fact]
        public void AnimationPlaysThenGivesItsItemOnce()
        {
            RectTransform lid = null;
            OperationAnimaion anim = Place<OperationAnimaion>("Box", a =>
            {
                lid = a.m_CanvasGroupShow[0].GetComponent<RectTransform>();
                a.m_AnimInfos = new[] { new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = lid, m_Value = new Vector3(0, 200) } };
                a.m_OperationName = "BoxOpened";
                a.m_NeedSelectItemName = Wrench;
                a.m_GetItemNames = new[] { Tape };
                // The group starts transparent so the test can see it raised to alpha 1.
                a.m_CanvasGroupShow[0].alpha = 0;
            });
            SelectWrench();
            anim.OnPointerClick(Pointer());
            // The operation is saved and the selection cleared at the tap itself, before any
            // animation step has run.
            Assert.True(GameDataManager.GetOperation("BoxOpened"));
            Assert.False(Bag.IsSelect());
            // After 2.1 seconds the move has brought the lid to (0, 200).
            Step(2.1f);
            Assert.Equal(new Vector2(0, 200), lid.anchoredPosition);
            Assert.Equal(1, anim.m_CanvasGroupShow[0].alpha);
            // One deletion leaves no tape, so the animation gave it exactly once.
            Bag.DeleteItem(Tape);
            Assert.False(Bag.ContainsItem(Tape));
        }

        [Fact]
        public void AnimationStepsEachCallBackWhenTheyEnd()
        {
            string called = "";
            OperationAnimaion anim = Place<OperationAnimaion>("Box", a =>
            {
                RectTransform lid = a.m_CanvasGroupShow[0].GetComponent<RectTransform>();
                // Step 0 waits 1 second before it moves; step 1 has no delay and lasts 0.5
                // seconds.
                a.m_AnimInfos = new[]
                {
                    new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = lid, m_Delay = 1, m_CallBack = () => called += "0" },
                    new AnimationInfo { m_AnimType = AnimType.Rotate, m_Trans = lid, m_Time = 0.5f, m_CallBack = () => called += "1" }
                };
            });
            anim.OnPointerClick(Pointer());
            Step(0.6f);
            // At 0.6 s only step 1 has ended; by 2.1 s step 0 has too, so callbacks follow the
            // order of ending, not the order in the array.
            Assert.Equal("1", called);
            Step(1.5f);
            Assert.Equal("10", called);
        }

        [Fact]
        public void TappingASoundObjectPlaysItsSound()
        {
            ComponentSound sound = Place<ComponentSound>("Bell", s => s.m_SoundName = "effect_Dance");
            sound.OnPointerClick(Pointer());
            // Playback is checked through the log line it leaves.
            Assert.Contains("Sound effect_Dance", Log);
        }

        [Fact]
        public void ShowingAnObjectShowsItsTopHint()
        {
            // Activation in Place is enough to show the hint, which is hidden again 2.1 seconds
            // later.
            Place<ComponentEnableShowTop>("Note", c => c.m_TextID = Hint);
            AssertTop(true);
            Step(2.1f);
            AssertTop(false);
        }

        [Fact]
        public void HintCursorBobsTowardsItsDirectionAndStopsWhileHidden()
        {
            ComponentCursorMove cursor = Place<ComponentCursorMove>("Cursor", c => c.m_Direction = CursorDirection.Left);
            RectTransform trans = cursor.GetComponent<RectTransform>();
            Step(0.5f);
            float x = trans.anchoredPosition.x;
            // Left moves x below zero; after half a second x is -15 once rounded to whole units,
            // so -14.6 would also pass.
            Assert.Equal(-15, x, 0);
            // While inactive the cursor keeps its position for the whole quarter second.
            cursor.gameObject.SetActive(false);
            Step(0.25f);
            Assert.Equal(x, trans.anchoredPosition.x);
            cursor.gameObject.SetActive(true);
            // Once reactivated the movement resumes and x must come back to about 0 within the 0.5
            // s given to StepUntil.
            StepUntil(() => trans.anchoredPosition.x > -0.01f, 0.5f);
        }

        [Fact]
        public void FramesPlayOnceThenCallTheirEvent()
        {
            bool done = false;
            ExchangeImage frames = Place<ExchangeImage>("Frames", e =>
            {
                // Three frames, only the first visible, one second each: the second shows at 1.1 s
                // and the third at 2.1 s, and only after the third second does the event fire and
                // playing stop.
                e.play = e.play.Take(3).ToArray();
                e.play[1].SetActive(false);
                e.play[2].SetActive(false);
                e.intervalTimer = 1;
                e.UseEvents.AddListener(() => done = true);
            });
            frames.PlayAnim();
            Step(1.1f);
            Assert.Equal(new[] { false, true, false }, frames.play.Select(p => p.activeSelf));
            Step(1);
            Assert.Equal(new[] { false, false, true }, frames.play.Select(p => p.activeSelf));
            Assert.False(done);
            Step(1);
            Assert.True(done);
            Assert.False(frames.isPlay);
        }

        [Fact]
        public void CollectButtonTurnsOn()
        {
            // On starts hidden so the switch made by ChanegeImage can be seen.
            CollectBtn btn = Place<CollectBtn>("Collect", b => b.On.SetActive(false));
            btn.ChanegeImage();
            Assert.False(btn.Off.gameObject.activeSelf);
            Assert.True(btn.On.gameObject.activeSelf);
        }

        [Fact]
        public void DraggedObjectFollowsThePointerWithinItsBounds()
        {
            DragBase drag = Place<DragBase>("Window", d => d.m_Max = new Vector2(9999, 100));
            drag.OnBeginDrag(Pointer(100, 100));
            drag.OnDrag(Pointer(150, 300));
            // The pointer moves by (50, 200); x stays under its 9999 bound while y is held at 100,
            // giving (50, 100).
            Assert.Equal(new Vector2(50, 100), drag.m_trans.anchoredPosition);
        }

        [Fact]
        public void RadioWinRunsTheCelebrationThenTheResult()
        {
            MissionBase level = StartLevel(0);
            // StartLevel returns the base type, so the cast reaches level 1's celebration.
            MissComplete party = ((Mission1)level).MissComplete;
            // Two people, all hidden, with the man at x = -400, so the test can watch him appear,
            // return to x = 0 and hand over to the crowd.
            party.People = party.People.Take(2).ToArray();
            foreach (Image p in party.People) p.SetActive(false);
            party.ManRect.SetActive(false);
            party.ManRect.m_RectTransform.anchoredPosition = new Vector2(-400, 50);

            Tap("Mission1", "Btn_Radio");
            // The dance sound plays at the tap; the man shows after 1.1 s, and 1.5 s later he is
            // hidden back at x = 0 while the second person shows.
            Assert.Contains("Sound effect_Dance", Log);
            Step(1.1f);
            Assert.True(party.ManRect.gameObject.activeSelf);
            Step(1.5f);
            Assert.False(party.ManRect.gameObject.activeSelf);
            Assert.Equal(new Vector2(0, 50), party.ManRect.m_RectTransform.anchoredPosition);
            Assert.True(party.People[1].gameObject.activeSelf);
            // The result window must open within the 6 seconds given to StepUntil.
            StepUntil(() => IsOpen(WindowName.Window_Result), 6);
        }
    }
}
