/*
 * When the animated message speaks, requests the spirit-play top list and shows the waiting
 * indicator; it does nothing while the network is down.
 */
using UnityEngine;

public class UIGrail : AnimateMsgAccepter
{
    public override void Speak()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetTopList((int)GlobalController._TabTopListType.TOP_LIST_SYSTOP_SPIRITPLAY);

            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }
}
