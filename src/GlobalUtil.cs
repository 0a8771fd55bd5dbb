/*
 * Static helpers shared across the game: network reachability, type conversion, file and text
 * checks, an FPS averager updated each frame, a time throttle, and reversible encodings for stored
 * integers and floats.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;

public class GlobalUtil {
	
	private static float	g_Accum 			= 0;
	private static float	g_Frames 			= 0;
	private static float	g_Timeleft 			= 0;
	private static float	g_FPS 				= 0;
	private static float	g_UpdateInterval 	= 0.5f;
	
	/// <summary>
	/// Maps reachability to 0 for none, 1 for carrier data and 2 for local network.
	/// </summary>
	public static int CanUseNetWork() {
		int nReturn = 0;
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			nReturn = 0;
		} else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			nReturn = 1;
		} else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			nReturn = 2;
		}
				
		return nReturn;
   }
	
	public static void GC_Collect() {
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	/// <summary>
	/// On a failed conversion it logs and returns default(T), such as 0 for int.
	/// </summary>
	public static T To<T>(object p_objValue) {
		T retValue;
		retValue = default(T);
		try
		{
			retValue = (T)Convert.ChangeType(p_objValue, typeof(T));
		}
		catch (Exception)
		{
			Debug.LogError("ChangeType 형변환 실패(T) => 값 : " + p_objValue + ", 타입 : " + typeof(T));
		}

		return retValue;
	}
    
	// <기능 - 핸드폰에서 실행>
	// 특수 문자로  치환 되어 있는 문자열을
	// 원본 문자열 형태로 되돌려준다.
	public static string JsonReplace (string strName)
	{
		return System.Uri.UnescapeDataString(strName);
	}


	// <기능 - 핸드폰에서 실행>
	// 텍스트 파일을 읽어 스트링으로 재생성한다.
	public static string ReadTextFile( string strFullPathName )
	{
		string strTxtData = string.Empty;

		FileStream fsReader = new FileStream( strFullPathName, FileMode.Open, FileAccess.Read );
		
		using(StreamReader sr = new StreamReader(fsReader))
		{
			while(!sr.EndOfStream)
			{ 
				// Lines are joined with no separator, so "a" and "b" on two lines become "ab".
				strTxtData += sr.ReadLine();
			}
		}

		return strTxtData;
	}
	
	public static bool EmailRegex(string strEmailAddress){
		string strRegex = @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$";
		
		Regex regex = new Regex(strRegex);
		return regex.IsMatch(strEmailAddress);
	}
	
	public static bool TryDateTime(string strDateTime){
	    try
	    {
			// 형식 검사
			string[] aDate = strDateTime.Split('-');
			// Requires exactly two hyphens before DateTime.Parse is tried, so slash-separated
			// dates are rejected.
			if(aDate.Length != 3)
				return false;
			
	        DateTime.Parse(strDateTime);
	    }		
	    catch (Exception)
	    {
	        Debug.Log("날짜 형식이 잘못되었습니다.");
	        return false;
	    }
		
	    return true;
	}
	
	
    /// <summary>
    /// Averages timeScale/deltaTime over each 0.5 s window, so GetFps changes at most twice a
    /// second.
    /// </summary>
    public static void UpdateFps() {
        g_Timeleft -= Time.deltaTime;
        g_Accum += Time.timeScale / Time.deltaTime;
        ++g_Frames;
         
        // Interval ended - start new interval
        if( g_Timeleft <= 0.0 ) {	 
            g_FPS = g_Accum / g_Frames;
            g_Timeleft = g_UpdateInterval;
            g_Accum = 0.0f;
            g_Frames = 0;
        }
    }
	
    public static int GetFps() {
		return (int)g_FPS;
    }
	
	
	/// <summary>
	/// Returns true at most once per p_fTime seconds and then moves p_fLastTime to now.
	/// </summary>
	public static bool GetLastUpdate( float p_fTime, ref float p_fLastTime) {
		if( (Time.time - p_fLastTime ) >= p_fTime ) {
			p_fLastTime = Time.time;
			return true;
		}
		
		return false;
	}
	
	// ... 으로 붙이기
	public static string ConvertEllipsisString(UIFont uiFont, string szText, float fMaxWidth) {
		string szLine = uiFont.WrapText(szText, fMaxWidth, 1);
		
		return szLine;
	}
	
	public static int GetSecureInteger(string i_szValue)
	{
		// XOR with the same constant as SetSecureInteger, so applying it twice returns the
		// original value.
		return int.Parse(i_szValue) ^ 112323;
	}
	
	public static void SetSecureInteger(out string i_szValue, int i_nValue)
	{
		i_szValue = (i_nValue ^ 112323).ToString();
	}
	
	public static float GetSecureFloat(string i_szValue)
	{
		// Inverts SetSecureFloat: 2 is stored as 239, and (239 - 45) / 97 gives back 2.
		return (float.Parse(i_szValue) - 45) / 97;
	}
	
	public static void SetSecureFloat(out string i_szValue, float i_fValue)
	{
		i_szValue = ((i_fValue * 97) + 45).ToString();
	}
}
