using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class LihServerCommunication
{
	public static LihServerCommunication Instance { get; } = new LihServerCommunication();

	/// <summary>
	/// The server's address without a trailing slash; the host sets it.
	/// </summary>
	public static string lihServerMain;

	public static string Md5(string text)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}

	/// <summary>
	/// Md5 of the values joined in key order.
	/// </summary>
	public string MakeHash(SortedDictionary<string, string> parameters)
	{
		return Md5(string.Concat(parameters.Values));
	}
}
