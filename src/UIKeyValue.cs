/*
 * A key and value pair of labels: the key localized, the value plain text.
 */
using UnityEngine;

public class UIKeyValue : MonoBehaviour
{
    public UILocalize key;
    public UILabel value;
}
