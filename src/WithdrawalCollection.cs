/*
 * Maps the server's withdrawal XML reply, which carries only the result codes under ResultStatus.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("WithdrawalCollection")]
public class WithdrawalCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }
}
