/*
 * Emoticon picker with two parts. In the editor, ticking bGenerateNow fills a grid with one label
 * per symbol of the emotion font. At run time, clicking a label appends its text to the chat
 * input. Listeners are attached in Awake, so only children present at that point respond to
 * clicks.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPannelEmotion : MonoBehaviour
{
    public UIInput _input;
    public Transform _itemsParent;
    public Transform _itemPrefab;
    public UIFont _fontEmotion;
    /// <summary>
    /// Acts as an inspector button: Update runs the generation once and clears the flag.
    /// </summary>
    public bool bGenerateNow;
    // Use this for initialization
    void Awake()
    {
        InitEmotionItemListener();
    }

    void InitEmotionItemListener()
    {
        foreach (Transform item in _itemsParent)
        {
            UIEventListener pEventListener = item.GetComponent<UIEventListener>();
            if (pEventListener == null)
            {
                Debug.LogError(item + " Must Have UIEventListener!!!!!!!!!!");
                continue;
            }

            pEventListener.onClick += OnClickItem;
        }
    }

    void OnClickItem(GameObject item)
    {
        UILabel label = item.GetComponent<UILabel>();
        if (label == null) return;

        // The label text is the symbol's sequence, so appending it inserts that emoticon into the
        // input.
        _input.text += label.text;       
    }


    // Update is called once per frame
    void Update()
    {
        if (bGenerateNow)
        {
            GenerateNow();
            bGenerateNow = false;
        }
    }

    void GenerateNow()
    {
        int length = _fontEmotion.symbols.Count;
        for (int i = 0; i < length; i++)
        {
            Transform itemCopy = Instantiate(_itemPrefab, _itemsParent.position, Quaternion.identity) as Transform;
            itemCopy.gameObject.SetActive(true);

            itemCopy.parent = _itemsParent;
            // The copy keeps its x, takes its former z as y, and is pushed to -10 on z.
            itemCopy.localPosition = new Vector3(itemCopy.localPosition.x, itemCopy.localPosition.z, -10);

            UILabel pLabel = itemCopy.GetComponent<UILabel>();
            if (pLabel == null)
            {
                Debug.LogError("itemPrefab Must Have UILabel!!!!");
                // Generation stops at the first copy with no UILabel; that copy stays in the grid.
                break;
            }

            pLabel.text = _fontEmotion.symbols[i].sequence;
            itemCopy.name = pLabel.text;
        }

        // Lets UIGrid lay out all new children in one pass.
        _itemsParent.GetComponent<UIGrid>().repositionNow = true;
    }
}
