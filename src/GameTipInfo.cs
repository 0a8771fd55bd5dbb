/*
 * A game tip record; it declares no fields to read.
 */
using System.Xml.Serialization;

public class GameTipInfo
{
}
