/*
 * Facebook data the friend-invite screen shows: a friend (name and id) and an app request received
 * (sender id, the data it carries such as "GiftOfStamina", and its id).
 */
public class FBFriend
{
    public string FaceBookName;
    public string FacebookId;
}

public class FBRequest
{
    public string RequestId;
    public string FromId;
    public string DataPassed;
}
