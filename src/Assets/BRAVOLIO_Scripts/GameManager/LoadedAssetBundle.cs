/*
 * Holds a loaded AssetBundle, given to the constructor and kept in a public field.
 */
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 已加载的资源包
    /// </summary>
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;

        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
        }
    }
}
