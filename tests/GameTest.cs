using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// Starts the game as the host does, on a fresh engine and a fresh save folder, and plays it frame by frame.
    /// A frame that logs an exception fails the test.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// Step rounds a time to whole frames of 1/30 s. For example, 1.1 s is 33 frames and 0.5 s
        /// is 15.
        /// </summary>
        protected const float Frame = 1f / 30;
        protected readonly List<string> Log = new List<string>();
        /// <summary>
        /// A new folder per test object, so no test sees another's save.
        /// </summary>
        protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "bravolio-test-" + Guid.NewGuid().ToString("N"));
        private string m_Exception;

        protected GameTest()
        {
            // Set before the first StartGame, so the game's first save already goes to this
            // folder.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
            Application.logMessageReceived += OnLog;
            StartGame();
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Engine.Reset();
            Directory.Delete(SaveFolder, true);
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            Log.Add(condition);
            // Only the first exception is kept. The failure message names it, not the ones that
            // follow.
            if (type == LogType.Exception && m_Exception == null) m_Exception = condition;
        }

        /// <summary>
        /// A fresh start of the game on the same save, up to its start window. As in a new process, no operation flag
        /// is left from before and TipManager's instance is made anew, as its static constructor does.
        /// </summary>
        protected void StartGame()
        {
            Engine.Reset();
            GameDataManager.ClearOperation();
            // The private static field is set by name. If it is renamed, GetField returns null and
            // SetValue throws.
            typeof(TipManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new GameObject("TipManager").AddComponent<TipManager>());
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            new GameObject("GameManager").AddComponent<GameManager>();
            // Window returns null until a WindowManager exists, so the start window is checked for
            // null first.
            StepUntil(() => Window<Window_Start>(WindowName.Window_Start) != null && Window<Window_Start>(WindowName.Window_Start).isActiveAndEnabled);
        }

        protected static T Window<T>(WindowName name) where T : WindowBase
        {
            return WindowManager.Instance == null ? null : WindowManager.Instance.GetWindow<T>(name);
        }

        protected static Window_Bag Bag { get { return Window<Window_Bag>(WindowName.Window_Bag); } }

        protected static bool IsOpen(WindowName name)
        {
            WindowBase window = Window<WindowBase>(name);
            return window != null && window.gameObject.activeInHierarchy;
        }

        protected void Step(float seconds = Frame)
        {
            // At least one frame is always stepped. Step(0.01f) rounds to 0 frames and still steps
            // 1.
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)); i++)
            {
                Engine.Step(Frame);
                // Checked after every frame, so the test fails on the frame that threw.
                Assert.True(m_Exception == null, m_Exception);
            }
        }

        protected void StepUntil(Func<bool> condition, float maxSeconds = 30)
        {
            for (float t = 0; !condition(); t += Frame)
            {
                // The condition is tested before stepping, so one already true takes no frames. 30
                // s is about 900 frames.
                Assert.True(t < maxSeconds, "not reached in " + maxSeconds + " s");
                Step();
            }
        }

        /// <summary>A tap on a button wired to that method, as the host's "Object.Method [argument]".</summary>
        protected void Tap(string objectName, string method, object argument = null)
        {
            GameObject go = GameObject.Find(objectName);
            Assert.True(go != null, objectName + " is not shown");
            go.SendMessage(method, argument);
            // An exception logged inside the handler fails the test right there.
            Assert.True(m_Exception == null, m_Exception);
        }

        /// <summary>Starts the level of that index (0 is level 1) from the start window, as two taps on its button do.</summary>
        protected MissionBase StartLevel(int index)
        {
            Window<Window_Start>(WindowName.Window_Start).Btn_MissionSelect(index);
            Window<Window_Start>(WindowName.Window_Start).Btn_MissionSelect(index);
            Step();
            return MissionManager.Instance.m_MissionNow;
        }
    }
}
