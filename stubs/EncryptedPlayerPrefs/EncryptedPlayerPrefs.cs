// Stand-in for EncryptedPlayerPrefs (written for this project from its callers): only the key list DataManager sets.
public static class EncryptedPlayerPrefs
{
	public static string[] keys;
}
