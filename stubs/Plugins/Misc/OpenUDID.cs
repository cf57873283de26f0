// Stand-in for the OpenUDID plugin: a device id that stays the same on this machine for this user.
using System;
using System.Security.Cryptography;
using System.Text;

public class OpenUDID
{
	static string sUDID;

	// 32 hex digits hashed from the machine and user names.
	public static string GetUDID()
	{
		if (sUDID == null)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
			sUDID = Convert.ToHexString(hash).ToLowerInvariant();
		}
		return sUDID;
	}
}
