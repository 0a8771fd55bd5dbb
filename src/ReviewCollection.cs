/*
 * Root of a review reply that carries only its status codes.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("ReviewCollection")]
public class ReviewCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }
}
