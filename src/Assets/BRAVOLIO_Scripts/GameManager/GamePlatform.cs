/*
 * Release platforms; the two spellings of the first share value 0, so they compare equal and
 * Google is 1.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 发行平台
    /// </summary>
    public enum GamePlatform
    {
        Taptap,
        TapTap = Taptap,
        Google,
        Ios,
        MaoZhua,
        Oppo,
        Vivo,
        P233,
        P3839,
        P360GameHall,
        Win
    }
}
