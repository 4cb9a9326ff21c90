/*
 * The player's Facebook friends and the app requests received, as the Facebook sign-in fills them;
 * the friend-invite rows read them by index.
 */
using System.Collections.Generic;

public class NorthernAmericaFacebookManager
{
    static NorthernAmericaFacebookManager mInstance;

    public static NorthernAmericaFacebookManager MyNorthernAmericaFacebookManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new NorthernAmericaFacebookManager();
            }
            return mInstance;
        }
    }

    public List<FBFriend> friendList = new List<FBFriend>();

    public List<FBRequest> requestList = new List<FBRequest>();
}
