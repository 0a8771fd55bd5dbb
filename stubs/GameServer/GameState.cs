// Server stand-in: the accounts' state in memory, seeded from stubs/Android/accounts.json (the Kakao
// users) and seed.xml (what every account starts with, the store lists, the game data, notices,
// coupons, last week's ranks). The state lives as long as the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace GameServer
{
	/// <summary>What the server starts from; written in seed.xml with the game's own record classes.</summary>
	public class Seed
	{
		public BuildInfo Build;
		public PkgInfo[] HackPackages;
		public UserInfo User;
		public MyConsumeInfo[] Items;
		public StoreItem[] Classes, Weapons, Pets, Helpers, Consumes, Exchanges, Pays;
		public string[] FemaleClasses;
		public GameDataCollection GameData;
		public RewardItemInfo[] RewardItems;
		public NoticeInfo[] Notices;
		public DailyAttReward[] DailyRewards;
		public PlayCountGachaData[] Gacha;
		public GameStart Round;
		public Coupon[] Coupons;
		public Best[] Bests;
		public UserCheck[] Checks;
		public RankInfo[] LastWeek;
		public MessageInfo[] Messages;
		public SchoolRivalsCollection School;
	}

	public class Coupon
	{
		[XmlAttribute] public string Number;
		public CouponInfo Reward;
	}

	/// <summary>A friend's bests, for the ranking and the run's chests.</summary>
	public class Best
	{
		[XmlAttribute] public string Uid;
		[XmlAttribute] public int BestScore, BestDistance, BestCombo;
		[XmlAttribute] public string ClassIndex, WeaponIndex;
	}

	public class Account
	{
		public string Uid, Nickname, Token = "";
		public bool App;
		public UserInfo User;
		public List<MyConsumeInfo> Items = new List<MyConsumeInfo>();
		public List<string> Classes = new List<string>(), Weapons = new List<string>(), Pets = new List<string>(), Helpers = new List<string>();
		public List<MessageInfo> Messages = new List<MessageInfo>();
		public Dictionary<string, DateTime> SentCourage = new Dictionary<string, DateTime>();
		public HashSet<string> Invited = new HashSet<string>(), UsedCoupons = new HashSet<string>();
		public UserCheck Check = new UserCheck { Status = 0 };
		public string SchoolName;
		public int LoginCount, DailyLoginCount, DidReview, DidReward, GamePlayCount, IsPlayCountPerm = 1;
		public bool DailyGiven, PastRewardGiven;
		public DateTime LastTicket = DateTime.UtcNow;

		/// <summary>One ticket each PlayCountRefreshTime seconds up to 5; ElapsedTime is the time spent toward the next.</summary>
		public void Refill(DateTime now)
		{
			int period = User.PlayCountRefreshTime;
			if (User.PlayCount < 5 && period > 0)
			{
				int n = Math.Min(5 - User.PlayCount, (int)((now - LastTicket).TotalSeconds / period));
				User.PlayCount += n;
				LastTicket = LastTicket.AddSeconds(n * period);
			}
			if (User.PlayCount >= 5) LastTicket = now;
			User.ElapsedTime = (int)(now - LastTicket).TotalSeconds;
		}
	}

	public class GameState
	{
		public readonly Seed Seed;
		public readonly AccountsFile Kakao;
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		public readonly Dictionary<string, string[]> Keys = new Dictionary<string, string[]>();
		int m_nextAidx = 1, m_nextMessage = 1;
		readonly System.Random m_random = new System.Random();

		public GameState(string seedPath, string accountsPath)
		{
			using (FileStream fs = File.OpenRead(seedPath))
				Seed = (Seed)new XmlSerializer(typeof(Seed)).Deserialize(fs);
			Kakao = AccountsFile.Load(accountsPath);
			foreach (KakaoAccount k in Kakao.users) Create(k);
			foreach (MessageInfo m in Seed.Messages ?? new MessageInfo[0])
			{
				Account to;
				if (Accounts.TryGetValue(Kakao.signIn, out to)) to.Messages.Add(new MessageInfo { Idx = m_nextMessage++, Uid = m.Uid, IsElapsedTime = 1, IsPlayCountPerm = 1 });
			}
		}

		void Create(KakaoAccount k)
		{
			Account a = new Account { Uid = k.user_id, Nickname = k.nickname, App = k.app };
			a.User = Copy(Seed.User);
			a.User.Uid = k.user_id;
			a.SchoolName = Seed.School.BasicInfo.SchoolName;
			// Every consumable of the store, in its order: the client indexes the two lists alike.
			foreach (StoreItem s in Seed.Consumes) a.Items.Add(new MyConsumeInfo { ConsumeIndex = s.ConsumeIndex, Amount = Seed.Items.Where(i => i.ConsumeIndex == s.ConsumeIndex).Sum(i => i.Amount) });
			a.Classes.Add(a.User.ClassIndex);
			a.Weapons.Add(a.User.WeaponIndex);
			if (a.User.PetIndex != "0") a.Pets.Add(a.User.PetIndex);
			if (!string.IsNullOrEmpty(a.User.HelperIndex1) && a.User.HelperIndex1 != "0") a.Helpers.Add(a.User.HelperIndex1);
			foreach (UserCheck c in Seed.Checks ?? new UserCheck[0]) if (c.Uid == k.user_id) a.Check = c;
			foreach (Best b in Seed.Bests ?? new Best[0])
				if (b.Uid == k.user_id)
				{
					a.User.BestScore = b.BestScore;
					a.User.BestDistance = b.BestDistance;
					a.User.BestComboCount = b.BestCombo;
					a.User.BestScoreClassIndex = b.ClassIndex;
				}
			Accounts[a.Uid] = a;
		}

		public static T Copy<T>(T value)
		{
			XmlSerializer s = new XmlSerializer(typeof(T));
			using (MemoryStream ms = new MemoryStream())
			{
				s.Serialize(ms, value);
				ms.Position = 0;
				return (T)s.Deserialize(ms);
			}
		}

		public string NewKeys()
		{
			byte[] key = new byte[32], iv = new byte[32];
			using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create()) { rng.GetBytes(key); rng.GetBytes(iv); }
			string aidx = (m_nextAidx++).ToString();
			Keys[aidx] = new[] { Convert.ToBase64String(key), Convert.ToBase64String(iv) };
			return aidx + "," + Keys[aidx][0] + "," + Keys[aidx][1];
		}

		public string NewToken() { return Guid.NewGuid().ToString("N"); }
		public int NextMessageIdx() { return m_nextMessage++; }
		public int Random(int min, int max) { return m_random.Next(min, max); }

		public Account Find(string uid)
		{
			Account a;
			return uid != null && Accounts.TryGetValue(uid, out a) ? a : null;
		}

		public StoreItem[] Store(string kind)
		{
			switch (kind)
			{
			case "Class": return Seed.Classes;
			case "Weapon": return Seed.Weapons;
			case "Pet": return Seed.Pets;
			case "Helper": return Seed.Helpers;
			case "Consume": return Seed.Consumes;
			case "Exchange": return Seed.Exchanges;
			default: return Seed.Pays;
			}
		}
	}
}
