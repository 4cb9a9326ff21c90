/*
 * The Facebook friend-invite screen's shared lists: the friends already sent a gift today (their
 * Facebook ids; the send reply adds one) and the stamina-gift requests to delete once accepted (the
 * rows add them; the accept reply removes them from the received requests).
 */
using System.Collections.Generic;

public class NorthernAmericaFriendInviteFrame : IFrame
{
    public static List<string> alreadySentGiftFaceBookIDList = new List<string>();

    public static List<FBRequest> s_RequestListToDel = new List<FBRequest>();
}
