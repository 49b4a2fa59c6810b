/*
 * Logs the configured database path and returns false; nothing is uploaded.
 */
using syvelin;
using Storage = syvelin.Storage;

public class AccountsAPI
{
	public static bool SaveAccountsToCloud()
	{
		bool ret = false;
		UnityEngine.Debug.Log(syvelin.Storage.Data.Setting.pathDb);
        return ret;
	}

}
