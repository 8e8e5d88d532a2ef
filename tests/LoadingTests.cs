/*
 * Checks the loading services the levels rely on: AssetBundleManager's asynchronous and direct
 * asset loads and its additive and single scene loads. It also covers HttpRequestManager's
 * decoding of a reply into Reply and named coroutines on CoroutineManager and on a level. Each
 * test drives frames with Step or StepUntil from GameTest. The HTTP test serves its own reply from
 * a local TcpListener.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// Target of the decoded HTTP reply. The test's JSON body has the keys Version and Url,
    /// matching these public fields.
    /// </summary>
    [Serializable]
    public class Reply
    {
        public int Version;
        public string Url;
    }

    public class LoadingTests : GameTest
    {
        [Fact]
        public void AssetLoadsOnALaterFrameAndCallsBack()
        {
            UnityEngine.Object loaded = null;
            LoadAssetOperationBase operation = AssetBundleManager.Instance.LoadAssetAsync<TextAsset>(AssetBundleNames.gcwgamedatas, "TipConfig", asset => loaded = asset);
            // The load is not done when the call returns. It finishes within 1 of stepping, and by
            // then the callback has stored the asset.
            Assert.False(operation.IsDone);
            StepUntil(() => operation.IsDone, 1);
            Assert.Contains("\"1_1\"", ((TextAsset)loaded).text);
            // An enum value with no bundle behind it, 99, gives null instead of an operation.
            Assert.Null(AssetBundleManager.Instance.LoadAssetAsync<TextAsset>((AssetBundleNames)99, "TipConfig"));

            // A second manager on a new object calls Init and then LoadAssetBundle, after which
            // LoadAsset returns the asset in the same call.
            AssetBundleManager other = new GameObject("Loader").AddComponent<AssetBundleManager>();
            other.Init();
            other.LoadAssetBundle(AssetBundleNames.gcwgamedatas);
            Assert.Contains("\"1_1\"", other.LoadAsset<TextAsset>(AssetBundleNames.gcwgamedatas, "TipConfig").text);
        }

        [Fact]
        public void SceneLoadCallsBackAfterAddingNothingOrStartingAfresh()
        {
            int calls = 0;
            // After the additive load the callback has run once and Window_Start is open.
            LoadOperationBase additive = AssetBundleManager.Instance.LoadLevelAsync(AssetBundleNames.gcwprefabs, "Main", LoadSceneMode.Additive, () => calls++);
            StepUntil(() => additive.IsDone, 1);
            Assert.Equal(1, calls);
            Assert.True(IsOpen(WindowName.Window_Start));

            // The unknown bundle returns null and writes a log line starting "There is no
            // AssetBundle".
            Assert.Null(AssetBundleManager.Instance.LoadLevelAsync((AssetBundleNames)99, "Main"));
            Assert.Contains(Log, line => line.StartsWith("There is no AssetBundle"));

            // The single-mode load leaves no GameManager or Window_Start object, and calls
            // reaching 2 shows its callback ran too.
            LoadOperationBase single = AssetBundleManager.Instance.LoadLevelAsync(AssetBundleNames.gcwprefabs, "Main", LoadSceneMode.Single, () => calls++);
            StepUntil(() => single.IsDone, 1);
            Assert.Equal(2, calls);
            Assert.Null(GameObject.Find("GameManager"));
            Assert.Null(GameObject.Find("Window_Start"));
            Step(1);
        }

        [Fact]
        public void HttpReplyIsDecodedAndAFailureGivesAnEmptyReplyOnlyWhenAsked()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            Task.Run(() =>
            {
                using (TcpClient client = server.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                {
                    // Reads the request headers up to the blank line, then answers with the JSON
                    // encoded as Base64. Content-Length is the Base64 string's length, since each
                    // of its characters is one ASCII byte.
                    while (reader.ReadLine() != "") { }
                    string body = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"Version\":7,\"Url\":\"http://x\"}"));
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    client.GetStream().Write(reply, 0, reply.Length);
                }
            });
            // A listener started and stopped at once leaves a local port with nothing listening,
            // so requests to closedUrl fail.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            string closedUrl = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/";
            closed.Stop();

            Reply got = null, empty = null;
            bool quiet = true;
            HttpRequestManager.Instance.Request<Reply>("http://127.0.0.1:" + port + "/", reply => got = reply);
            HttpRequestManager.Instance.Request<Reply>(closedUrl, reply => quiet = false);
            HttpRequestManager.Instance.Request<Reply>(closedUrl, reply => empty = reply, true);
            // Runs at least 30 rounds of 10 ms, so the failing request without the flag has time
            // to call back if it would. It then goes on, up to 500 rounds, until both got and
            // empty are set.
            for (int i = 0; i < 30 || (i < 500 && (got == null || empty == null)); i++)
            {
                Thread.Sleep(10);
                Step();
            }
            server.Stop();

            Assert.Equal(7, got.Version);
            Assert.Equal("http://x", got.Url);
            // The failure with the third argument true calls back with an empty Reply (Version 0).
            // Without that argument the callback never ran, so quiet stays true.
            Assert.Equal(0, empty.Version);
            Assert.True(quiet);
        }

        [Fact]
        public void NamedCoroutineReplacesItsNamesakeAndStopsWhenRemoved()
        {
            MissionBase mission = StartLevel(0);
            // The same checks run on the global CoroutineManager and on the level's own coroutine
            // methods.
            var owners = new (Action<string, IEnumerator> Add, Action<string> Remove)[]
            {
                (CoroutineManager.Instance.AddCoroutine, CoroutineManager.Instance.RemoveCoroutine),
                (mission.AddCoroutine, mission.RemoveCoroutine)
            };
            foreach (var owner in owners)
            {
                int[] ticks = new int[2];
                owner.Add("Tick", Count(ticks, 0));
                owner.Add("Tick", Count(ticks, 1));
                Step(3 * Frame);
                // After three frames the first Tick has run once, its first step when added,
                // before the second one replaced it. The second ran once when added and then in
                // each of the three frames, giving 4. After Remove, neither count moves.
                Assert.Equal(new[] { 1, 4 }, ticks);
                owner.Remove("Tick");
                Step(3 * Frame);
                Assert.Equal(new[] { 1, 4 }, ticks);
            }
        }

        /// <summary>
        /// Adds one to ticks[index] on each resume and yields, forever, until stopped.
        /// </summary>
        private static IEnumerator Count(int[] ticks, int index)
        {
            while (true)
            {
                ticks[index]++;
                yield return null;
            }
        }
    }
}
