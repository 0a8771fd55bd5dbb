/*
 * Coupon reply read from the CouponInfoCollection XML root: the result status codes, then the
 * coupon entries.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("CouponInfoCollection")]
public class CouponInfoCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("CouponInfos"), XmlArrayItem("CouponInfo", typeof(CouponInfo))]
	public CouponInfo[] CouponInfo { get; set; }
}
