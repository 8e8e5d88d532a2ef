/*
 * Tests each lock kind by attaching it to one child of level 1, setting it up while that child is
 * inactive, opening it through the bag pop, then driving it with taps or drags and checking
 * whether it opened. PlaceLock has to run first: it starts the level, adds the lock, and gives it
 * an operation name and one reward item. Open, or a click on the bag item, then activates it.
 * TapTrigger, Drag and AssertOpened all work on the lock instance returned by PlaceLock.
 * AssertOpened judges an opening by two records together: the saved operation flag and the bag's
 * contents.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// The lock puzzles: each placed on the level's child named after its bag item, as the level prefab carries it,
    /// opened as the bag opens it, solved through its own handlers, and once answered wrongly.
    /// </summary>
    public class LockTests : GameTest
    {
        /// <summary>
        /// Name of the level child that receives the lock; the same string names the bag pop item
        /// that shows it.
        /// </summary>
        private const string Box = "M7PingGuoHe";
        /// <summary>
        /// Item the lock grants when solved; AssertOpened checks for it in the bag.
        /// </summary>
        private const string Key = "M3BanShou";

        /// <summary>Level 1 with the lock T on its child named Box, hidden as a pop is in its prefab, with n triggers.</summary>
        private T PlaceLock<T>(int triggers) where T : LockBase
        {
            // Level index 0 is level 1.
            StartLevel(0);
            GameObject go = MissionManager.Instance.m_MissionNow.transform.Find(Box).gameObject;
            // Deactivating the child before AddComponent defers the new lock's Awake until the
            // child is activated, so the fields set below are in place when the lock initialises.
            go.SetActive(false);
            T lck = go.AddComponent<T>();
            // Keeps only the first n trigger images, so the key arrays in each test have one entry
            // per kept trigger.
            lck.m_Triggers = lck.m_Triggers.Take(triggers).ToArray();
            // Gives each lock kind its own flag name, for example "LockClickBaseOpen".
            lck.m_OperationName = typeof(T).Name + "Open";
            lck.m_GetItemNames = new[] { Key };
            return lck;
        }

        private void Open(LockBase lck)
        {
            // Activates the lock through the bag pop for Box; the following Step lets that
            // activation run before the assertion.
            MissionManager.Instance.OpenBagPop(Box);
            Step();
            Assert.True(lck.gameObject.activeInHierarchy);
        }

        /// <summary>A tap on trigger i, as the event system gives it: only where the image takes raycasts.</summary>
        private void TapTrigger(LockBase lck, params int[] indices)
        {
            // Each index is one tap followed by one frame, so a sequence of taps spans that many
            // frames.
            foreach (int i in indices)
            {
                // A trigger whose image has raycastTarget off drops the tap silently, but the
                // frame is still stepped.
                if (lck.m_Triggers[i].raycastTarget) lck.m_Triggers[i].GetComponent<Button>().onClick.Invoke();
                Step();
            }
        }

        private static void Drag(MonoBehaviour piece, float x, float y)
        {
            // The same event data carries the whole gesture; delta is set only after OnBeginDrag,
            // so the begin handler sees a zero delta and the full offset arrives in a single
            // OnDrag.
            PointerEventData data = new PointerEventData(EventSystem.current);
            ((IBeginDragHandler)piece).OnBeginDrag(data);
            data.delta = new Vector2(x, y);
            ((IDragHandler)piece).OnDrag(data);
            ((IEndDragHandler)piece).OnEndDrag(data);
        }

        private void AssertOpened(LockBase lck, bool opened)
        {
            // Waits half a second so that any opening animation or delayed grant has finished
            // before both records are read.
            Step(0.5f);
            // The operation flag and the reward item must agree with each other: either both are
            // present or both are absent.
            Assert.Equal(opened, GameDataManager.GetOperation(lck.m_OperationName));
            Assert.Equal(opened, Bag.ContainsItem(Key));
        }

        [Fact]
        public void TapCodeOpenedFromItsBagItemFlashesOnAWrongCodeAndClosesWhenSolved()
        {
            // Four triggers serve as the digits 0 to 3, and the code "2013" uses all four.
            LockClickBase lck = PlaceLock<LockClickBase>(4);
            lck.m_Key = "2013";
            lck.m_CompleteClose = true;
            // Opens the lock the way a player does, by clicking the bag item instead of calling
            // Open, and also checks that the item becomes selected.
            BagItem box = Bag.GetItem(new ItemInfo(Box, ItemType.BagPop), false);
            box.Btn_ItemClick();
            Step();
            Assert.True(lck.gameObject.activeInHierarchy);
            Assert.True(Bag.IsSelect(Box));

            // Keys 0,0,0 and then 3 through a direct invoke, which makes "0003", a wrong code. The
            // test expects the triggers to stop taking raycasts and to start flashing a colour
            // other than white.
            TapTrigger(lck, 0, 0, 0);
            lck.m_Triggers[3].GetComponent<Button>().onClick.Invoke();
            Assert.False(lck.m_Triggers[1].raycastTarget);
            Step(0.15f);
            Assert.NotEqual(Color.white, lck.m_Triggers[1].color);
            // This entry is keyed while the flash may still be running; the test expects it not to
            // open the lock, and the colour to be back to white once the half-second wait has
            // passed.
            TapTrigger(lck, 2, 0, 1, 3);
            AssertOpened(lck, false);
            Assert.Equal(Color.white, lck.m_Triggers[1].color);

            // The correct code entered after the flash opens the lock. Because m_CompleteClose is
            // set, the lock hides itself and Box is deselected in the bag.
            TapTrigger(lck, 2, 0, 1, 3);
            AssertOpened(lck, true);
            Assert.False(lck.gameObject.activeSelf);
            Assert.False(Bag.IsSelect(Box));
        }

        [Fact]
        public void SlidePositionsMoveOneStepATapAndOpenOnTheirKey()
        {
            // Two sliders with three positions each (0 to 2); the key {1, 2} needs one tap on
            // slider 0 and two taps on slider 1.
            LockMoveBase lck = PlaceLock<LockMoveBase>(2);
            lck.m_MaxKey = 3;
            lck.m_Key = new[] { 1, 2 };
            lck.m_Distance = new Vector2(0, 50);
            Vector2 start = lck.m_MoveTrans[0].anchoredPosition;
            Open(lck);

            // After these taps the positions are {1, 1}. Slider 0 has moved one step of
            // m_Distance, so it ends 50 units above its start.
            TapTrigger(lck, 0, 1);
            Step(0.2f);
            Assert.Equal(start + new Vector2(0, 50), lck.m_MoveTrans[0].anchoredPosition);
            AssertOpened(lck, false);
            TapTrigger(lck, 1);
            AssertOpened(lck, true);
        }

        [Fact]
        public void DialsTurnAStepATapAndOpenOnTheirKey()
        {
            // Four positions per dial, so one step is a quarter turn of 90 degrees.
            LockRotateBase lck = PlaceLock<LockRotateBase>(2);
            lck.m_MaxKey = 4;
            lck.m_Key = new[] { 1, 3 };
            // Solving this lock should also remove Box from the bag, so Box is put in the bag
            // first.
            lck.m_DeleteItemNames = new[] { Box };
            Bag.GetItem(Box, false);
            Open(lck);

            TapTrigger(lck, 0, 1);
            Step(0.2f);
            // Adding 360 and taking the remainder normalises a negative angle: one step stored as
            // z = -90 reads as 270.
            Assert.Equal(270, (lck.m_Triggers[0].transform.localEulerAngles.z + 360) % 360, 1);
            AssertOpened(lck, false);
            // Two more taps move dial 1 from 1 to 3, which matches the key {1, 3}.
            TapTrigger(lck, 1, 1);
            AssertOpened(lck, true);
            Assert.False(Bag.ContainsItem(Box));
        }

        [Fact]
        public void DigitWheelsScrollAndOpenWhenTheLastDigitStops()
        {
            LockSliderText lck = PlaceLock<LockSliderText>(2);
            lck.m_Key = new[] { 1, 2 };
            lck.m_ItemSpace = 40;
            Open(lck);

            TapTrigger(lck, 0, 1);
            Step(0.2f);
            // Wheel 1 was tapped once, so its content has scrolled one item space of 40 up.
            Assert.Equal(40, lck.m_ContentTrans[1].anchoredPosition.y, 1);
            AssertOpened(lck, false);
            TapTrigger(lck, 1);
            AssertOpened(lck, true);
        }

        [Fact]
        public void PicturesCycleOnTapAndOpenOnTheirKey()
        {
            LockSpriteBase lck = PlaceLock<LockSpriteBase>(2);
            // Three pictures per trigger, so the picture index wraps after two taps past the
            // start.
            lck.m_Sprites = lck.m_Sprites.Take(3).ToArray();
            lck.m_Key = new[] { 2, 1 };
            Open(lck);
            Assert.Same(lck.m_Sprites[0], lck.m_Triggers[0].sprite);

            // Three taps on trigger 0 wrap it from 0 back to 0, and one tap sets trigger 1 to 1,
            // giving {0, 1}, which is wrong for the key {2, 1}.
            TapTrigger(lck, 0, 0, 0, 1);
            Assert.Same(lck.m_Sprites[0], lck.m_Triggers[0].sprite);
            AssertOpened(lck, false);
            // Two more taps set trigger 0 to picture 2, giving {2, 1}.
            TapTrigger(lck, 0, 0);
            AssertOpened(lck, true);
            Assert.Same(lck.m_Sprites[2], lck.m_Triggers[0].sprite);
        }

        [Fact]
        public void TilesSwapWithANeighbourOnlyAndOpenOnAnAcceptedLayout()
        {
            LockSwapSprite lck = PlaceLock<LockSwapSprite>(3);
            lck.m_Sprites = lck.m_Sprites.Take(3).ToArray();
            // Starting layout: trigger i shows sprite m_MyKey[i], so the triggers read 2,0,1. The
            // lock accepts either of the two strings in m_Key.
            lck.m_MyKey = new[] { 2, 0, 1 };
            lck.m_Key = new[] { "012", "120" };
            Open(lck);

            // Triggers 0 and 2 are not neighbours, so nothing swaps. Instead the selection moves
            // to trigger 2: trigger 0 returns to white and trigger 2 turns grey.
            TapTrigger(lck, 0, 2);
            Assert.Same(lck.m_Sprites[2], lck.m_Triggers[0].sprite);
            Assert.Equal(Color.white, lck.m_Triggers[0].color);
            Assert.Equal(Color.grey, lck.m_Triggers[2].color);
            // Trigger 1 is a neighbour of the selected trigger 2, so they swap, giving layout
            // 2,1,0. That layout is not accepted.
            TapTrigger(lck, 1);
            Assert.Same(lck.m_Sprites[1], lck.m_Triggers[1].sprite);
            AssertOpened(lck, false);
            // Swapping neighbours 0 and 1 gives 1,2,0, which is the accepted layout "120".
            TapTrigger(lck, 0, 1);
            AssertOpened(lck, true);
        }

        [Fact]
        public void JigsawPiecesStayWhereDroppedAndOpenWhenAllSitOnTheirPlaces()
        {
            LockJigsawBase lck = PlaceLock<LockJigsawBase>(2);
            lck.m_Tolerance = 10;
            // One drag item per trigger; each item's target position is set below.
            LockJigsawDragItem[] pieces = lck.m_Triggers.Select(t => t.gameObject.AddComponent<LockJigsawDragItem>()).ToArray();
            pieces[0].m_TargetPos = new Vector2(100, 0);
            pieces[1].m_TargetPos = new Vector2(0, -60);
            Open(lck);

            // The test expects each drag to move a piece by half its delta: 100 moves piece 0 to
            // 50, which is off its target, and -120 moves piece 1 to -60, which is on its target.
            Drag(pieces[0], 100, 0);
            Drag(pieces[1], 0, -120);
            Step(0.5f);
            Assert.Equal(new Vector2(50, 0), pieces[0].GetComponent<RectTransform>().anchoredPosition);
            // A piece dropped off its place stays draggable.
            Assert.True(lck.m_Triggers[0].raycastTarget);
            Assert.Equal(new Vector2(0, -60), pieces[1].GetComponent<RectTransform>().anchoredPosition);
            AssertOpened(lck, false);

            // A delta of 96 adds 48 and brings the piece to 98, which is 2 from its target and
            // within the tolerance of 10. The test expects the piece to snap to (100, 0), and with
            // both pieces placed the lock opens.
            Drag(pieces[0], 96, 0);
            AssertOpened(lck, true);
            Assert.Equal(new Vector2(100, 0), pieces[0].GetComponent<RectTransform>().anchoredPosition);
        }

        [Fact]
        public void SlidingBlocksAreStoppedByOthersAndOpenWhenTheTargetReachesItsCell()
        {
            // A 4 by 4 grid of 100-unit cells. Cell positions count from the top-left, so PosY
            // grows downwards.
            LockKlotskiBase lck = PlaceLock<LockKlotskiBase>(2);
            lck.m_SizeX = 4;
            lck.m_SizeY = 4;
            lck.m_GridSize = 100;
            LockKlotskiDragItem car = lck.m_Triggers[0].gameObject.AddComponent<LockKlotskiDragItem>();
            // The car fills row 1 in columns 0 to 1 and slides horizontally.
            car.m_PosY = 1;
            car.m_SizeX = 2;
            car.m_SizeY = 1;
            LockKlotskiDragItem block = lck.m_Triggers[1].gameObject.AddComponent<LockKlotskiDragItem>();
            // The block fills column 2 in rows 0 to 1. MoveType 1 makes it slide vertically.
            block.m_PosX = 2;
            block.m_SizeX = 1;
            block.m_SizeY = 2;
            block.m_MoveType = 1;
            lck.m_TargetItem = car;
            lck.m_TargetX = 2;
            lck.m_TargetY = 1;
            Open(lck);

            // The block sits in column 2 of the car's row, so the car cannot move and stays at
            // cell 0 with zero offset.
            Drag(car, 200, 0);
            Assert.Equal(0, car.m_PosX);
            Assert.Equal(Vector2.zero, car.GetComponent<RectTransform>().anchoredPosition);
            // The block is already in row 0, so dragging it upwards leaves it in row 0.
            Drag(block, 0, 250);
            Assert.Equal(0, block.m_PosY);
            AssertOpened(lck, false);

            // A downward drag of 160, which is 1.6 cells, moves the block to row 2 and leaves it
            // two grid sizes below its start. That frees row 1 in column 2.
            Drag(block, 0, -160);
            Assert.Equal(2, block.m_PosY);
            Assert.Equal(new Vector2(0, -200), block.GetComponent<RectTransform>().anchoredPosition);
            // A drag of 2.5 cells moves the car to column 2, the furthest a two-wide piece can go
            // in four columns. This is the target cell, so the lock opens.
            Drag(car, 250, 0);
            Assert.Equal(2, car.m_PosX);
            AssertOpened(lck, true);
        }
    }
}
