/*
 * Declares reward bonus kinds and list sort keys as plain enums.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Web;
using System.Security.Cryptography;
using com.QH.APPlatform.SDK;

public enum BonusType
{
	/// <summary>
	/// Numbering starts at 1, so the kinds run from 1 to 7 and zero matches none.
	/// </summary>
	Bonus_Gold = 1, //角色游戏币
	Bonus_Exp,      //角色经验
	Bonus_Item,     //角色道具
	Bonus_Spirit,   //魂星
	Bonus_Energy,   //角色能量
	Bonus_Peerage,  //角色爵位
    Bonus_CourageMedal,  //勇气勋章
};


public enum SortType
{
    St_Attr,	//列表属性
    St_Level,	//英雄等级
    St_Intimacy,	//武魂亲密度
};
