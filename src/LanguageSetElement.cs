/*
 * Holds one language row's localize key, its label, and a chosen flag.
 */
using UnityEngine;

public class LanguageSetElement : MonoBehaviour
{
    public UILocalize locLanguage;
    public UILabel labLanguage;
    [HideInInspector]
    public bool choiceCheck=false;
}
