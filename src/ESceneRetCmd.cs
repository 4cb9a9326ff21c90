/*
 * Result kinds of the login server's pay answer (operation 6): PlatAccountPeer forwards the
 * answer's cost type as the command of a Payfor event, and SKCameraController compares it with
 * these. The values are the cost types that PlatAccountPeer turns into a Payfor event.
 */
public enum ESceneRetCmd : byte
{
    ESRC_PayforState = 40,
    ESRC_FastPayResult = 0x37,
    ESRC_PayforGemState = 0x38,
}
