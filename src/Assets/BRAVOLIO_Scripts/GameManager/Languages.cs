/*
 * Language codes with fixed values 1, 2 and 6; other numbers name no member.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 语言
    /// </summary>
    public enum Languages
    {
        Simple = 1,
        English = 2,
        Japenese = 6
    }
}
