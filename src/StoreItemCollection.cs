/*
 * Root of a store reply. Status codes and StoreItem entries each sit in a wrapper, and an absent
 * wrapper leaves its array null.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("StoreItemCollection")]
public class StoreItemCollection
{
	[XmlArray("ResultStatus"), XmlArrayItem("ResultCode", typeof(ResultCode))]
	public ResultCode[] ResultCode { get; set; }

	[XmlArray("StoreItems"), XmlArrayItem("StoreItem", typeof(StoreItem))]
	public StoreItem[] StoreItem { get; set; }
}
