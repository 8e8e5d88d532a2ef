/*
 * Loads the game's asset bundles from a per-platform folder under StreamingAssets and hands out
 * assets and scenes from them. Init builds that folder path and must run before any load.
 * LoadAssetBundleAsync starts a request, and Update moves it into the loaded table once it
 * finishes; LoadAssetBundle instead loads synchronously straight into that table. LoadAsset,
 * LoadAssetAsync, LoadLevel and LoadLevelAsync work only for bundles already in the loaded table,
 * and IsLoadAssetBundle lets callers poll until no request is pending. The single instance lives
 * as a component on the GameManager object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class AssetBundleManager : MonoBehaviour
    {
        private static AssetBundleManager m_Instance;
        /// <summary>
        /// Created lazily on first access by adding the component to GameManager's object, so
        /// GameManager.Instance must already be set; GameManager's Awake assigns it before anything
        /// else.
        /// </summary>
        public static AssetBundleManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Bundles ready for use, keyed by enum value. A key appears here only after its load has
        /// finished.
        /// </summary>
        private Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();

        /// <summary>
        /// In-flight async loads. A key sits in at most one of the two tables at a time, because
        /// both load methods check both tables before starting.
        /// </summary>
        private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();
        public const string AssetBundlesFolderName = "AssetBundles";

        private string m_LoadingAssetPath;


        public bool IsLoadAssetBundle { get { return m_AssetBundleRequests.Count > 0; } }
        private AssetBundleManifest m_AssetBundleManifest;

        /// <summary>
        /// Maps the running platform to the subfolder and manifest-bundle name used under
        /// AssetBundles. Editor and player on the same desktop OS share a name, and any other
        /// platform yields null.
        /// </summary>
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return "Android";
                case RuntimePlatform.IPhonePlayer: return "iOS";
                case RuntimePlatform.WebGLPlayer: return "WebGL";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer: return "Windows";
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer: return "OSX";
                default: return null;
            }
        }

        /// <summary>
        /// Looks only in the loaded table, so a bundle whose async request is still pending reports
        /// false.
        /// </summary>
        public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
        {
            LoadedAssetBundle = null;
            if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
            {
                return false;
            }
            return true;
        }

        public void Init()
        {
            // Example: on Android this builds <streamingAssetsPath>/AssetBundles/Android/. The
            // trailing slash lets bundle names be appended below by plain concatenation.
            m_LoadingAssetPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesFolderName);
            m_LoadingAssetPath = Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
            // The manifest lives in a bundle named after the platform folder itself, e.g.
            // .../Android/Android.
            m_AssetBundleManifest = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName()).LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        }

        /// <summary>
        /// Returns null when the bundle is already loaded and the existing request when one is
        /// already running, so repeated calls never open the same file twice.
        /// </summary>
        public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
        {
            if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
            {
                return null;
            }

            AssetBundleCreateRequest request;
            if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
            {
                return request;
            }

            // The enum value's name is used as the bundle's file name.
            request = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName);

            m_AssetBundleRequests.Add(assetBundleName, request);
            return request;
        }

        /// <summary>
        /// Loads synchronously. If an async request for the same bundle is pending, it returns
        /// without loading, and the bundle becomes usable only after Update collects that request.
        /// </summary>
        public void LoadAssetBundle(AssetBundleNames assetBundleName)
        {
            if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
            {
                return;
            }

            AssetBundleCreateRequest request;
            if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
            {
                return;
            }

            AssetBundle assetBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);

            m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(assetBundle));
        }

        private void Update()
        {
            // Finished keys are gathered first and removed after the loop, because removing from a
            // Dictionary while enumerating it throws.
            List<AssetBundleNames> removeKeys = new List<AssetBundleNames>();
            foreach (KeyValuePair<AssetBundleNames, AssetBundleCreateRequest> request in m_AssetBundleRequests)
            {
                if (!request.Value.isDone)
                {
                    continue;
                }
                // Moving each finished request here is what makes IsLoadAssetBundle drop to false
                // once the last one completes.
                m_LoadedAssetBundles.Add(request.Key, new LoadedAssetBundle(request.Value.assetBundle));
                removeKeys.Add(request.Key);
            }
            for (int i = 0; i < removeKeys.Count; i++)
            {
                m_AssetBundleRequests.Remove(removeKeys[i]);
            }
        }
        /// <summary>
        /// Logs an error and returns null only when the bundle is not loaded. A missing asset
        /// inside a loaded bundle returns whatever the bundle's LoadAsset gives, with no log.
        /// </summary>
        public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
        {
            LoadedAssetBundle bundle;
            if (GetLoadedAssetBundle(AssetBundleName, out bundle))
            {
                return bundle.m_AssetBundle.LoadAsset<T>(AssetName);
            }
            else
            {
                Debug.LogError("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns null when the bundle is not loaded. Otherwise it returns an operation wrapping
        /// the bundle's async load request and the optional callback.
        /// </summary>
        public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : UnityEngine.Object
        {
            LoadAssetOperationBase operation = null;
            LoadedAssetBundle bundle;
            if (GetLoadedAssetBundle(AssetBundleName, out bundle))
            {
                operation = new LoadAssetOperation(bundle.m_AssetBundle.LoadAssetAsync<T>(AssetName), CallBack);
            }
            return operation;
        }

        /// <summary>
        /// The bundle check only gates the call. The scene itself is loaded by name through
        /// SceneManager, which can find scenes from loaded scene bundles.
        /// </summary>
        public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
        {
            if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
            {
                SceneManager.LoadScene(LevelName, LoadMode);
            }
            else
            {
                Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
            }
        }

        /// <summary>
        /// Logs and returns null when the bundle is not loaded. Otherwise the returned
        /// LoadLevelOperation receives the scene name, load mode and callback.
        /// </summary>
        public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single, System.Action CallBack = null)
        {
            LoadOperationBase operation = null;
            if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
            {
                operation = new LoadLevelOperation(LevelName, LoadMode, CallBack);
            }
            else
            {
                Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName.ToString());
            }
            return operation;
        }
    }
}
