// Server stand-in: the web paths the game posts to. Each one reads its form, changes the account as it
// asks, and answers with the game's own reply class serialised by XmlSerializer. "0000" is success,
// "9999" an unknown account or a stale token, "0001" a refusal the client shows (not enough money, done
// already, nothing to take).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace GameServer
{
	public class Handlers
	{
		readonly GameState m_state;
		readonly Dictionary<string, Func<Request, byte[]>> m_routes = new Dictionary<string, Func<Request, byte[]>>();
		string[] m_lastKeys;

		public Handlers(GameState state)
		{
			m_state = state;
			m_routes["basicInfo/rsaKey"] = r => Encoding.ASCII.GetBytes(m_state.NewKeys());
			m_routes["basicInfo/getServiceUrlXml"] = r => Xml(new ServiceUrlCollection { ResultCode = Ok(), ServiceUrl = new ServiceUrl[0] });
			m_routes["basicInfo/checkBuildVersion"] = r => Xml(new BuildInfoCollection { ResultCode = Ok(), BuildInfo = new[] { m_state.Seed.Build }, PkgInfo = m_state.Seed.HackPackages, GameTipInfo = new GameTipInfo[0] });
			m_routes["basicInfo/getRewardItemInfoXml"] = r => Xml(new RewardItemCollection { ResultCode = Ok(), RewardItemInfo = m_state.Seed.RewardItems });
			m_routes["basicInfo/getGameDataXml"] = r => Xml(m_state.Seed.GameData);
			m_routes["itemInfo/getWholeItemInfoXml"] = WholeItemInfo;
			m_routes["account/userCheck"] = UserCheck;
			m_routes["account/loginCheck"] = LoginCheck;
			m_routes["userInfo/getUserInfoXml"] = r => Signed<UserInfoCollection>(r, a => UserReply(a, "0000"));
			m_routes["userInfo/giveDailyAttRewardXml"] = DailyReward;
			m_routes["userInfo/setRewardXml"] = r => Signed<ReviewRewardCollection>(r, a => Reward(a));
			m_routes["userInfo/setReviewXml"] = r => Signed<ReviewCollection>(r, a => { a.DidReview = 1; return Xml(new ReviewCollection { ResultCode = Ok() }); });
			m_routes["userInfo/setWithdrawalXml"] = r => Signed<WithdrawalCollection>(r, a => { a.Check = new UserCheck { Uid = a.Uid, Status = 2, WithdrawalStatus = 2 }; return Xml(new WithdrawalCollection { ResultCode = Ok() }); });
			m_routes["userInfo/checkIntimateRateXml"] = IntimateReward;
			m_routes["userInfo/setBoastXml"] = r => Signed<BoastCollection>(r, a => { a.User.IntimateRate = Math.Min(100, a.User.IntimateRate + 5); return Xml(new BoastCollection { ResultCode = Ok(), IntimateRateInfo = Intimacy(a) }); });
			m_routes["userInfo/setTutorialXml"] = r => Signed<UserInfoCollection>(r, a => { a.User.DidTutorial = 1; a.User.Gold += 1500; return UserReply(a, "0000"); });
			m_routes["userInfo/getExperienceUserInfoXml"] = Experience;
			m_routes["rankInfo/getRankInfoXml"] = r => Signed<RankInfoCollection>(r, a => Xml(new RankInfoCollection { ResultCode = Ok(), RankInfo = Ranking(a, r.Get("AppFriendArray")) }));
			m_routes["rankInfo/getPastRankInfoXml"] = PastRank;
			m_routes["rankInfo/changePlayCountStatusXml"] = r => Signed<PlayCountPermInfoCollection>(r, a => { a.IsPlayCountPerm = r.GetInt("Status"); return Xml(new PlayCountPermInfoCollection { ResultCode = Ok(), PlayCountPermInfo = new[] { new PlayCountPermInfo { Uid = a.Uid, IsPlayCountPerm = a.IsPlayCountPerm } } }); });
			m_routes["messageInfo/getMessageInfoXml"] = r => Signed<MessageInfoCollection>(r, a => Messages(a, "0000", ""));
			m_routes["messageInfo/sendMessage"] = SendCourage;
			m_routes["messageInfo/recieveMessage"] = r => Receive(r, false);
			m_routes["messageInfo/recieveAndSendMessage"] = r => Receive(r, true);
			m_routes["messageInfo/recieveAllMessage"] = r => Signed<MessageInfoCollection>(r, a => { a.User.PlayCount += a.Messages.Count; a.Messages.Clear(); return Messages(a, "0000", ""); });
			m_routes["inviteInfo/getInviteInfoXml"] = r => Signed<InviteInfoCollection>(r, a => Xml(new InviteInfoCollection { ResultCode = Ok(), IntimateRateInfo = Intimacy(a), InviteInfo = Invites(a, r.Get("FriendArray")) }));
			m_routes["inviteInfo/sendInviteXml"] = Invite;
			m_routes["eventInfo/getPopUpInfoXml"] = r => Signed<PopupInfoCollection>(r, a => Xml(new PopupInfoCollection { ResultCode = Ok() }));
			m_routes["eventInfo/getCouponReward"] = Coupon;
			m_routes["schoolInfo/getSchoolRivalsXml"] = School;
			m_routes["noticeInfo/getNoticeInfoXml"] = r => Xml(new NoticeInfoCollection { ResultCode = Ok(), NoticeInfo = m_state.Seed.Notices });
			foreach (string kind in new[] { "Class", "Weapon", "Pet", "Helper", "Consume", "Exchange", "Pay" })
			{
				string k = kind;
				m_routes["storeInfo/getStore" + k + "InfoXml"] = r => Signed<StoreItemCollection>(r, a => Xml(new StoreItemCollection { ResultCode = Ok(), StoreItem = StoreList(a, k) }));
			}
			m_routes["storeInfo/buyStoreClassXml"] = r => Buy(r, "Class", r.Get("ClassIndex"), 0);
			m_routes["storeInfo/buyStoreWeaponXml"] = r => Buy(r, "Weapon", r.Get("WeaponIndex"), 0);
			m_routes["storeInfo/buyStorePetXml"] = r => Buy(r, "Pet", r.Get("PetIndex"), 0);
			m_routes["storeInfo/buyStoreHelperXml"] = r => Buy(r, "Helper", r.Get("HelperIndex"), r.GetInt("IsSelect"));
			m_routes["storeInfo/mSelectStoreItemXml"] = SelectItem;
			m_routes["storeInfo/relayStoreClassXml"] = Relay;
			m_routes["storeInfo/buyStoreExchangeXml"] = Exchange;
			m_routes["storeInfo/buyStoreConsumeXml"] = BuyConsume;
			m_routes["storeInfo/buyStorePayXml"] = Pay;
			m_routes["storeInfo/summonPetXml"] = Summon;
			m_routes["storeInfo/buyPlayCountGachaXml"] = Gacha;
			m_routes["roundInfo/getRoundStartInfoXml"] = RoundStart;
			m_routes["roundInfo/setRoundEndXml"] = RoundEnd;
			m_routes["roundInfo/chkRetryInfoXml"] = Retry;
		}

		/// <summary>The reply to a web path, or null when the path is not one (a download).</summary>
		public byte[] Handle(Request r)
		{
			Func<Request, byte[]> route;
			if (!m_routes.TryGetValue(r.Path, out route)) return null;
			foreach (Account a in m_state.Accounts.Values) a.Refill(DateTime.UtcNow);
			string aidx;
			if (r.Form.TryGetValue("Aidx", out aidx) && m_state.Keys.TryGetValue(aidx, out r.Keys)) m_lastKeys = r.Keys;
			else r.Keys = m_lastKeys;
			return route(r);
		}

		// ---------------- replies ----------------

		static ResultCode[] Ok() { return Code("0000", ""); }
		static ResultCode[] Code(string code, string msg) { return new[] { new ResultCode { code = code, msg = msg } }; }

		static byte[] Xml<T>(T reply)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new XmlSerializer(typeof(T)).Serialize(ms, reply);
				return ms.ToArray();
			}
		}

		// The account that Uid names, whose AuthToken is the one its last login got; else 9999.
		byte[] Signed<T>(Request r, Func<Account, byte[]> handle) where T : new()
		{
			Account a = m_state.Find(r.Get("Uid"));
			if (a == null || a.Token != r.Get("AuthToken"))
			{
				T reply = new T();
				typeof(T).GetProperty("ResultCode").SetValue(reply, Code("9999", "login"), null);
				return Xml(reply);
			}
			return handle(a);
		}

		byte[] UserReply(Account a, string code, string msg = "")
		{
			a.User.MessageCount = a.Messages.Count;
			return Xml(new UserInfoCollection
			{
				ResultCode = Code(code, msg),
				UserInfo = new[] { a.User },
				ItemInfo = a.Items.ToArray(),
				ClassInfo = a.Classes.Select(c => new MyClassInfo { ClassIndex = c, ClassLevel = 1, IsSelect = c == a.User.ClassIndex ? 1 : 0 }).ToArray(),
				PetInfo = a.Pets.Select(p => new PetItemInfo { PetIndex = p }).ToArray(),
			});
		}

		IntimateRateInfo[] Intimacy(Account a)
		{
			return new[] { new IntimateRateInfo { IntimateRate = a.User.IntimateRate, InviteCount = a.User.TotalInviteCount } };
		}

		// ---------------- login ----------------

		byte[] UserCheck(Request r)
		{
			Account a = m_state.Find(r.Get("Uid"));
			if (a == null) return Xml(new UserCheckCollection { ResultCode = Code("0001", "no account"), UserCheck = new UserCheck[0] });
			a.Check.Uid = a.Uid;
			return Xml(new UserCheckCollection { ResultCode = Ok(), UserCheck = new[] { a.Check } });
		}

		byte[] LoginCheck(Request r)
		{
			Account a = m_state.Find(r.Get("Uid"));
			if (a == null) return Xml(new LoginCheckCollection { ResultCode = Code("0001", "no account") });
			a.Token = m_state.NewToken();
			a.LoginCount++;
			a.DailyLoginCount++;
			// A re-registration cancels a pending withdrawal.
			if (a.Check.WithdrawalStatus == 2) a.Check = new UserCheck { Uid = a.Uid };
			return Xml(new LoginCheckCollection
			{
				ResultCode = Ok(),
				LoginCheck = new[] { new LoginCheck { AuthToken = a.Token, IsPastPlayCount = m_state.Seed.LastWeek.Any(p => p.Uid == a.Uid) ? 1 : 0, LoginCount = a.LoginCount, DailyLoginCount = a.DailyLoginCount, DidReview = a.DidReview, DidReward = a.DidReward } }
			});
		}

		byte[] DailyReward(Request r)
		{
			return Signed<DailyAttRewardCollection>(r, a =>
			{
				if (a.DailyGiven) return Xml(new DailyAttRewardCollection { ResultCode = Code("0001", "given"), DailyAttReward = new DailyAttReward[0] });
				a.DailyGiven = true;
				a.User.AttandanceCount++;
				DailyAttReward[] days = m_state.Seed.DailyRewards.Select(GameState.Copy).ToArray();
				DailyAttReward today = days[(a.User.AttandanceCount - 1) % days.Length];
				today.IsDailyReward = 1;
				Give(a, today.RewardType, today.RewardGold, today.RewardRuby, today.ConsumeIndex);
				return Xml(new DailyAttRewardCollection { ResultCode = Ok(), DailyAttReward = days });
			});
		}

		// Reward types: 1 gold, 2 ruby, 3 a consumable.
		static void Give(Account a, int type, int gold, int ruby, string consume)
		{
			if (type == 1) a.User.Gold += gold;
			else if (type == 2) a.User.Ruby += ruby;
			else if (type == 3) AddItem(a, consume, 1);
		}

		static void AddItem(Account a, string consumeIndex, int amount)
		{
			MyConsumeInfo item = a.Items.FirstOrDefault(i => i.ConsumeIndex == consumeIndex);
			if (item == null) a.Items.Add(item = new MyConsumeInfo { ConsumeIndex = consumeIndex });
			item.Amount += amount;
		}

		byte[] Reward(Account a)
		{
			if (a.DidReward == 1) return Xml(new ReviewRewardCollection { ResultCode = Code("0001", "given") });
			a.DidReward = 1;
			a.User.Ruby += 5;
			return Xml(new ReviewRewardCollection { ResultCode = Ok() });
		}

		byte[] WholeItemInfo(Request r)
		{
			return Xml(new WholeItemInfoCollection
			{
				ResultCode = Ok(),
				WeaponItemInfo = m_state.Seed.Weapons.Select(s => new WeaponItemInfo { WeaponIndex = s.WeaponIndex, WeaponName = s.WeaponName, WeaponComment = s.WeaponComment, Texture1 = s.Texture1, Texture2 = s.Texture2 }).ToArray(),
			});
		}

		byte[] IntimateReward(Request r)
		{
			Account a = m_state.Find(r.Get("Uid"));
			if (a == null || a.Token != r.Get("AuthToken")) return Xml(new IntimateRewardCollection { ResultCode = Code("9999", "login") });
			if (a.User.IntimateRate < 100) return Xml(new IntimateRewardCollection { ResultCode = Code("0001", "not yet"), IntimateReward = new IntimateReward[0] });
			a.User.IntimateRate = 0;
			a.User.Gold += 1000;
			return Xml(new IntimateRewardCollection { ResultCode = Ok(), IntimateReward = new[] { new IntimateReward { RewardType = 1, RewardGold = 1000 } } });
		}

		// ---------------- ranks, messages, invites ----------------

		RankInfo RankOf(Account a)
		{
			return new RankInfo
			{
				Uid = a.Uid, BestScore = a.User.BestScore, BestScoreClassIndex = a.User.BestScoreClassIndex, BestDistance = a.User.BestDistance, BestCombo = a.User.BestComboCount,
				ClassIndex = a.User.ClassIndex, ClassLevel = a.User.ClassLevel, WeaponIndex = a.User.WeaponIndex, WeaponLevel = a.User.WeaponLevel, PetIndex = a.User.PetIndex, PetLevel = a.User.PetLevel,
				ElapsedTime = a.SentCourage.Count == 0 ? 99999 : 0, IsPlayCountPerm = a.IsPlayCountPerm,
				ClassTexture = Texture(m_state.Seed.Classes, s => s.ClassIndex == a.User.ClassIndex), WeaponTexture = Texture(m_state.Seed.Weapons, s => s.WeaponIndex == a.User.WeaponIndex),
				RelayClassTexture = "", HelperTexture1 = "", HelperTexture2 = "",
			};
		}

		static string Texture(StoreItem[] items, Func<StoreItem, bool> match)
		{
			StoreItem item = items.FirstOrDefault(match);
			return item == null ? "" : item.Texture1;
		}

		// Me and my friends who play, best score first.
		RankInfo[] Ranking(Account me, string appFriends)
		{
			List<RankInfo> list = new List<RankInfo> { RankOf(me) };
			foreach (string uid in (appFriends ?? "").Split('|'))
			{
				Account f = m_state.Find(uid);
				if (f == null || f == me) continue;
				RankInfo info = RankOf(f);
				DateTime sent;
				info.ElapsedTime = me.SentCourage.TryGetValue(uid, out sent) ? (int)(DateTime.UtcNow - sent).TotalSeconds : 99999;
				list.Add(info);
			}
			list = list.OrderByDescending(i => i.BestScore).ToList();
			for (int i = 0; i < list.Count; i++) list[i].Rank = i + 1;
			return list.ToArray();
		}

		byte[] PastRank(Request r)
		{
			return Signed<RankInfoCollection>(r, a =>
			{
				RankInfo[] ranks = m_state.Seed.LastWeek;
				RewardItemInfo[] reward = null;
				// Everyone who played last week gets 500 gold once, at the first login of this week.
				if (ranks.Any(p => p.Uid == a.Uid) && !a.PastRewardGiven)
				{
					a.PastRewardGiven = true;
					a.User.Gold += 500;
					reward = new[] { new RewardItemInfo { RewardType = 1, RewardGold = 500 } };
				}
				return Xml(new RankInfoCollection { ResultCode = Ok(), RankInfo = ranks, RewardInfo = reward });
			});
		}

		byte[] Messages(Account a, string code, string msg)
		{
			return Xml(new MessageInfoCollection { ResultCode = Code(code, msg), MessageInfo = a.Messages.ToArray(), IntimateRateInfo = Intimacy(a) });
		}

		// Courage to a friend: one ticket in the friend's mail, and a little friendship, once an hour.
		byte[] SendCourage(Request r)
		{
			return Signed<MessageInfoCollection>(r, a =>
			{
				string fuid = r.Get("Fuid");
				Account f = m_state.Find(fuid);
				DateTime sent;
				if (f == null) return Messages(a, "0001", "no such friend");
				if (a.SentCourage.TryGetValue(fuid, out sent) && (DateTime.UtcNow - sent).TotalSeconds < 3600) return Messages(a, "0001", "already sent");
				a.SentCourage[fuid] = DateTime.UtcNow;
				f.Messages.Add(new MessageInfo { Idx = m_state.NextMessageIdx(), Uid = a.Uid, IsElapsedTime = 1, IsPlayCountPerm = a.IsPlayCountPerm });
				a.User.IntimateRate = Math.Min(100, a.User.IntimateRate + 10);
				return Messages(a, "0000", "");
			});
		}

		// Accepting a message gives its ticket; with bSendBack, courage goes back to the sender.
		byte[] Receive(Request r, bool bSendBack)
		{
			Account me = m_state.Find(r.Get("Fuid"));
			if (me == null || me.Token != r.Get("AuthToken")) return Xml(new MessageInfoCollection { ResultCode = Code("9999", "login") });
			int idx = r.GetInt("Idx");
			MessageInfo m = me.Messages.FirstOrDefault(x => x.Idx == idx);
			if (m == null) return Messages(me, "0001", "already received");
			me.Messages.Remove(m);
			me.User.PlayCount++;
			Account sender = m_state.Find(m.Uid);
			if (bSendBack && sender != null)
			{
				sender.Messages.Add(new MessageInfo { Idx = m_state.NextMessageIdx(), Uid = me.Uid, IsElapsedTime = 1, IsPlayCountPerm = 1 });
				me.User.IntimateRate = Math.Min(100, me.User.IntimateRate + 10);
			}
			return Messages(me, "0000", "");
		}

		InviteInfo[] Invites(Account a, string friends)
		{
			return (friends ?? "").Split('|').Where(u => u.Length > 0).Select(u => new InviteInfo { Uid = u, CanInvite = a.Invited.Contains(u) ? 0 : 1 }).ToArray();
		}

		byte[] Invite(Request r)
		{
			return Signed<InviteInfoCollection>(r, a =>
			{
				string fuid = r.Get("Fuid");
				if (!a.Invited.Add(fuid)) return Xml(new InviteInfoCollection { ResultCode = Code("0001", "already invited"), IntimateRateInfo = Intimacy(a), InviteInfo = Invites(a, r.Get("FriendArray")) });
				a.User.TotalInviteCount++;
				a.User.IntimateRate = Math.Min(100, a.User.IntimateRate + 10);
				a.User.Gold += 100;
				a.User.PlayCount++;
				IntimateRateInfo[] info = Intimacy(a);
				info[0].RewardType = 1;
				info[0].RewardGold = 100;
				return Xml(new InviteInfoCollection { ResultCode = Ok(), IntimateRateInfo = info, InviteInfo = Invites(a, r.Get("FriendArray")) });
			});
		}

		byte[] Coupon(Request r)
		{
			return Signed<CouponInfoCollection>(r, a =>
			{
				string number = r.Get("CouponNumber") ?? "";
				Coupon c = m_state.Seed.Coupons.FirstOrDefault(x => x.Number == number);
				if (c == null) return Xml(new CouponInfoCollection { ResultCode = Code("0001", "쿠폰 번호가 올바르지 않습니다.") });
				if (!a.UsedCoupons.Add(number)) return Xml(new CouponInfoCollection { ResultCode = Code("0002", "이미 사용한 쿠폰입니다.") });
				Give(a, c.Reward.RewardType, c.Reward.RewardGold, c.Reward.RewardRuby, c.Reward.ConsumeIndex);
				return Xml(new CouponInfoCollection { ResultCode = Ok(), CouponInfo = new[] { c.Reward } });
			});
		}

		// ---------------- store ----------------

		static string IndexOf(StoreItem s, string kind)
		{
			switch (kind)
			{
			case "Class": return s.ClassIndex;
			case "Weapon": return s.WeaponIndex;
			case "Pet": return s.PetIndex;
			case "Helper": return s.HelperIndex;
			case "Consume": return s.ConsumeIndex;
			case "Exchange": return s.ExchangeIndex;
			default: return s.PayIndex;
			}
		}

		static List<string> Owned(Account a, string kind)
		{
			switch (kind)
			{
			case "Class": return a.Classes;
			case "Weapon": return a.Weapons;
			case "Pet": return a.Pets;
			case "Helper": return a.Helpers;
			default: return new List<string>();
			}
		}

		StoreItem[] StoreList(Account a, string kind)
		{
			return m_state.Store(kind).Select(s =>
			{
				StoreItem item = GameState.Copy(s);
				string index = IndexOf(s, kind);
				item.IsHaveItem = Owned(a, kind).Contains(index) ? 1 : 0;
				if (kind == "Class") item.IsSelect = index == a.User.ClassIndex ? 1 : 0;
				else if (kind == "Weapon") item.IsSelect = index == a.User.WeaponIndex ? 1 : 0;
				else if (kind == "Pet") item.IsSelect = index == a.User.PetIndex ? 1 : 0;
				else if (kind == "Helper") item.IsSelect = index == a.User.HelperIndex1 ? 1 : index == a.User.HelperIndex2 ? 2 : 0;
				return item;
			}).ToArray();
		}

		// Takes the price (type 1 gold, 2 ruby); false when the account holds too little.
		static bool Pay(Account a, StoreItem s)
		{
			int price = s.IsDisc == 1 ? s.DiscPrice : (int)s.Price;
			if (s.PriceType == 1) { if (a.User.Gold < price) return false; a.User.Gold -= price; }
			else if (s.PriceType == 2) { if (a.User.Ruby < price) return false; a.User.Ruby -= price; }
			return true;
		}

		int Gender(string classIndex) { return m_state.Seed.FemaleClasses.Contains(classIndex) ? 2 : 1; }

		// Equips the item with the values of its store entry, which the home tab and the run read.
		void Equip(Account a, string kind, string index, int slot)
		{
			UserInfo u = a.User;
			StoreItem s = m_state.Store(kind).First(x => IndexOf(x, kind) == index);
			if (kind == "Class")
			{
				u.ClassIndex = index;
				u.ClassLevel = s.ClassLevel; u.ClassGender = Gender(index); u.ClassJump = s.Jump; u.ClassGlide = s.Glide;
				u.AttackSpeed = s.AttackSpeed; u.AttackDelay = s.AttackDelay; u.AddGoldRate = s.AddGoldRate; u.AddScoreRate = s.AddScoreRate;
			}
			else if (kind == "Weapon")
			{
				u.WeaponIndex = index;
				u.AttackRadius = s.MinAttackRadius; u.WeaponNextAttackRadius = s.MaxAttackRadius; u.ShowAttackDelay = s.MinAttackDelay; u.ShowWeaponNextAttackDelay = s.MaxAttackDelay; u.AddScore = s.AddScore;
			}
			else if (kind == "Pet") u.PetIndex = index;
			else if (slot == 2) { u.HelperIndex2 = index; u.HelperLevel2 = s.HelperLevel; u.HelperAttackCount2 = s.AttackCount; u.HelperAttackRange2 = s.AttackRange; u.HelperCooltime2 = s.Cooltime; }
			else { u.HelperIndex1 = index; u.HelperLevel1 = s.HelperLevel; u.HelperAttackCount1 = s.AttackCount; u.HelperAttackRange1 = s.AttackRange; u.HelperCooltime1 = s.Cooltime; }
		}

		byte[] Buy(Request r, string kind, string index, int slot)
		{
			return Signed<UserInfoCollection>(r, a =>
			{
				StoreItem s = m_state.Store(kind).FirstOrDefault(x => IndexOf(x, kind) == index);
				if (s == null) return UserReply(a, "0001", "no such item");
				if (!Owned(a, kind).Contains(index))
				{
					if (!Pay(a, s)) return UserReply(a, "0001", "not enough");
					Owned(a, kind).Add(index);
				}
				Equip(a, kind, index, slot);
				return UserReply(a, "0000");
			});
		}

		// Equips an owned item; ItemType is the PopStyle number.
		byte[] SelectItem(Request r)
		{
			return Signed<UserInfoCollection>(r, a =>
			{
				string kind;
				int slot = 0;
				switch (r.GetInt("ItemType"))
				{
				case 5: kind = "Class"; break;
				case 6: kind = "Weapon"; break;
				case 7: kind = "Pet"; break;
				case 9: kind = "Helper"; slot = 1; break;
				case 10: kind = "Helper"; slot = 2; break;
				default: return UserReply(a, "0001", "cannot select");
				}
				string index = r.Get("ItemIndex");
				if (!Owned(a, kind).Contains(index)) return UserReply(a, "0001", "not owned");
				Equip(a, kind, index, slot);
				return UserReply(a, "0000");
			});
		}

		byte[] Relay(Request r)
		{
			return Signed<UserInfoCollection>(r, a =>
			{
				string index = r.Get("ClassIndex");
				if (!a.Classes.Contains(index) || index == a.User.ClassIndex) return UserReply(a, "0001", "cannot relay");
				// The relay character runs with its class's values and the equipped weapon.
				UserInfo u = a.User;
				StoreItem c = m_state.Seed.Classes.First(x => x.ClassIndex == index), w = m_state.Seed.Weapons.First(x => x.WeaponIndex == u.WeaponIndex);
				u.IsRelayClass = 1;
				u.RelayClassIndex = index;
				u.RelayWeaponIndex = u.WeaponIndex;
				u.RelayClassLevel = c.ClassLevel; u.RelayClassGender = Gender(index); u.RelayClassJump = c.Jump; u.RelayClassGlide = c.Glide; u.RelayAttackSpeed = c.AttackSpeed; u.RelayAttackDelay = c.AttackDelay;
				u.RelayAttackRadius = w.MinAttackRadius; u.RelayWeaponPerfectRate = u.WeaponPerfectRate; u.RelayOrbDropRate = u.OrbDropRate; u.RelayFuryGainUP = u.FuryGainUP; u.RelayClassFuryStart = u.ClassFuryStart;
				return UserReply(a, "0000");
			});
		}

		// The trial run plays the chosen character for free; the account itself does not change.
		byte[] Experience(Request r)
		{
			return Signed<UserInfoCollection>(r, a =>
			{
				int index = r.GetInt("ExperienceIndex");
				StoreItem s = m_state.Seed.Classes.FirstOrDefault(x => x.ExperienceIndex == index && x.IsExperience == 1);
				if (s == null) return UserReply(a, "0001", "no trial");
				UserInfo saved = a.User;
				a.User = GameState.Copy(saved);
				Equip(a, "Class", s.ClassIndex, 0);
				a.User.DidTutorial = 1;
				byte[] reply = UserReply(a, "0000");
				a.User = saved;
				return reply;
			});
		}

		// Exchange items: ItemType 1 gives gold, 2 play tickets; Amount is how many.
		byte[] Exchange(Request r)
		{
			return Signed<ExchangeInfoCollection>(r, a =>
			{
				StoreItem s = m_state.Seed.Exchanges.FirstOrDefault(x => x.ExchangeIndex == r.Get("ExchangeIndex"));
				ExchangeInfo[] info() { return new[] { new ExchangeInfo { Gold = a.User.Gold, Ruby = a.User.Ruby, PlayCount = a.User.PlayCount } }; }
				if (s == null || !Pay(a, s)) return Xml(new ExchangeInfoCollection { ResultCode = Code("0001", "not enough"), ExchangeInfo = info() });
				if (s.ItemType == 1) a.User.Gold += s.Amount;
				else a.User.PlayCount += s.Amount;
				return Xml(new ExchangeInfoCollection { ResultCode = Ok(), ExchangeInfo = info() });
			});
		}

		const string RandomBox = "40142007";

		byte[] BuyConsume(Request r)
		{
			return Signed<ConsumeInfoCollection>(r, a =>
			{
				StoreItem s = m_state.Seed.Consumes.FirstOrDefault(x => x.ConsumeIndex == r.Get("ConsumeIndex"));
				ConsumeInfo[] money() { return new[] { new ConsumeInfo { Gold = a.User.Gold, Ruby = a.User.Ruby } }; }
				if (s == null || !Pay(a, s)) return Xml(new ConsumeInfoCollection { ResultCode = Code("0001", "not enough"), ConsumeInfo = money(), MyConsumeInfo = a.Items.ToArray() });
				MyConsumeInfo[] reward = null;
				string index = s.ConsumeIndex;
				if (index == RandomBox)
				{
					StoreItem[] prizes = m_state.Seed.Consumes.Where(x => x.ConsumeIndex != RandomBox).ToArray();
					index = prizes[m_state.Random(0, prizes.Length)].ConsumeIndex;
					reward = new[] { new MyConsumeInfo { ConsumeIndex = index, Amount = 1 } };
				}
				AddItem(a, index, Math.Max(1, s.Amount));
				return Xml(new ConsumeInfoCollection { ResultCode = Ok(), ConsumeInfo = money(), MyConsumeInfo = a.Items.ToArray(), RewardInfo = reward });
			});
		}

		// After a paid purchase in the billing stand-in: the pay item's Amount in rubies.
		byte[] Pay(Request r)
		{
			return Signed<PayInfoCollection>(r, a =>
			{
				StoreItem s = m_state.Seed.Pays.FirstOrDefault(x => x.PayIndex == r.Get("PayIndex"));
				if (s == null) return Xml(new PayInfoCollection { ResultCode = Code("0001", "no such item") });
				a.User.Ruby += s.Amount;
				return Xml(new PayInfoCollection { ResultCode = Ok(), PayInfo = new[] { new PayInfo { Gold = a.User.Gold, Ruby = a.User.Ruby } } });
			});
		}

		const string SummonPet = "30202001";

		// A random pet the account does not hold yet, for the price of the summon item; it is equipped.
		byte[] Summon(Request r)
		{
			return Signed<UserInfoCollection>(r, a =>
			{
				StoreItem price = m_state.Seed.Pets.First(x => x.PetIndex == SummonPet);
				StoreItem[] left = m_state.Seed.Pets.Where(x => x.PetIndex != SummonPet && !a.Pets.Contains(x.PetIndex)).ToArray();
				if (left.Length == 0 || !Pay(a, price)) return UserReply(a, "0001", "cannot summon");
				string index = left[m_state.Random(0, left.Length)].PetIndex;
				a.Pets.Add(index);
				a.User.PetIndex = index;
				a.User.PetLevel = 1;
				a.User.PetExp = 0;
				return UserReply(a, "0000");
			});
		}

		byte[] Gacha(Request r)
		{
			return Signed<PlayCountGachaCollection>(r, a =>
			{
				int cost = m_state.Seed.GameData.PlayCountGachaBasic.PlayCount;
				if (a.User.PlayCount < cost) return Xml(new PlayCountGachaCollection { ResultCode = Code("0001", "not enough courage") });
				a.User.PlayCount -= cost;
				PlayCountGachaData[] all = m_state.Seed.GameData.PlayCountGachaData;
				PlayCountGachaData won = all[m_state.Random(0, all.Length)];
				if (won.ItemType == 1) a.User.Gold += won.Gold;
				else if (won.ItemType == 2) a.User.Ruby += won.Ruby;
				else AddItem(a, won.ConsumeIndex, Math.Max(1, won.Amount));
				return Xml(new PlayCountGachaCollection { ResultCode = Ok(), PlayCountGacha = new[] { new PlayCountGacha { ItemType = won.ItemType, Gold = won.Gold, Ruby = won.Ruby, ConsumeIndex = won.ConsumeIndex, Amount = won.Amount } } });
			});
		}

		// My school's standing; with no school only the page where one joins.
		byte[] School(Request r)
		{
			return Signed<SchoolRivalsCollection>(r, a =>
			{
				SchoolRivalsCollection school = GameState.Copy(m_state.Seed.School);
				school.ResultCode = Ok();
				school.BasicInfo.SchoolName = a.SchoolName ?? "";
				school.BasicInfo.NickName = a.Nickname;
				if (string.IsNullOrEmpty(a.SchoolName))
				{
					school.RecommendFriend = new RecommendFriend[0];
					school.SchoolRankInfo = new SchoolRankInfo[0];
				}
				return Xml(school);
			});
		}

		// ---------------- the run ----------------

		// A round costs a ticket (a trial round is free) and the consumables taken into it.
		byte[] RoundStart(Request r)
		{
			return Signed<GameStartCollection>(r, a =>
			{
				bool trial = r.Get("IsExperience") == "1";
				if (!trial && a.User.PlayCount <= 0) return Xml(new GameStartCollection { ResultCode = Code("0001", "용기가 부족합니다.") });
				if (!trial)
				{
					a.User.PlayCount--;
					foreach (string index in (r.Get("ConsumeIndexs") ?? "").Split('|').Where(s => s.Length > 0))
					{
						MyConsumeInfo item = a.Items.FirstOrDefault(i => i.ConsumeIndex == index);
						if (item != null && item.Amount > 0) item.Amount--;
					}
				}
				GameStart start = GameState.Copy(m_state.Seed.Round);
				start.PlayCount = a.User.PlayCount;
				return Xml(new GameStartCollection { ResultCode = Ok(), GameStart = new[] { start } });
			});
		}

		// A continue costs the round's retry price; refused when the account holds too little.
		byte[] Retry(Request r)
		{
			return Signed<UserInfoCollection>(r, a =>
			{
				GameStart round = m_state.Seed.Round;
				if (!Pay(a, new StoreItem { PriceType = round.RetryPriceType, Price = round.RetryPrice })) return UserReply(a, "0001", "not enough");
				return UserReply(a, "0000");
			});
		}

		const string DoublePetExp = "40142006";

		byte[] RoundEnd(Request r)
		{
			return Signed<RoundEndInfoCollection>(r, a =>
			{
				int score = r.GetInt("ScoreResult"), gold = r.GetInt("GoldResult"), distance = r.GetInt("DistanceResult"), combo = r.GetInt("MaxComboResult"), ruby = r.GetInt("RubyResult");
				UserInfo u = a.User;
				u.Gold += gold;
				u.Ruby += ruby;
				if (score > u.BestScore) { u.BestScore = score; u.BestScoreClassIndex = u.ClassIndex; }
				u.BestDistance = Math.Max(u.BestDistance, distance);
				u.BestComboCount = Math.Max(u.BestComboCount, combo);
				a.GamePlayCount++;
				if (r.Get("IsCompleteMission") == "1") u.Gold += int.Parse(m_state.Seed.Round.RewardGold ?? "0");
				if (u.PetIndex != "0")
				{
					// One pet exp a round, two with the double pet exp item used.
					u.PetExp += (r.Get("ConsumeIndexs") ?? "").Split('|').Contains(DoublePetExp) ? 2 : 1;
					if (u.PetExp >= u.PetMaxExp && u.PetLevel < 3) { u.PetLevel++; u.PetExp = 0; }
				}
				RoundEndInfo info = new RoundEndInfo
				{
					Ruby = u.Ruby, Gold = u.Gold, BestScore = u.BestScore, BestScoreClassIndex = u.BestScoreClassIndex, BestDistance = u.BestDistance, BestComboCount = u.BestComboCount,
					PlayCount = u.PlayCount, GamePlayCount = a.GamePlayCount, PetIndex = u.PetIndex, PetLevel = u.PetLevel, PetMaxExp = u.PetMaxExp, PetPlayCount = u.PetPlayCount, PetExp = u.PetExp,
					MovementType = u.MovementType, LaunchCheckFrequency = u.LaunchCheckFrequency, LaunchExerRate = u.LaunchExerRate, CheckFrequency = u.CheckFrequency, CheckCooldown = u.CheckCooldown,
					ExerRate = u.ExerRate, IsSuperPet = u.IsSuperPet,
				};
				return Xml(new RoundEndInfoCollection { ResultCode = Ok(), RoundEndInfo = new[] { info }, MyConsumeInfo = a.Items.ToArray() });
			});
		}
	}
}
