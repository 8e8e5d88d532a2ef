/*
 * Operation name strings, each equal to its own member name. Constants are copied into the code
 * that uses them at compile time, so changing a value means rebuilding every user, and each must
 * stay distinct from the others.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 操作名称（第11、12关）
    /// </summary>
    public static class OperationName
    {
        public const string AudienceOver = "AudienceOver";
        public const string BigMomSlip = "BigMomSlip";
        public const string BigMomThrow = "BigMomThrow";
        public const string BigMomWasArrested = "BigMomWasArrested";
        public const string BlackStone = "BlackStone";
        public const string BlueStone = "BlueStone";
        public const string CxkDance = "CxkDance";
        public const string CxkSing = "CxkSing";
        public const string GetM11LuWeiCaoDian = "GetM11LuWeiCaoDian";
        public const string RedStone = "RedStone";
        public const string SetM12BianFu = "SetM12BianFu";
        public const string WhiteStone = "WhiteStone";
    }
}
