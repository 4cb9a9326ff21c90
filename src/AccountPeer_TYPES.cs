/*
 * Lists account peer outcomes for the auth, create, modify, pay, exchange and digital signature
 * steps.
 */
using UnityEngine;

public enum AccountPeer_TYPES{
	/// <summary>
	/// Values run from 0 in declared order.
	/// </summary>
	AccontPeer_TYPE_DISSCONNECT,
	AccontPeer_TYPE_Auth,
	AccontPeer_TYPE_AuthFail,
	AccontPeer_TYPE_Create,
	AccontPeer_TYPE_CreateFail,
	AccontPeer_TYPE_Modify,
	AccontPeer_TYPE_ModifyFail,
	AccontPeer_TYPE_Payfor,
	AccoutPeer_TYPE_ReturnSeri,
	AccontPeer_TYPE_Exchange,
	AccontPeer_TYPE_Digital_Fail,
	AccontPeer_TYPE_DigitalSingature,
	AccontPeer_TYPE_Digital_OK
}
