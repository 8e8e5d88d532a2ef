/*
 * Names of the asset bundles that loads are asked for, numbered from zero.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 资源包名称（与资源包文件名相同）
    /// </summary>
    public enum AssetBundleNames : int
    {
        gcwgamedatas,
        gcwprefabs,
        gcwtextures,
        gcwsounds
    }
}
