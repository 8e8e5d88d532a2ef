/*
 * Holds fixed game-wide settings as static fields on a MonoBehaviour, so they are read through the
 * class name without any instance. The settings cover chat text speed, ad cooldown, reward and
 * daily cap, and the rating delay, along with ad, store, review and more-games page addresses.
 */
using UnityEngine;

namespace BRAVOLIO
{
	public class AppConst : MonoBehaviour
	{
		// 聊天速度
		public static readonly float ChatSpeed = 0.075f;
		// 广告cd
		public static readonly int NormalAdCd = 180;
		// 广告奖励
		public static readonly int AdReward = 1;
		// 广告上限
		public static readonly int AdMaxCount = 20;
		// 评分天数
		public static readonly int Evaluate = 3;
		// 广告地址，分国际版和国内版
		public static readonly string AdUrlCN = "http://api.xyx.studio.example/littlegame.php?gameid=78";
		public static readonly string AdUrl = "http://api.xyx.games.example/littlegame.php?gameid=78";
		// 广告地址
		public static readonly string[] AdUrls = { "http://www.studio-cn.example/game/dreambreaker/",
		"https://play.google.com/store/apps/details?id=com.example.room14.ggplay",
		"http://www.studio-cn.example/game/scrollescape/",
		"http://www.studio-cn.example/game/candyescape/",
		"http://www.studio-cn.example/game/fullmooncase/",
		"http://www.studio-cn.example/game/planc/"
		};
		// 退出游戏界面url
		public static readonly string quitUrl = "https://api.xyx.studio.example/littlegametime.php?gameid=76&time=true";
		// 广告调用key
		public static readonly string UnityRewardPlaceId = "rewardedVideo";
		// Tap Tap点赞
		public static readonly string LikeTapUrl = "https://www.taptap.com/app/000000/review";
		// Gp点赞
		public static readonly string LikeUrl = "https://play.google.com/store/apps/details?id=com.example.takeout.ggplay";
		// Tap Tap 其他游戏地址
		public static string MoreGameTapUrl = "https://www.taptap.com/developer/00000";
		// Gp 其他游戏地址
		public static string MoreGameUrl = "https://play.google.com/store/apps/developer?id=Example%20Studio";
	}
}
