// The scenes the game loads by name, each built in code by the host.
public static partial class Scenes
{
	public static void Register()
	{
		RegisterNewGame();
		RegisterLegacyGame();
		RegisterOldMenu();
	}

	static partial void RegisterNewGame();
	static partial void RegisterLegacyGame();
	static partial void RegisterOldMenu();
}
