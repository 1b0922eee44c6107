/*
 * Treats the device as rooted if any of ten fixed su or Superuser.apk paths exists, stopping at
 * the first one found.
 */
using System.IO;

public static class RootChecker
{
	private static readonly string[] Paths =
	{
		"/system/app/Superuser.apk", "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/xbin/su",
		"/data/local/bin/su", "/system/sd/xbin/su", "/system/bin/failsafe/su", "/data/local/su", "/su/bin/su"
	};

	public static bool IsRootedDevice()
	{
		foreach (var path in Paths)
		{
			if (File.Exists(path))
			{
				return true;
			}
		}
		return false;
	}
}
