/*
 * Supplies display text for the game. A singleton caches the rows of the loaded GlobalTextData
 * table and picks the Korean, English or Japanese column for the user's locale. The other lookups
 * map fixed integer indexes to built-in Korean strings or sprite names. Init must run after
 * TableManager.Load has parsed the table, because it copies the rows out of TableManager by key.
 * The fixed lookups need no setup and return an empty string for any index that has no case.
 */
using UnityEngine;
using System.Collections;

public class GlobalText  {
	
	#region field declaration

	#region static field declaration
	/// <summary>
	/// Created on first access through GetInstance and kept for the life of the process; nothing
	/// resets it.
	/// </summary>
	private static GlobalText s_instance;
	#endregion
	
	#region public member field declaration
	#endregion
	
	#region protected member field declaration
	#endregion
	
	#region private member field declaration
	/// <summary>
	/// Maps each row's nID to its GlobalTextData struct; filled only by Init and read only by
	/// GetMessage.
	/// </summary>
	private Hashtable hashText = new Hashtable();
	#endregion
	
	#endregion


	#region property declaration

	#region static property declaration
	
	/// <summary>
	/// Makes the null check and the creation in GetInstance one atomic step, so two threads
	/// reaching it at once still share a single instance.
	/// </summary>
	private static readonly object padlock = new object();
	
    public static GlobalText GetInstance
    {
       get{
          lock (padlock){
             if (s_instance == null){
                s_instance = new GlobalText ();
             }
             return s_instance;
          }
       }
    }
		
	
	#endregion
	
	#region public member property declaration
	#endregion
	
	#region protected member property declaration
	#endregion
	
	#region private member property declaration
	#endregion

	#endregion
	
	
	#region method declaration

	#region static method declaration
	#endregion
	
	#region public member method declaration
	

	/// <summary>
	/// Rebuilds the cache from TableManager. GetKeyArray returns the table's column-0 keys in
	/// sorted order, each row is fetched by that key, and the row is then stored under its own nID,
	/// not the column-0 key. The table must already be loaded under the asset name GlobalTextData;
	/// otherwise GetKeyArray returns null and reading its Length throws. Two rows with the same nID
	/// make Add throw, which leaves the cache partly filled.
	/// </summary>
	public void Init()
	{
		// Clearing first lets Init run again after the tables are reloaded without duplicate-key
		// errors.
		hashText.Clear();

		object[] keyArray = TableManager.GetInstance.GetKeyArray("GlobalTextData");
		for(int i = 0 ; i < keyArray.Length ; ++i)
		{
			// GetHashData returns the boxed struct and the cast unboxes a copy; the keys come from
			// this same table, so each lookup finds its row.
			TableManager.GlobalTextData data = (TableManager.GlobalTextData)TableManager.GetInstance.GetHashData<TableManager.GlobalTextData>("GlobalTextData", keyArray[i]);
			hashText.Add(data.nID, data);
		}				        
	}
	
	public string GetMessage(int nIndex)
	{
		// An empty cache, as before Init, yields an empty string. Once the cache is filled, nIndex
		// must be an existing nID, because a missing key gives null and the cast to the struct
		// then throws.
		if(hashText.Count == 0)
			return string.Empty;
			
		TableManager.GlobalTextData data = (TableManager.GlobalTextData)hashText[nIndex];
					
		// The locale is read again for each comparison; any language other than these three falls
		// through to an empty string.
		if(UserInfoManager.GetInstance.GetLocale() == SystemLanguage.Korean)
			return data.szKor;
		if(UserInfoManager.GetInstance.GetLocale() == SystemLanguage.English)
			return data.szEng;		
		if(UserInfoManager.GetInstance.GetLocale() == SystemLanguage.Japanese)		
			return data.szJpn;
			
		return string.Empty;
	}

