// Android stand-in: the device and the Kakao accounts, read from stubs/Android/accounts.json, which the
// server stand-in reads too. "signIn" names the account that Login signs in; every other user is that
// account's friend, playing the game ("app": true) or not.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace UnityEngine
{
	[DataContract]
	public class AccountsFile
	{
		[DataMember] public string signIn;
		[DataMember] public DeviceInfo device;
		[DataMember] public KakaoAccount[] users;

		public KakaoAccount Find(string userId) { return Array.Find(users, u => u.user_id == userId); }

		/// <summary>GAME_ACCOUNTS when it is set, else the nearest stubs/Android/accounts.json above the program.</summary>
		public static string DefaultPath()
		{
			string path = Environment.GetEnvironmentVariable("GAME_ACCOUNTS");
			for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); string.IsNullOrEmpty(path) && d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "stubs", "Android", "accounts.json");
				if (File.Exists(candidate)) path = candidate;
			}
			return path;
		}

		public static AccountsFile Load(string path)
		{
			using (FileStream fs = File.OpenRead(path))
				return (AccountsFile)new DataContractJsonSerializer(typeof(AccountsFile)).ReadObject(fs);
		}
	}

	[DataContract]
	public class DeviceInfo
	{
		[DataMember] public string bundleVersion;
		[DataMember] public string carrier;
		[DataMember] public string manufacturer;
		[DataMember] public string[] packages;
	}

	[DataContract]
	public class KakaoAccount
	{
		[DataMember] public string user_id;
		[DataMember] public string nickname;
		[DataMember] public string hashed_talk_user_id;
		[DataMember] public bool message_blocked;
		[DataMember] public bool app;
	}
}
