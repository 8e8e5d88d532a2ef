/*
 * Item name strings, each equal to its own member name. As constants they are copied into callers
 * at compile time, so a changed value needs its users rebuilt.
 */
namespace BRAVOLIO
{
    /// <summary>
    /// 背包道具名称（第11、12关）
    /// </summary>
    public static class BagItemName
    {
        public const string M11BaiSeShiTou = "M11BaiSeShiTou";
        public const string M11HeSeShiTou = "M11HeSeShiTou";
        public const string M11HongSeShiTou = "M11HongSeShiTou";
        public const string M11LanSeShiTou = "M11LanSeShiTou";
        public const string M11LuWei = "M11LuWei";
        public const string M11LuWeiCaoDian = "M11LuWeiCaoDian";
        public const string M12BianFu = "M12BianFu";
        public const string M12HuaTong = "M12HuaTong";
        public const string M12LanQiu = "M12LanQiu";
        public const string M12ShuiPing = "M12ShuiPing";
    }
}
