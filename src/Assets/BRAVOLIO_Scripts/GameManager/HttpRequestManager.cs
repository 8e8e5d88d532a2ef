/*
 * Fetches a URL with WWW on a coroutine, expects the body as Base64-encoded UTF-8 JSON, and passes
 * the object parsed into T to a callback. On an error the callback receives a fresh empty T only
 * when FailedToDo is true; otherwise it is not called.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;

namespace BRAVOLIO
{
    public class HttpRequestManager : MonoBehaviour
    {
        private static HttpRequestManager m_Instance;
        public static HttpRequestManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
                }
                return m_Instance;
            }
        }

        public void Request<T>(string url, System.Action<T> finishCallBack = null, bool FailedToDo = false)
        {
            StartCoroutine(RequestCoroutine<T>(url, finishCallBack, FailedToDo));
        }

        private IEnumerator RequestCoroutine<T>(string url, System.Action<T> finishCallBack, bool FailedToDo)
        {
            WWW request = new WWW(url);
            yield return request;
            // Success means the request finished with no error text. Anything else takes the
            // fallback branch.
            if (request.isDone && string.IsNullOrEmpty(request.error))
            {

                // Convert.FromBase64String throws FormatException when the body is not valid
                // Base64, which ends the coroutine before the callback runs.
                byte[] decbuff = Convert.FromBase64String(request.text);//对服务器返回结果进行Base64解码
                string json = Encoding.UTF8.GetString(decbuff);//返回对应字符编码的string
                Debug.Log(string.Format("Receive:{0}", json));
                T tResult = JsonUtility.FromJson<T>(json);
                if (finishCallBack != null)
                {
                    finishCallBack(tResult);
                }
            }
            else//得不到数据的情况下,返回空的实例
            {
                if (FailedToDo)
                {
                    Type type = typeof(T);//得到T的类型信息
                    // Creates T through reflection, looked up by full name in T's own assembly,
                    // using its parameterless constructor.
                    T tResult = (T)type.Assembly.CreateInstance(type.FullName);//创建一个对应类型T的空的实例,
                    if (finishCallBack != null)
                    {
                        finishCallBack(tResult);
                    }
                }

            }
            request.Dispose();
        }
    }
}
