/// <summary>
/// Text used as analytics event names, parameter keys and values. For example, when a level ends
/// LevelSceneController sends COINS_COLLECTED with the coin count, or ALL_PARTS_UNLOCKED with
/// COMPLETE. The fields are static but not readonly. The recorded text is exactly these strings, so
/// editing one changes what is logged.
/// </summary>
public static class LEGOFlurryEventNames {
	public static string	TAP_PLAY_BTN = "Tap Play Button";
	public static string	TAP_TROPHY_BTN = "Tap Trophy Button";
	public static string	TAP_SETTINGS_BTN = "Tap Settings Button";
	public static string	RESET_GAME = "Reset Game";
	public static string	LEGACY_GAME = "Legacy Game";
	public static string	TAP_REMOVE_BRICK_BUTTON = "Tap Remove Brick Button";
	public static string	CHOOSE_VEHICLE_PART = "Choose Vehicle Part";
	public static string	BUILD_VEHICLE_SCENE = "Build Vehicle Scene";
	public static string	BUILD_TROPHY_SCENE = "Build Trophy Scene";
	public static string	DRIVING_SCENE = "Driving Scene";
	public static string	STATUS = "Status";
	public static string	COMPLETE = "Complete";
	public static string	CANCELED = "Canceled";
	public static string	TROPHY = "Trophy";
	public static string	COINS_COLLECTED = "Coins Collected";
	public static string	ALL_PARTS_UNLOCKED = "All Vechicle Parts Unlocked";
	public static string	CAR_BODY = "Body";
	public static string	CAR_WHEELS = "Wheels";
	public static string	CAR_FRONT = "Front";
	public static string	CAR_BACK = "Back";
}
