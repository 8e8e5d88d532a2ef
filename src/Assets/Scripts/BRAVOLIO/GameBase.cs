/*
 * Shared MonoBehaviour base that keeps named coroutines, runs delayed callbacks, caches the bag
 * window and toggles whether the loading background image receives pointer raycasts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    //游戏各个脚本的基类
    public class GameBase : MonoBehaviour
    {
        protected Window_Bag Bag;
        /// <summary>
        /// Maps a name to its coroutine. AddCoroutine first stops and drops any entry with the same
        /// name, so Add never meets a duplicate key and each name holds at most one coroutine
        /// started through it.
        /// </summary>
        private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

        public void AddCoroutine(string name, IEnumerator action)
        {
            RemoveCoroutine(name);
            Coroutine coroutine = StartCoroutine(action);
            m_Coroutines.Add(name,coroutine);
        }

        public void RemoveCoroutine(string name)
        {
            if (m_Coroutines.TryGetValue(name, out Coroutine coroutine))
            {
                StopCoroutine(coroutine);
                m_Coroutines.Remove(name);
            }
        }
        
        //延迟一秒开始协程
        public void DelayStart(Action Action)
        {
            StartCoroutine(Delay(Action));
        }

        //延迟开始协程
        public void DelayStart(float Time,Action Action)
        {
            StartCoroutine(Delay(Time,Action));
        }

        IEnumerator Delay(Action Action)
        {
            // Fixed one-second wait; the other overload takes the wait time as a parameter.
            yield return new WaitForSeconds(1);
            Action.Invoke();
        }
        IEnumerator Delay(float Time,Action Action)
        {
            yield return new WaitForSeconds(Time);
            Action.Invoke();
        }

        public void GetBag()
        {
            Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public void ScreenTouch(bool value)
        {
            // True makes the loading background image a raycast target for pointer events, and
            // false lets them pass it.
            UIRoot.Instance.m_LoadingBg.raycastTarget = value;
        }
    }
}
