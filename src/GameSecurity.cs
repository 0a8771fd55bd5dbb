/*
 * Fetches a comma-separated key list from the server and, once it arrives, runs the reward steps
 * that depend on it: an intimacy-rate reward check, a pending invite reward, and an inventory
 * window update. A singleton component, found in the scene or created on demand, hosts the
 * coroutines. RefreshSecKey stores the rate in nCheckIntimate and the wait box id in nMsgID, and
 * ReqSecKey reads both once the request returns. CheckIntimateRate may start ReqIntimateReward,
 * which fetches and displays the reward. bInviteReward must be set before the key request finishes
 * for CompleteInviteReward to run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class GameSecurity : MonoBehaviour
{
	private int nCheckIntimate;
	static GameSecurity sInstance = null;
	/// <summary>
	/// Looks up an existing component in the scene first. Only if none exists does it create a
	/// GameObject named "GameSecurity" to hold one, so callers do not get null.
	/// </summary>
	public static GameSecurity GetInstance
	{
		get
		{
			if( sInstance == null )
			{
				sInstance = FindObjectOfType( typeof( GameSecurity ) ) as GameSecurity;
			}
			
			if( sInstance == null )
			{
				GameObject go = new GameObject( "GameSecurity" );
				sInstance = go.AddComponent< GameSecurity >();
			}
				
			return sInstance;
		}
	}
	
	void OnApplicationQuit()
	{
		// Drops the static reference so the getter does not keep returning a component from the
		// ended session.
		sInstance = null;
	}
	
	void Start ()
	{
		// Claims the singleton slot only if it is empty, so a later component does not replace one
		// the getter already returned.
		if( sInstance == null )
		{
			sInstance = this;
		}
	}
	
	public void RefreshSecKey( int nIntimateRate = 0 )
	{
		if( GlobalValue.IsLog )
			Debug.Log( "보안키 갱신 요청" );
		// Kept in a field because ReqSecKey reads it only after the web request returns.
		nCheckIntimate = nIntimateRate;
		// ReqSecKey removes this wait box once the request ends, whether it succeeded or failed.
		nMsgID = MessageBoxManager.GetInstance.AddMessageBox( MBStyle.Wait, string.Empty );
		StartCoroutine( ReqSecKey() );
	}
	
	IEnumerator ReqSecKey()
	{
		if( GlobalValue.IsLog )
			Debug.Log( "보안키 갱신 요청" );
		
		bool bComplete = false;
		string szGet = GlobalValue.szWebURL + "basicInfo/rsaKey";
		WWWForm wForm = new WWWForm();
		wForm.AddField( "sec", "SEC_TOKEN_PLACEHOLDER" );
		WWW www = new WWW( szGet, wForm );
		yield return www;

		if( GlobalValue.IsLog )
			Debug.Log( www.text );
		
		// A non-empty body with no error becomes the key list, split on commas, so "a,b,c" gives
		// three entries. An empty body leaves the previous keys in place and skips the follow-up
		// steps.
		if( www.error == null )
		{
			if( !string.IsNullOrEmpty( www.text ) )
			{
				UserInfoManager.GetInstance.Seckeys = www.text.Split( ',' );
				
				if( GlobalValue.IsLog )
				{
					foreach( string sec in UserInfoManager.GetInstance.Seckeys )
					{
						if( GlobalValue.IsLog )
							Debug.Log( "섹 : " + sec );
						
					}
				}
				bComplete = true;
			}
		}
		else
		{
			if( GlobalValue.IsLog )
				Debug.LogError( "섹이 없음" );
			// This also stops any other coroutine running on this component, such as a pending
			// ReqIntimateReward.
			StopAllCoroutines();
			MessageBoxManager.GetInstance.AddMessageBox( MBStyle.Error, "Error" );
		}
		
		MessageBoxManager.GetInstance.RemoveMessageBox( nMsgID );
		
		
		www.Dispose();
		www = null;
		
		// The follow-up steps run only when new keys arrived.
		if( bComplete )
		{
			CheckIntimateRate( nCheckIntimate );
			
			if( bInviteReward )
			{
				CompleteInviteReward();
			}
			
			
			GameObject goInven = GameObject.Find( "InvenWindow" );
			InvenWindow iw = goInven ? goInven.GetComponent< InvenWindow >() : null;
			if( iw )
			{
				iw.SetInvenWindowAfterInvite();
			}
			
			
		}
		yield return true;
	}
	
	public void CheckIntimateRate( int nRate )
	{
		// A rate of 130 stores 30 and starts a reward request. A rate of 99 leaves the rate
		// untouched. UpdateInfo runs in both cases.
		if( nRate >= 100 )
		{
			UserInfoManager.GetInstance.userinfoCollection.UserInfo[ 0 ].IntimateRate = nRate - 100;
			
			if( UserInfoManager.GetInstance.userinfoCollection.UserInfo[ 0 ].IntimateRate < 0 )
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[ 0 ].IntimateRate = 0;
			
			
			// This local id is separate from the nMsgID field, so the reward request's wait box is
			// tracked apart from the key request's.
			int nMsgID = MessageBoxManager.GetInstance.AddMessageBox( MBStyle.Wait, string.Empty );
			StartCoroutine( ReqIntimateReward(nMsgID) );
		}
		UserInfoManager.GetInstance.UpdateInfo();
	}
	
	[HideInInspector]
	public bool bInviteReward = false;
	
	private int nMsgID = -1;
	
	IEnumerator ReqIntimateReward( int nMsg )
	{
		bool bComplete = false;
		WWWForm wForm = new WWWForm();
		wForm.AddField( "Uid", UserInfoManager.GetInstance.szUid );
		wForm.AddField( "AuthToken", UserInfoManager.GetInstance.szServerToken );
		string szGet = GlobalValue.szWebURL + "userInfo/checkIntimateRateXml";
		WWW www = new WWW( szGet, wForm );
		yield return www;
		IntimateRewardCollection irc = new IntimateRewardCollection();
		if( www.error == null )
		{
			irc = WWWUtil.ReqConvertXML< IntimateRewardCollection >( www.bytes );
			// Success requires the first result code to equal GlobalValue.ResultCode. After a
			// network error nothing is parsed and the empty collection stays.
			if( irc.ResultCode[ 0 ].code.Equals( GlobalValue.ResultCode ) )
			{
				bComplete = true;
			}
		}
		www.Dispose();
		www = null;
		
		MessageBoxManager.GetInstance.RemoveMessageBox( nMsg );
		
		if( bComplete )
		{
			IntimateReward intimate = irc.IntimateReward[ 0 ];
			RewardData data = new RewardData();
			
			// Types 1 and 2 get a sprite by id with no content text. Types 3 and 5 take the
			// thumbnail and name from a store item looked up by RewardItem, and leave both unset
			// if the item is not found. Any other type shows only the title.
			if( intimate.RewardType == 1 )
			{
				data.szRewardThumb = GlobalText.GetInstance.GetSpriteName( 13 );
			}
			else if( intimate.RewardType == 2 )
			{
				data.szRewardThumb = GlobalText.GetInstance.GetSpriteName( 14 );
			}
			else if( intimate.RewardType == 3 )
			{
				StoreItem getItem = UserInfoManager.GetInstance.GetStoreItem( PopStyle.GameItem, intimate.RewardItem );
				if( getItem != null )
				{
					data.szRewardThumb = getItem.Texture1;
					data.szRewardContent = getItem.ConsumeName;
				}
			}
			else if( intimate.RewardType == 5 )
			{
				StoreItem getItem = UserInfoManager.GetInstance.GetStoreItem( PopStyle.Character, intimate.RewardItem );
				if( getItem != null )
				{
					data.szRewardThumb = getItem.Texture1;
					data.szRewardContent = getItem.ClassName;
				}
			}
			
			data.szTitle = GlobalText.GetInstance.GetLocalMessage( 34 );
			
			data.goTarget = null;
			data.szMethod = string.Empty;
			data.rewardType = RewardData.RewardType.Intimate;
			MessageBoxManager.GetInstance.AddMessageBoxData( MBStyle.Reward, data );
		}
		else
		{
			// On failure, an OK box shows local message 4 followed by the user's Uid.
			MessageBoxManager.GetInstance.AddMessageBox( MBStyle.OK, string.Empty, GlobalText.GetInstance.GetLocalMessage( 4 ) + UserInfoManager.GetInstance.userinfoCollection.UserInfo[ 0 ].Uid );
		}
		
		yield return true;
	}
	
	/// <summary>
	/// Clears the flag first, so the invite reward runs once each time the flag is set. A
	/// RewardType of 0 or less shows no box, but the invite count is still updated.
	/// </summary>
	void CompleteInviteReward()
	{
		bInviteReward = false;
		if( UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].RewardType > 0 )
		{
			RewardData data = new RewardData();
			data.szTitle = "초대이벤트 보상";
			data.goTarget = null;
			data.szMethod = string.Empty;
			data.rewardType = RewardData.RewardType.Event;
			if( UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].RewardType == 1 )
			{
				data.szRewardContent = UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].RewardGold.ToString();
				data.szRewardThumb = "ui_coin_img.png";
			}
			else if( UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].RewardType == 2 )
			{
				data.szRewardContent = UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].RewardRuby.ToString();
				data.szRewardThumb = "ui_ruby_img.png";
			}
			else if( UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].RewardType == 3 )
			{
				StoreItem getItem = UserInfoManager.GetInstance.GetStoreItem( PopStyle.Weapon, UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].WeaponIndex );
				data.szRewardContent = getItem.WeaponName;
				data.szRewardThumb = getItem.Texture1;
			}
			else if( UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].RewardType == 5 )
			{
				// If the player already owns the rewarded class, the box shows 120 rubies in place
				// of the class.
				bool bRefund = false;
				StoreItem getItem = UserInfoManager.GetInstance.GetStoreItem( PopStyle.Character, UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].ClassIndex );
				foreach( MyClassInfo mInfo in UserInfoManager.GetInstance.userinfoCollection.ClassInfo )
				{
					if( mInfo.ClassIndex == UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].ClassIndex )
					{
						data.szRewardContent = 120.ToString();
						data.szRewardThumb = "ui_ruby_img.png";
						bRefund = true;
						break;
					}
				}
				
				if( !bRefund )
				{
					data.szRewardContent = getItem.ClassName;
					data.szRewardThumb = getItem.Texture1;
				}
				
			}
			MessageBoxManager.GetInstance.AddMessageBoxData( MBStyle.Reward, data );
		}
		
		// TotalInviteCount is incremented only when a GridListWindow with that component exists.
		// The label shows InviteCount from the invite info, not the incremented total.
		if( GameObject.Find( "GridListWindow" ) )
		{
			GridListWindow gInven = GameObject.Find( "GridListWindow" ).GetComponent< GridListWindow >();
			if( gInven )
			{
				UserInfoManager.GetInstance.userinfoCollection.UserInfo[ 0 ].TotalInviteCount++;
			gInven.labelInviteCount.text = UserInfoManager.GetInstance.inviteInfoCollection.IntimateRateInfo[ 0 ].InviteCount + " 명";
			}
		}
	}
}
