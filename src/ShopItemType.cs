/*
 * Lists shop item categories from 0; Last, value 8, follows them.
 */
using UnityEngine;

public enum ShopItemType
{	
	Character=0,
	Weapon,
	Pet,
	Consume,
	Exchange,
	Pay,
	Helper1,
	Helper2,
	Last,
};
