/*
 * Groups named string values in one static class. They are declared as public static fields, not
 * const or readonly, so they are assigned when the class is first used and can be reassigned at
 * runtime. The values are opaque fixed strings: code that refers to them only needs each name to
 * keep yielding the same string, so editing a value makes any lookup by the old string stop
 * matching.
 */
using UnityEngine;

public static class SaveDataKeys
{
	public static string GENERAL_DATA = "riRMoP1by2QpSB3b2P0a";
	public static string STATS_DATA = "9G6bvk6nQzxImXNo4qEk";
	public static string RANK_MISSION_DATA = "9Ox8S2bndXoaMDf0uMvP";
	public static string SKIN_DATA = "DmbqMCgUkLws5xnUCGML";
	public static string THEME_DATA = "RqqZQIGQiaeyoHNzgJdP";
	public static string POWERUP_DATA = "aTmlOS8hlh71Ztx01Zti";
	public static string LOCAL_LEADERBOARDS_DATA = "mF5GKkr0tp9i19dl2PdG";
	public static string RARE_BUTTERFLIES_DATA = "S2S1XOo9LYHuEu0mYwG0";
	public static string GIFT_DATA = "E9UpEqSdIjL9P9jnXhEt";
	public static string IAP_DATA = "cXGnHHSunZTvFJHppfST";
	public static string FACEBOOK_DATA = "9tQRhtbjL5h2yvGjJb69";
	public static string FRIEND_VISIT_DATA = "869rod78lVwnqbFxvy8D";
	public static string ACHIEVEMENT_DATA = "2QD0rRQorOC6IVl07hS4";
    public static string DS_DATA = "WWa1ar7tv5Cm0qWdejm7";
	public static string VUNGLE_DATA = "qnNkdnywHLXCBaUlwXtP";

	/// <summary>
	/// The GENERAL_ names share a prefix with GENERAL_DATA above, but the code makes no link
	/// between them beyond the names.
	/// </summary>
	public static string GENERAL_FIRST_RUN = "lNkL38ui6Qj9ke2hEbfX";
	public static string GENERAL_MUSIC_ON = "KHkWonPCAYsvNrBriyMy";
	public static string GENERAL_SOUND_ON = "tABVngHIvDVccTTEKpdW";
	public static string GENERAL_SHOW_TUTORIAL = "dSdYPPKNMRWm7o7Z13k6";
	public static string GENERAL_BUTTERFLY_STACK = "EPhJEmFNfY7HU1DEcP1k";
	public static string GENERAL_GEM_STACK = "VXeaKb43ud3PNCXc50Hf";
	public static string GENERAL_BUTTERFLY_MULTIPLIER = "up6KvpJPSFJDfHWgzPH8";

	public static string RANK_LEVEL = "dQLCnDF3T8qBGVTWB0Jy";

	public static string CURRENT_THEME_ID = "byygAe2IpTfx4CGiGTUK";
	
	public static string RARE_BUTTERFLY_LAST_PICKUP_TIME = "o9pHMECPaL6GvY7wB0oW";
	
	public static string LAST_GIFT_SEND_TIME = "7aMQyGncdQnW8qn6LUeT";
    public static string TODAYS_GIFT_RECIEVERS = "Vko1uM4ZF3nNTvBhWsWf";
	public static string UNOBTAINED_GIFTS = "XZK2T0oyHSiRKnLqQyyD";
	
	public static string FACEBOOK_LIKE = "dNYMYkYkEQiOaxBTppPL";

    public static string DS_NEWSLETTER_SIGNUP = "rbTEQQTBP17TWmP3XCxP";
    public static string DS_MORE_GAMES = "o3OuAzQrsdafWBLZEJP0";

	public static string VUNGLE_REWARD_DATE = "BvPTasXZtSHV6EJQmaMR";
}
