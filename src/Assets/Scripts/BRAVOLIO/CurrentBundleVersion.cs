/*
 * The version string is a mutable static field, not a constant.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 当前的版本号
    /// </summary>
    public static class CurrentBundleVersion
    {
        public static string version = "1.0";
    }
}
