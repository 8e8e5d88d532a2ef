// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): assets, asset bundles read from folders,
// asynchronous operations, WWW and scene loading. Art is a blank placeholder; a prefab is a blank placeholder object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }

        public string text { get { return m_Text; } }
    }

    /// <summary>A blank picture.</summary>
    public sealed class Sprite : Object
    {
        /// <summary>
        /// Always 100 by 100 at the origin, where Unity gives the sprite's area in its texture.
        /// </summary>
        public Rect textureRect { get { return new Rect(0, 0, 100, 100); } }
    }

    /// <summary>A blank sound.</summary>
    public sealed class AudioClip : Object
    {
    }

    public class AssetBundleManifest : Object { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        private Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_Done; } }

        /// <summary>Raised when the operation is done, whatever became of the objects; a late handler is called at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            m_Done = true;
            if (m_Completed != null) m_Completed(this);
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;

        public AssetBundle assetBundle { get { return m_Done ? m_Bundle : null; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Done ? m_Asset : null; } }
    }

    /// <summary>
    /// A bundle is what lies at its path: a folder of asset files, or an empty file where every asset is a placeholder.
    /// The file named after its folder is the platform manifest.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        private string m_Path;
        private bool m_IsFolder;
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { m_Path = path, m_IsFolder = Directory.Exists(path), name = Path.GetFileName(path) };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // The bundle is opened at once; only the completion waits for the next frame, whereas
            // Unity loads in the background.
            AssetBundleCreateRequest request = new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) };
            Engine.NextFrame(request.Complete);
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            string key = type.Name + "/" + name;
            Object asset;
            if (m_Assets.TryGetValue(key, out asset)) return asset;
            if (type == typeof(TextAsset))
            {
                string file = m_IsFolder ? Directory.GetFiles(m_Path).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name) : null;
                asset = file != null ? new TextAsset(File.ReadAllText(file)) : m_IsFolder ? null : new TextAsset();
            }
            else if (type == typeof(GameObject))
            {
                // Any name yields a placeholder prefab, where Unity returns null for an asset the
                // bundle does not hold.
                asset = Engine.NewPrefab(name);
            }
            else if (!type.IsAbstract && !typeof(Component).IsAssignableFrom(type))
            {
                // Any other concrete non-component type likewise gets a fresh instance whatever
                // the name; Unity would return null for a missing asset.
                asset = (Object)Activator.CreateInstance(type, true);
            }
            if (asset != null) asset.name = name;
            m_Assets[key] = asset;
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            AssetBundleRequest request = new AssetBundleRequest { m_Asset = LoadAsset<T>(name) };
            Engine.NextFrame(request.Complete);
            return request;
        }
    }

    /// <summary>A real HTTP GET that a coroutine can wait on.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task<string> m_Task;

        public WWW(string url)
        {
            this.url = url;
            m_Task = s_Client.GetStringAsync(url);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string text { get { return m_Task.IsCompletedSuccessfully ? m_Task.Result : ""; } }

        public string error
        {
            get
            {
                if (!m_Task.IsCompleted || m_Task.IsCompletedSuccessfully) return null;
                return m_Task.Exception == null ? "Cancelled" : m_Task.Exception.GetBaseException().Message;
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>No scene is shipped: loading one is loading a blank scene.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Additive loading does nothing here, where Unity adds the named scene on top of the
            // open ones.
            if (mode != LoadSceneMode.Single) return;
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                // Only the destroying half of a single load happens: root objects not marked
                // DontDestroyOnLoad are destroyed and no scene content is created.
                if (go.transform.parent == null && !go.m_DontDestroyOnLoad && !go.m_Destroyed) Object.Destroy(go);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.NextFrame(() =>
            {
                LoadScene(sceneName, mode);
                operation.Complete();
            });
            return operation;
        }
    }
}
