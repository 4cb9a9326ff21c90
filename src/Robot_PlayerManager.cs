/*
 * The robots' role lists, by account.
 */
using System.Collections.Generic;

public class Robot_PlayerManager
{
    public static readonly Robot_PlayerManager Instance = new Robot_PlayerManager();

    public Dictionary<string, List<RoleLoginData>> m_UserData = new Dictionary<string, List<RoleLoginData>>();
}
