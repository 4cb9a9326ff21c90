/*
 * The client's signature rows (id -> signature) that PlatAccountPeer.SendDigitalSignature hashes.
 * The client ships no signature rows: dic stays empty.
 */
using System.Collections.Generic;

public class DigitalSignature
{
    public string signature = string.Empty;

    public static Dictionary<int, DigitalSignature> dic = new Dictionary<int, DigitalSignature>();
}
