/*
 * One status entry whose code and msg come from lowercase XML attributes.
 */
using System.Xml.Serialization;

public class ResultCode
{
	[XmlAttributeAttribute("code")]
	public string code;

	[XmlAttributeAttribute("msg")]
	public string msg;
}