	/// <summary>
	/// Returns the first store item whose ClassName equals szItemCode exactly, case-sensitive. Its
	/// name is wrapped in a bracketed hex color tag closed by [-] and followed by a fixed Korean
	/// question. Returns an empty string when nothing matches.
	/// </summary>
	public string GetTradeMessage(string szItemCode)
	{
		string szClassName = string.Empty;

		foreach(StoreItem item in UserInfoManager.GetInstance.storeCharCollection.StoreItem)
		{
			if(item.ClassName.Equals(szItemCode))
			{
				return "[FFFF00][ "+item.ClassName+" ][-] 을 소환하겠습니까?";
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Built-in Korean strings by fixed index, independent of both the locale and the loaded table.
	/// Index 38 has no case, so like any other unlisted index it returns an empty string. Indexes 0
	/// and 4 return identical text.
	/// </summary>
	public string GetLocalMessage(int nIndex)
	{		
		switch(nIndex)
		{
		case 0:
			// The text ends with an ID label and a colon, so the caller appends the identifier
			// after it; 27, 43 and 44 also end with a label that waits for a value.
			return "서버와의 접속이 실패하였습니다.\n"+
					"자세한 문의는 고객센터(0000-0000)를 통해 주세요.\n"+
					"문의 접수에는 ID가 필요하니 아래의 아이디를 참고해 주세요.\n ID : ";	
		case 1:
			return "골드가 부족합니다";
			
		case 2:
			return "루비가 부족합니다";
			
		case 3:
			return "구입창으로 이동하시겠습니까?";
		case 4:
			return "서버와의 접속이 실패하였습니다.\n"+
				    "자세한 문의는 고객센터(0000-0000)를 통해 주세요.\n"+
					"문의 접수에는 ID가 필요하니 아래의 아이디를 참고해 주세요.\n ID : ";			
		case 5:
			return "님이 다같이칼칼칼 초대메세지를 보냈습니다.";
			
		case 6:
			return "로그아웃이 되어서 재시작합니다";
			
		case 7:
			return "구입이 완료되었습니다";
			
		case 8:
			return "구입이 실패하였습니다";
			
		case 9:
			return "을(를) 구입하시겠습니까?";
			
		case 10:
			return "용기를 받지 않도록 설정하시겠습니까?";
		case 11:
			return "선택한 아이템이 없습니다";
		case 12:
			return "현재 착용중인 아이템입니다";
		case 13:
			return "이미 보유중인 아이템입니다";
		case 14:
			return "종료하시겠습니까?";
		case 15:
			return "용기가 없습니다. \n용기 구입창으로 이동하시겠습니까?";
		case 16:
			return "용기를 받도록 설정하시겠습니까?";
		case 17:
			return "강화할 대상이 없습니다";
		case 18:
			return "친구에게 초대메세지가 전송됩니다\n계속진행하시겠습니까?";
		
		case 19:
			return "친구에게 용기가 전송됩니다\n계속진행하시겠습니까?\n(카카오톡 메세지가 전송됩니다.)";
		
		case 20:
			return "펫을 소환하시겠습니까?";		
		case 21:
			return "선택한 펫이 없습니다.";
		case 22:
			return "성공하였습니다.";
		case 23:
			return "탈퇴하시면 7일간 재가입이 불가능하고, 골드, 루비, 랭크등의 정보가 삭제됩니다\n탈퇴하시겠습니까?";
		case 24:
			return "정상처리되었습니다\n게임이 종료됩니다.";
		case 25:
			return "일일 퀘스트";
		case 26:
			return "즉석 퀘스트";
		case 27:
			return "남은 횟수 : ";
		case 28:
			return "달린거리";
		case 29:
			return "획득골드";
		case 30:
			return "연속킬수";
		case 31:
			return "최고";
		case 32:
			return "최고레벨입니다";
		case 33:
			return "더 이상 소환할 펫이 없습니다";			
		case 34:
			return "친밀도 100%가 되었습니다.";
		case 35:
			return "캐릭터레벨이 부족합니다";
		case 36:
			return "새로운 버전으로 업데이트 하기 위해서 스토어로 이동합니다";
		case 37:
			return "주간 랭킹 보상";
		case 39:
			return "루비 구입창으로 이동하시겠습니까?";		
		case 40:
			return "골드 구입창으로 이동하시겠습니까?";
		case 41:
			return "용기를 요청 상태로 바꾸시겠습니까?";
		case 42:
			return "중복된 로그인 요청이 있습니다.";
		case 43:
			return "현재 고객님은 탈퇴 처리 중에 있습니다.\n"+
					"탈퇴 후 7일 후부터 재가입 하실 수 있습니다.\n"+
					"탈퇴를 취소 하시려면 하단에 표기 된 자신의 KAKAO ID를 확인하시고 고객센터에 문의해 주시기 바랍니다.\n\t"+
					"고객센터 : 0000-0000\n\t"+
					"1:1문의 : http://support.example\n\n\t"+
					"KAKAO ID : ";
		case 44:
			return "현재 고객님 계정은 블럭 상태 입니다.\n"+
				"블럭 상태에 대해 문의하시려면 하단에 표기 된 자신의 KAKAO ID를 확인하시고 고객센터에 문의해 주시기 바랍니다.\n\t"+
				"고객센터 : 0000-0000\n\t"+
				"1:1문의 : http://support.example\n\n\t"+
				"KAKAO ID : ";
		case 45:
			return "탈퇴 처리가 완료되었습니다. 새로 가입하시겠습니까?";
		case 46:
			return "릴레이 지정이 실패했습니다.";			
		
		case 47:
			return "추가골드획득";
		case 48:
			return "추가점수획득";
		case 49:
			return "공격 반경";
		case 50:
			return "공격 속도";
		case 51:
			return "공격 횟수";
		case 52:
			return "쿨타임";
		case 53:
			// The leading space lets this unit follow a number directly, as with 54 and 64.
			return " 회";
		case 54:
			return " 초";
		case 55:
			return "MAX";
		case 56:
			return "레벨업";
		case 57:
			return "공격 시간";
		
		case 58:
			return "골드 획득";
		case 59:
			return "점수 획득";
		case 60:
			return "펫이 없습니다";
		
		case 61:
			return "결제에 성공하였습니다.";
		
		case 62:
			return "결제를 실패하였습니다.";
		
		case 63:
			return "추가 점수";

		case 64:
			return " 점";
			
		case 65:
			return "추가 골드";
			
		case 66:
			return "체험하기";
			
		case 67:
			return "구입";
			
		case 68:
			return "선택";
			
		case 69:
			return "보유중";
			
		case 70:
			return "선택중";
			
		case 71:
			return "쿠폰입력";

		case 72:
			return "닫 기";

		case 73:
			return "확 인";

		case 74:
			return " 을(를) 구입하시겠습니까?";

		case 75:
			return "캐릭터 없음";

		case 76:
			return "무기 없음";
			
		case 77:
			// 약관에 동의하셔야 탈퇴가 가능합니다.
			return "약관에 동의하셔야 탈퇴가 가능합니다";
			
		case 78:
			// 입력한 문구가 없습니다.
			return "입력한 문구가 없습니다";
		case 79:
			return "용기를 받고 친구에게 보내주면 친밀도 3점이 증가합니다. 용기를 받고 보내시겠습니까? (카카오톡 메세지로 전송됩니다.)";			

		case 80:
			// 수락 되었습니다.
			return "수락 되었습니다.";
		case 81:
			//펫이 없습니다
			return "펫이 없습니다";			
		case 82:
			//펫구입창을 통해서
			return "펫구입창을 통해서";
		case 83:
			return "구입가능합니다";		
		case 84:
			return "동료가 없습니다.";
		case 85:	
			return "동료 구입 창에서\n구입 가능합니다.";

		case 86:
			return "서버요청시간이 초과되었습니다.";
			
		case 87:
			return "일 간 띄우지 않기";
			
		default:		
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Korean title words by index. Only 1–12, 20, 21 and 121–138 have cases; 0, 9 and 123 return
	/// empty explicitly, and every other index falls to the empty default.
	/// </summary>
	public string GetTitleText(int nIndex)
	{
		switch(nIndex)
		{
		case 0:
			return string.Empty;
		case 1:
			return "골드";
			
		case 2:
			return "루비";
			
		case 3:
			return "점수";
			
		case 4:
			return "용기";
			
		case 5:
			return "캐릭터";
			
		case 6:
			return "무기";

		case 7:
			return "펫";
			
		case 8:
			return "게임아이템";
			
		case 9:
			return string.Empty;
			
		case 10:
			return "친구초대";
			
		case 11:
			return "주간랭크";
			
		case 12:
			return "메시지";

		case 20:
			return "게임결과";

		case 21:
			return "최고기록";
		
		case 121:
			return "자랑하기";

		case 122:
			return "초대하기";
			
		case 123:
			return string.Empty;

		case 124:
			return "알림";
			
		case 125:
			return "이벤트";
		
		case 126:
			return "명";
						
		case 127:
			return "ID";
					
		case 128:
			return "게임문의";
			
		case 129:
			return "현재버전";
			
		case 130:
			return "펫 없음";			
		
		case 131:
			return "일";
			
		case 132:
			return "시간";
			
		case 133:
			return "분";
			
		case 134:
			return "추가 골드";

		case 135:
			return "추가 점수";

		case 136:
			return "리뷰 보상";
			
		case 137:
			return "초";

		case 138:
			return "홈페이지";
			
		default:
			return string.Empty;
		}
	}	
	
	/// <summary>
	/// Progress captions for loading steps 1–19. Steps 10 through 17 share one caption; 0 and any
	/// index above 19 return empty.
	/// </summary>
	public string GetLoadingName(int nIndex)
	{
		switch(nIndex)
		{
		case 1:
			return "로그인 대기중";
			
		case 2:
			return "서버에 접속중....";
			
		case 3:
			return "유저 체크중...";
			
		case 4:
			return "로그인 정보 로딩중...";
			
		case 5:
			return "유저정보 로딩중...";
			
		case 6:
			return "리워드정보 로딩중...";
			
		case 7:			
			return "전체아이템정보 로딩중...";
			
		case 8:
			return "랭크 정보 로딩중...";
			
		case 9:
			return "메세지 정보 로딩중...";
			
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 17:
			return "상점 정보 로딩중...";
		
		case 18:
			return "공지사항 로딩중...";
			
		case 19:
			return "게임 접속중...";
			
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Maps a popup index to a sprite name. Several indexes share a sprite: 11 and 19; 10 and 22;
	/// and 16, 17, 33 and 35. Index 3 returns empty, as do the gaps 24–29 and 34.
	/// </summary>
	public string GetSpriteName(int nIndex)
	{
		switch(nIndex)
		{
		case 1:
			return "ui_pop_title_gold_buy_text";
			
		case 2:
			return "ui_pop_title_ruby_buy_text";
		
		case 3:
			return string.Empty;
			
		case 4:
			return "ui_pop_title_arrow_buy_text";
		
		case 5:
			return "ui_itemstore_character_text";
			
		case 6:
			return "ui_itemstore_weapon_text";
		 
		case 7:
			return "ui_itemstore_pet_text";
			
		case 8:
			return "ui_itemstore_title_text";
			
		case 9:
			return "을(를) 구입하시겠습니까?";
			
		case 10:
			return "ui_pop_title_invite_text";
			
		case 11:
			return "ui_pop_title_ranking_result_text";
			
		case 12:
			return "ui_pop_title_message_text";
			
		case 13:
			return "ui_coin_img";
		
		case 14:
			return "ui_ruby_img";
			
		case 15:
			return "icon_popup_dollor";
					
		case 16:
			return "ui_pop_title_ranking_reward_text";

		case 17:
			return "ui_pop_title_ranking_reward_text";
			
		case 18:
			return "ui_pop_title_mission_completion_reward_text";

		case 19:
			return "ui_pop_title_ranking_result_text";
			
		case 20:
			return "ui_pop_title_result_text";			
			
		case 21:
			return "ui_pop_title_boast_text";
			
		case 22:
			return "ui_pop_title_invite_text";

		case 23:
			return "ui_pop_title_arrow_text";
			
		case 30:
			return "ui_pop_title_finish_text";
		
		case 31:
			return "ui_pop_title_intimacy_reward_text";

		case 32:
			return "ui_pop_title_event_text";

		case 33:
			return "ui_pop_title_ranking_reward_text";

		case 35:
			return "ui_pop_title_ranking_reward_text";
			
		default:
			return string.Empty;
		}		
	}
	#endregion
	
	#region protected member method declaration
	#endregion
	
	#region private member method declaration
	#endregion

	#endregion
}
