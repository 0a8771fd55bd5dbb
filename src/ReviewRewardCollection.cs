/*
 * Root of a review reward reply that carries only its status codes.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("ReviewRewardCollection")]
public class ReviewRewardCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }
}
