/*
 * Declares ALI_LOGIN_EVENT, whose only member, NOT_BY_ALI, is zero.
 */
using UnityEngine;

public enum ALI_LOGIN_EVENT
{
    NOT_BY_ALI = 0,
}
