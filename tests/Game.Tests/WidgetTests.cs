// Area B: the NGUI widgets and layouts of the first commit, placed in the scene and run by the loop.
using System.Linq;
using UnityEngine;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// Builds a child with a UISprite whose size is given by localScale (w by h), which is the size
    /// the layout components measure in these tests.
    /// </summary>
    static Transform Sprite(Transform parent, string name, float w, float h)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localScale = new Vector3(w, h, 1f);
        go.AddComponent<UISprite>();
        return go.transform;
    }

    /// <summary>
    /// Reads sizes as width/height pairs, naming children c0, c1, …; a trailing odd value is
    /// dropped by the integer division.
    /// </summary>
    static Transform[] Sprites(GameObject parent, params float[] sizes)
    {
        return Enumerable.Range(0, sizes.Length / 2).Select(i => Sprite(parent.transform, "c" + i, sizes[2 * i], sizes[2 * i + 1])).ToArray();
    }

    /// <summary>
    /// Checks only x and y to three decimals, so a z left by the layout is not compared here.
    /// </summary>
    static void At(Transform t, float x, float y)
    {
        Assert.Equal(x, t.localPosition.x, 3);
        Assert.Equal(y, t.localPosition.y, 3);
    }

    // B3
    [Fact]
    public void UIViewportFitsItsCameraBetweenTheCorners()
    {
        World.Boot();
        var source = new GameObject("game cam").AddComponent<Camera>();
        source.orthographic = true;
        CameraController.m_Can = source;
        var go = new GameObject("viewport", typeof(Camera));
        var vp = go.AddComponent<UIViewport>();
        vp.fullSize = 2f;
        vp.topLeft = new GameObject("tl").transform;
        vp.topLeft.position = new Vector3(-3.75f, 2.5f, 10f);
        vp.bottomRight = new GameObject("br").transform;
        vp.bottomRight.position = new Vector3(3.75f, -2.5f, 10f);
        World.Tick();
        Camera cam = go.GetComponent<Camera>();
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), cam.rect);
        Assert.Equal(1f, cam.orthographicSize, 3);
    }

    // B4
    [Fact]
    public void UIGridInverseGrowsLeftAndDownWrappingAtMaxPerLine()
    {
        World.Boot();
        var grid = new GameObject("grid").AddComponent<UIGridInverse>();
        grid.cellWidth = 100;
        grid.cellHeight = 50;
        grid.maxPerLine = 3;
        Transform[] c = Sprites(grid.gameObject, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        // An inactive child is skipped, so the five active children fill slots 0 to 4: c0, c2, c3
        // on the first line and c4, c5 wrapping after maxPerLine 3.
        c[1].gameObject.SetActive(false);
        // The x and y are overwritten by the layout, but the z of 7 is expected to survive.
        c[5].localPosition = new Vector3(9, 9, 7);
        World.Tick();
        At(c[0], 0, 0);
        At(c[2], -100, 0);
        At(c[3], -200, 0);
        // Slot 3 wraps: x returns to 0 and y drops by cellHeight, so each line grows leftward by
        // 100 and downward by 50.
        At(c[4], 0, -50);
        At(c[5], -100, -50);
        Assert.Equal(7f, c[5].localPosition.z);
        grid.arrangement = UIGridInverse.Arrangement.Vertical;
        // Changing arrangement alone is not expected to re-layout; repositionNow asks for it on
        // the next tick.
        grid.repositionNow = true;
        World.Tick();
        // In vertical order slot 2 (c3) is row 2 of column 0, giving y = 2 × 50 = 100; slot 4 (c5)
        // is row 1 of column 1, giving (-100, 50).
        At(c[3], 0, 100);
        At(c[5], -100, 50);
    }

    // B5
    [Fact]
    public void UIGridTableFillsColumnsThenRowsOnceStarted()
    {
        World.Boot();
        var table = new GameObject("table").AddComponent<UIGridTable>();
        Transform[] c = Sprites(table.gameObject, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        c[1].gameObject.SetActive(false);
        c[4].localPosition = new Vector3(7, 7, 5);
        // Called before the first tick, Reposition is expected to leave c4 untouched, as the
        // unchanged (7, 7, 5) shows.
        table.Reposition();
        Assert.Equal(new Vector3(7, 7, 5), c[4].localPosition);
        World.Tick();
        At(c[0], 0, 0);
        At(c[2], 200, 0);
        At(c[3], 0, -200);
        // After the tick the four active children form two per row, 200 apart, and the z of 5 is
        // reset to 0, unlike in UIGridInverse.
        Assert.Equal(new Vector3(200, -200, 0), c[4].localPosition);
    }

    // B6
    [Fact]
    public void UIColLinesChildrenUpByTheirBoundsAndPadding()
    {
        World.Boot();
        var col = new GameObject("col").AddComponent<UICol>();
        col.type = 0;
        col.padding = 10;
        Transform[] c = Sprites(col.gameObject, 100, 20, 60, 40);
        // The y of 33 is expected to be reset to 0 by the type 0 layout.
        c[1].localPosition = new Vector3(0, 33, 0);
        World.Tick();
        // Type 0 lines children along x: c0 (width 100) is centred at 50, and c1 (width 60) at 100
        // + 10 padding + 30 = 120.
        At(c[0], 50, 0);
        At(c[1], 120, 0);
        // Type 3 lines the same children along y instead; repositionNow is needed again after
        // changing the type.
        col.type = 3;
        col.repositionNow = true;
        World.Tick();
        At(c[0], 0, 10);
        At(c[1], 0, 30);
    }

    // B7
    [Fact]
    public void UITableColStacksDownAndRestartsEveryColumns()
    {
        World.Boot();
        var table = new GameObject("table").AddComponent<UITableCol>();
        table.columns = 2;
        table.padding = new Vector2(0, 5);
        Transform[] c = Sprites(table.gameObject, 10, 20, 10, 30, 10, 40, 10, 10);
        // The start position of c2 is expected to be replaced, since c2 begins a new column.
        c[2].localPosition = new Vector3(40, 40, 0);
        World.Tick();
        At(c[0], 0, 0);
        // Each child moves the next one down by its height plus padding.y on both sides: 20 + 5 +
        // 5 = 30 for c1, and 40 + 10 = 50 for c3.
        At(c[1], 0, -30);
        At(c[2], 0, 0);
        At(c[3], 0, -50);
    }

    // B8
    [Fact]
    public void UITableRowPutsGroupsOfColumnsSideBySide()
    {
        World.Boot();
        var table = new GameObject("table").AddComponent<UITableRow>();
        table.columns = 2;
        Transform[] c = Sprites(table.gameObject, 40, 20, 40, 30, 60, 20, 60, 20);
        World.Tick();
        // Each group of two children stacks downward. The first pair is spaced 30 apart (its
        // taller height) at -15 and -45, and the second pair is spaced 20 apart at -10 and -30;
        // the groups sit 60 apart in x, at 30 and 90.
        At(c[0], 30, -15);
        At(c[1], 30, -45);
        At(c[2], 90, -10);
        At(c[3], 90, -30);
    }

    // B9
    [Fact]
    public void UIPannelEmotionAppendsTheClickedSymbolAndBuildsOneItemPerSymbol()
    {
        World.Boot();
        var go = new GameObject("emotion");
        // The object is kept inactive while the fields are set, so the component's Awake and
        // OnEnable run only after the input and items parent exist.
        go.SetActive(false);
        var pe = go.AddComponent<UIPannelEmotion>();
        pe._input = new GameObject("input").AddComponent<UIInput>();
        pe._itemsParent = new GameObject("items", typeof(UIGrid)).transform;
        var smile = new GameObject(":)", typeof(UILabel), typeof(UIEventListener));
        smile.GetComponent<UILabel>().text = ":)";
        smile.transform.parent = pe._itemsParent;
        go.SetActive(true);
        pe._input.text = "hi ";
        // Clicking a symbol item is expected to append its label text to the input text.
        World.Click(smile);
        Assert.Equal("hi :)", pe._input.text);

        pe._fontEmotion = new GameObject("font").AddComponent<UIFont>();
        pe._fontEmotion.symbols.Add(new BMSymbol { sequence = ":D" });
        pe._fontEmotion.symbols.Add(new BMSymbol { sequence = ":P" });
        pe._itemPrefab = new GameObject("item", typeof(UILabel)).transform;
        // The prefab is inactive, but the built items must be active, as the check on child 2
        // shows.
        pe._itemPrefab.gameObject.SetActive(false);
        pe.bGenerateNow = true;
        // Generation takes up to two ticks and clears bGenerateNow when done; the existing ":)"
        // item stays first, followed by one item per font symbol.
        World.Tick(2);
        Assert.False(pe.bGenerateNow);
        Assert.Equal(new[] { ":)", ":D", ":P" }, pe._itemsParent.Cast<Transform>().Select(t => t.GetComponent<UILabel>().text));
        Assert.True(pe._itemsParent.GetChild(2).gameObject.activeSelf);
        // The third item sits two cells along the grid, at x = 400.
        At(pe._itemsParent.GetChild(2), 400, 0);
    }

    // B10
    [Fact]
    public void UIMarqueeScrollsAMessageFadesItAndStopsOnSceneEntry()
    {
        World.Boot();
        UIMarquee m = GameStart.UIRoot.GetComponentInChildren<UIMarquee>();
        UIMarquee guild = Driver.Find("UI Root/MainFrame/banner_Guild").GetComponent<UIMarquee>();
        Assert.False(m.lb.enabled);
        GlobalTools.Instance.OnMaquee(MarqueeType.RIGHT_LEFT_ONCE, 0, "Hello", 0.1f);
        // Index 1 is expected to send its text to the guild banner rather than the main marquee.
        GlobalTools.Instance.OnMaquee(MarqueeType.RIGHT_LEFT_ONCE, 1, "other banner", 0f);
        World.Tick(10);
        Assert.True(m.lb.enabled);
        Assert.Equal(new[] { "Hello", "other banner" }, new[] { m.lb.text, guild.lb.text });
        float x = m.lb.transform.localPosition.x;
        // After ten ticks the label has only started moving from its start on the right.
        Assert.InRange(x, 180f, 199f);
        World.Tick(150);
        // 150 further ticks move it 360 to the left, and it stays enabled while moving.
        Assert.Equal(x - 360f, m.lb.transform.localPosition.x, 1);
        Assert.True(m.lb.enabled);
        World.Tick(80);
        // The fade then ends at alpha 0, and the label is disabled.
        Assert.Equal(0f, m.lb.alpha);
        Assert.False(m.lb.enabled);

        // The same marquee is also reachable through UIAnnouncementTools, and a new message
        // restores alpha 1.
        UIAnnouncementTools.Instance.OnMaquee(MarqueeType.LEFT_RIGHT_LOOP, 0, "Again", 0f);
        World.Tick(40);
        Assert.True(m.lb.enabled);
        Assert.Equal(1f, m.lb.alpha);
        // Entering a scene is expected to disable the label and freeze its position, even on a
        // looping marquee.
        GameSceneManager.onEnterScene();
        x = m.lb.transform.localPosition.x;
        World.Tick(5);
        Assert.False(m.lb.enabled);
        Assert.Equal(x, m.lb.transform.localPosition.x);
        Assert.Empty(Driver.Exceptions);
    }

    // B11, B12, B13
    [Fact]
    public void LanguageSetFrameListsTheLanguagesSavesTheCheckedOneAndSwitches()
    {
        World.Boot();
        var frame = Object.Instantiate(Resources.Load<LanguageSetFrame>("LanguageSetFrame"));
        World.Tick(2);
        var rows = frame.dyPannel.Childs.Select(r => r.GetComponent<LanguageSetElement>()).ToList();
        Assert.Equal(new[] { "English", "Russian", "Thai", "Portuguese" }, rows.Select(r => r.locLanguage.key));
        Assert.Equal("ไทย", rows[2].labLanguage.text);
        Assert.True(rows[0].GetComponent<UICheckbox>().isChecked);
        Assert.True(frame.Arrow.activeSelf);

        // Checking a row stores its key under the "LanguageSet" pref and unchecks the row that was
        // checked before.
        World.Click(rows[2].gameObject);
        Assert.Equal("Thai", PlayerPrefs.GetString("LanguageSet"));
        Assert.False(rows[0].GetComponent<UICheckbox>().isChecked);
        World.Click(frame.btn_Return);
        // The language is expected to switch only on return, and the back-key flag is set to
        // CLOSE_UI.
        Assert.Equal("Thai", Localization.instance.currentLanguage);
        Assert.False(frame.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.CLOSE_UI, CommonUIManager.Instance.UIBackEventFlag);
        // Resetting the language makes the later checks start from English.
        Localization.instance.currentLanguage = "English";

        frame.gameObject.SetActive(true);
        CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.RETURN_UPPER_LEVEL;
        // Escape with the flag at RETURN_UPPER_LEVEL is expected to close the frame as return
        // does, setting the flag back to CLOSE_UI.
        World.Key(KeyCode.Escape);
        Assert.False(frame.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.CLOSE_UI, CommonUIManager.Instance.UIBackEventFlag);

        // A login language number missing from the table leaves the list empty: return keeps the language.
        LanguageSetFrame.languageSum.Clear();
        frame.gameObject.SetActive(true);
        World.Click(frame.btn_Return);
        LanguageSetFrame.existLanguage = null;
        Assert.Equal("English", Localization.instance.currentLanguage);
        Assert.False(frame.gameObject.activeSelf);
    }

    // B14
    [Fact]
    public void UIGetHeroAttrShowsTheAttributePlainOrAsPercent()
    {
        World.Boot();
        Hero.MyHero.AttrData.baseAttr[AttrForUI.UI_CRI_PERCENT] = 1234;
        Hero.MyHero.AttrData.baseAttr[AttrForUI.UI_ATTACK_POWER] = 560;
        var crit = new GameObject("crit").AddComponent<UIGetHeroAttr>();
        crit.dataLabel = crit.gameObject.AddComponent<UILabel>();
        crit.type = AttrForUI.UI_CRI_PERCENT;
        crit.isPercent = true;
        var power = new GameObject("power").AddComponent<UIGetHeroAttr>();
        power.dataLabel = power.gameObject.AddComponent<UILabel>();
        power.type = AttrForUI.UI_ATTACK_POWER;
        World.Tick();
        // With isPercent set, the stored 1234 is expected to display as 1234 / 100 followed by
        // "%"; without it, the value is shown as is.
        Assert.Equal("12.34%", crit.dataLabel.text);
        Assert.Equal("560", power.dataLabel.text);
        Hero.MyHero.AttrData.baseAttr[AttrForUI.UI_ATTACK_POWER] = 575;
        // The label is expected to follow a changed attribute on the next tick, without being
        // told.
        World.Tick();
        Assert.Equal("575", power.dataLabel.text);
    }
}
