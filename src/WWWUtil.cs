/*
 * Static helpers for server requests. AddField turns a dictionary into a POST form plus an
 * encrypted copy of its text fields, AES_encrypt and GetEncrypy perform the encryption with keys
 * from UserInfoManager, and the ConvertXml family deserializes XML into objects or lists, as
 * DownloadManager does for version lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;

public class WWWUtil
{
	const string serverIP = "http://192.168.0.9:80/";

	/// <summary>
	/// Returns null when the first Seckeys entry is empty. Int and string values go into the form
	/// and are joined as key=value pairs with &amp;, so {a:1, b:"x"} gives "a=1&amp;b=x"; byte
	/// arrays go into the form only, and other types are skipped. The joined text is encrypted and
	/// added as the field Aidx.
	/// </summary>
	public static WWW AddField(string szUrl, Dictionary<string, object> post)
	{
		if (string.IsNullOrEmpty(UserInfoManager.GetInstance.Seckeys[0]))
			return null;
		
		WWWForm form = new WWWForm();	
		string szRequest = string.Empty;
		
		foreach(KeyValuePair<string, object> p in post)
		{
			if(p.Value.GetType() == typeof(int))
			{
				form.AddField(p.Key, (int)p.Value);
				
				if(!string.IsNullOrEmpty(szRequest))
					szRequest += "&";
				
				szRequest += (p.Key + "=" + p.Value);
			}
			else if(p.Value.GetType() == typeof(string))
			{
				form.AddField(p.Key, (string)p.Value);
				
				if(!string.IsNullOrEmpty(szRequest))
					szRequest += "&";
				
				szRequest += (p.Key + "=" + p.Value);
			}
			else if(p.Value.GetType() == typeof(byte[]))
			{
				form.AddBinaryData(p.Key, (byte[])p.Value);
			}
		}
		
		string szResult = AES_encrypt(UserInfoManager.GetInstance.Seckeys[1], UserInfoManager.GetInstance.Seckeys[2], szRequest); 
		
		form.AddField("Aidx", szResult);
		Debug.Log("쿼리 요청 - 암호화 : " + szResult);
		
		return new WWW(szUrl, form);
	}
	
	#region AddField Encrypt
	
	public static string GetEncrypy(string szText)
	{
		if (string.IsNullOrEmpty(szText))
		{
			return string.Empty;
		}
		
		return AES_encrypt(UserInfoManager.GetInstance.Seckeys[1], UserInfoManager.GetInstance.Seckeys[2], szText); 
	}
	
	public static string GetEncrypy(string szSec1, string szSec2, string szText)
	{
		if (string.IsNullOrEmpty(szText))
		{
			return string.Empty;
		}
		
		return AES_encrypt(szSec1, szSec2, szText); 
	}
	
	/// <summary>
	/// Rijndael with a 256-bit key, a 256-bit block and PKCS7 padding; both Base64 strings must
	/// decode to 32 bytes to fit those sizes, and the result is returned as Base64.
	/// </summary>
	public static string AES_encrypt(string AES_Key, string AES_IV, string Input)
	{
		RijndaelManaged aes = new RijndaelManaged();
		aes.KeySize = 256;
		aes.BlockSize = 256;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = Convert.FromBase64String(AES_Key);
		aes.IV = Convert.FromBase64String(AES_IV);
		ICryptoTransform encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
		
		byte[] xBuff = null;
		using (var ms = new MemoryStream()) {
			using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write)) {
				byte[] xXml = System.Text.Encoding.UTF8.GetBytes(Input);
				cs.Write(xXml, 0, xXml.Length);
			}
			// The CryptoStream is disposed before ToArray, so its final padded block is already in
			// the memory stream.
			xBuff = ms.ToArray();
		}
		
		String Output = Convert.ToBase64String(xBuff);
		return Output;
	}
	
	public static string SetEncriptMAC(System.Collections.Generic.Dictionary<string, object> post)
	{
		string szQuery = string.Empty;
		
		foreach(KeyValuePair<string, object> p in post)
		{
			if(!string.IsNullOrEmpty(szQuery))
				szQuery += "&";
			
			szQuery += (p.Key + "=" + p.Value);
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns false only when the text parses as the integer -666; any other number or non-numeric
	/// text gives true.
	/// </summary>
	public static bool GetAuth(string p_szText)
	{
		int RTN = 0;

	    if (int.TryParse(p_szText, out RTN))
		{
	        if (RTN == -666)
			{
	            return false;
	        }
	    }
		
		return true;
	}
	
	#endregion AddField Encrypy
	
	#region Convert XML
	
	/// <summary>
	/// Deserializes a single T from XML bytes; a parse error returns default(T).
	/// </summary>
	public static T ReqConvertXML<T>(byte[] data)
	{

		T obj = default(T); 

		Stream StreamReader = new MemoryStream(data);

		if(StreamReader != null)
		{
			System.Xml.XmlReader reader = System.Xml.XmlReader.Create(StreamReader);
			
			if(reader != null)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				try
				{
						obj = (T)serializer.Deserialize(reader);
				}
				catch(Exception e)
				{
					
				}
				
				reader.Close();
			}
			StreamReader.Close();
		}
		
		return obj;
	}
	
	/// <summary>
	/// Like ReqConvertXML but with a List&lt;T&gt; root; returns null when parsing fails.
	/// </summary>
	public static List<T> ConvertXml<T>(byte[] byteXmlData)
	{
		List<T> obj = null;

		Stream StreamReader = new MemoryStream(byteXmlData);
		if(StreamReader != null)
		{
			System.Xml.XmlReader reader = System.Xml.XmlReader.Create(StreamReader);
			
			if(reader != null)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
				try
				{
					obj = (List<T>)serializer.Deserialize(reader);
				}
				catch(Exception e)
				{
					
				}
				
				reader.Close();
			}
			StreamReader.Close();
		}
		
		return obj;
	}
	
	public static List<T> ConvertXml<T>(string szXmlData)
	{
		List<T> obj = null;
		
		StringReader StreamReader = new StringReader(szXmlData);
		// This read discards the first character, so parsing starts at the second.
		StreamReader.Read();
		
		System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(StreamReader);
		if(reader != null)
		{
			// With no resolver, external references in the XML are not fetched.
			reader.XmlResolver = null;
			XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
			try
			{
				obj = (List<T>)serializer.Deserialize(reader);
				reader.Close();
			}
			catch(Exception e)
			{
				
			}
			
			reader.Close();
		}
		
		return obj;
	}
	
	/// <summary>
	/// Here the argument is a file path or URL that XmlTextReader opens, not XML text.
	/// </summary>
	public static List<T> ConvertFileXml<T>(string szXmlData)
	{
		List<T> obj = null;

		System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(szXmlData);
		if(reader != null)
		{
			reader.XmlResolver = null;
			XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
			try
			{
				obj = (List<T>)serializer.Deserialize(reader);
				reader.Close();
			}
			catch(Exception e)
			{
				
			}

			reader.Close();
		}
		
		return obj;
	}
	
	#endregion Convert XML
}
