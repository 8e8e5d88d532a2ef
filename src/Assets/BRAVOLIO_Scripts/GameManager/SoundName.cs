/*
 * Sound clip names; a value's ToString is the name looked up in the sound bundle, so renaming a
 * member changes which clip is asked for.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 音效名称（与音频文件名相同）
    /// </summary>
    public enum SoundName
    {
        Bgm_Normal,
        common_button,
        common_failed,
        common_pickup,
        common_success,
        common_use,
        effect_BigmomHappy,
        effect_BigmomHelpless,
        effect_BigmomPain,
        effect_BigmomRough,
        effect_Car,
        effect_ChildCry,
        effect_CrowCalled,
        effect_Dance,
        effect_DanceShort,
        effect_GlassBroken,
        effect_Impact,
        effect_ManSurprised,
        effect_Motor,
        effect_Plane,
        effect_Whistle,
        effect_cxk,
        effect_wind,
        /// <summary>
        /// Some members use non-ASCII identifiers; each must still match its clip name exactly.
        /// </summary>
        effect_商人,
        effect_大妈打架,
        effect_惨叫,
        effect_打拳,
        effect_打雷,
        effect_海浪,
        effect_男人生气,
        effect_男生跪地,
        effect_龙卷风
    }
}
