// Android stand-in: the game's activity (UnityPlayer.currentActivity) and the billing module. It
// answers every call NativeManager makes the way the plug-in does: a value for the getters, and for
// the actions a callback by UnitySendMessage, on a later frame, to the object SetNativeGameObject named.
// Sign-in is not rebuilt: Login succeeds for the account accounts.json names, and fails when it names
// no user. Billing answers unpaid; only a test's own call to PayNextPurchase makes the next purchase go
// through.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Activity
	{
		static Activity s_current;
		static bool s_payNext;
		readonly AccountsFile m_accounts;
		readonly HashSet<string> m_invited = new HashSet<string>();
		string m_target = "NativeManager";

		public Activity(AccountsFile accounts) { m_accounts = accounts; }

		public static Activity Current
		{
			get { return s_current ?? (s_current = new Activity(AccountsFile.Load(AccountsFile.DefaultPath()))); }
			set { s_current = value; }
		}

		/// <summary>For tests only: the next purchase is paid instead of refused.</summary>
		public static void PayNextPurchase() { s_payNext = true; }

		KakaoAccount Me { get { return m_accounts.Find(m_accounts.signIn); } }

		void Send(string method, string message) { Engine.UnitySendMessage(m_target, method, message); }

		static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s ?? "")
			{
				if (c == '"' || c == '\\') sb.Append('\\');
				sb.Append(c);
			}
			return sb.Append('"').ToString();
		}

		static string UserJson(KakaoAccount u, bool friend)
		{
			string json = "{\"user_id\":" + Quote(u.user_id) + ",\"nickname\":" + Quote(u.nickname) + ",\"profile_image_url\":\"\""
				+ ",\"hashed_talk_user_id\":" + Quote(u.hashed_talk_user_id) + ",\"message_blocked\":" + (u.message_blocked ? "true" : "false");
			if (friend) json += ",\"friend_nickname\":" + Quote(u.nickname) + ",\"supported_device\":true";
			return json + "}";
		}

		// ---- getters ----
		public string GetBundleVersion() { return m_accounts.device.bundleVersion; }
		public string GetCarrierInfo() { return m_accounts.device.carrier; }
		public string GetDeviceManufacturer() { return m_accounts.device.manufacturer; }
		public string GetCheckHackByName(string names)
		{
			foreach (string name in names.Split(','))
				if (Array.IndexOf(m_accounts.device.packages, name.Trim()) >= 0) return "YES";
			return "NO";
		}
		public string GetCheckHackTool() { return "NO"; }

		// ---- actions ----
		public void SetNativeGameObject(string name, bool log) { m_target = name; }
		public void Login() { Send(Me == null ? "didLoginFailed" : "didLogin", ""); }
		public void AgreeLogin() { Login(); }
		public void localUser() { Send("didLocalUser", UserJson(Me, false)); }
		public void friends()
		{
			List<string> app = new List<string>(), others = new List<string>();
			foreach (KakaoAccount u in m_accounts.users)
				if (u != Me) (u.app ? app : others).Add(UserJson(u, true));
			Send("didFriends", "{\"status\":0,\"friends_count\":" + (app.Count + others.Count) + ",\"app_friends_info\":[" + string.Join(",", app.ToArray())
				+ "],\"friends_info\":[" + string.Join(",", others.ToArray()) + "]}");
		}
		public void Logout() { Send("didLogout", ""); }
		public void Unregister() { Send("didUnregister", ""); }
		public void sendInviteMessage(string receiverId, string message)
		{
			KakaoAccount u = m_accounts.Find(receiverId);
			if (u != null && u.message_blocked) Send("didInviteSendMessageFailed", u.app ? "-16" : "-17");
			else if (u != null && !u.app && !m_invited.Add(receiverId)) Send("didInviteSendMessageFailed", "-31");
			else Send("didInviteSendMessage", "");
		}
		public void SendAllMessage(string receiverIds, string message) { Send("didInviteSendMessage", ""); }
		public void togglePushAlert(bool on) { Send("didTogglePushAlert", on ? "true" : "false"); }
		public void sendPush(string message, string friendId, int giftCount) { Send("didSendPush", ""); }
		public void sendPaymentInfo(string platform, string price, string currency) { Send("didKakaoPaymentInfo", ""); }
		public void paymentGoogle(string itemId, string publicKey)
		{
			if (!s_payNext) { Send("didPaymentFailed", "unpaid"); return; }
			s_payNext = false;
			long ms = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
			Send("didPaymentSuccess", "{\"orderId\":\"GPA." + ms + "\",\"productId\":" + Quote(itemId) + ",\"purchaseTime\":" + ms + "}");
		}

		/// <summary>The billing module's own entry (com.obrania.BillingModule.MarketActivity).</summary>
		public class Market
		{
			public void initializeMarket(AndroidJavaObject activity) { }
			public void paymentGOOGLE(string token, string itemId) { Current.paymentGoogle(itemId, token); }
		}
	}
}
