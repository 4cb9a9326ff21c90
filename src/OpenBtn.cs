/*
 * One level-gated button of the main screen: MainFrame.UpdateBtn keeps btn active only while the
 * hero's level is at least level.
 */
using System;
using UnityEngine;

[Serializable]
public class OpenBtn
{
    public int level;
    public GameObject btn;
}
