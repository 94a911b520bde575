// The start: scene1 and its prefabs, built in code in their plainest working form (the engine's scene files are
// not here). Objects the scripts find by name, the references between the game's classes, arrays with the lengths
// and names the code indexes and parses, tile prefabs and the inspector data tables are set here. Every other
// serialized reference of an engine or NGUI type that is left null is filled with a blank object named after its
// field; a blank object grows the children and the engine/NGUI components the code asks of it. Art is blank: a
// Sprite is a name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Marks a blank object of the scene: it grows the children and engine/NGUI components asked of it.</summary>
public class Blank : Component { }

public static partial class SceneBuilder
{
    /// <summary>
    /// These are shared by every partial Build step. They are set in Build before any Build helper
    /// runs, and the helpers read them rather than finding objects by name.
    /// </summary>
    static GameObject ui, gmObj;
    static gameManager gm;
    static levelManager lm;
    static shopManager shop;
    static trophyManager tm;
    static loadSaveManager lsm;
    static achievementsManager am;
    static Spawner sp;
    static Bar bar;
    static Camera gm_camera;
    static soundManager snd;
    static readonly List<GameObject> prefabs = new List<GameObject>();

    public static readonly string[] GameClasses = { "Bar", "Rune", "Spawner" };
    /// <summary>
    /// A type counts as the game's own when its name starts with a lower-case letter or is listed
    /// in GameClasses. For example, shopManager and Rune count, while UILabel does not. Game types
    /// are never grown on blanks and are never filled by FillBlanks.
    /// </summary>
    static bool IsGameClass(Type t) { return char.IsLower(t.Name[0]) || GameClasses.Contains(t.Name); }

    // ---- small helpers -------------------------------------------------------------------------------------
    static GameObject O(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject g = new GameObject(name);
        // SetParent with false keeps local values, so the position set next is relative to the
        // parent. A null parent makes a root object.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0f);
        if (!active) g.SetActive(false);
        return g;
    }
    static T O<T>(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true) where T : Component
    {
        // This returns the added component, not the GameObject. Callers wanting the object use
        // .gameObject.
        return O(name, parent, x, y, active).AddComponent<T>();
    }
    static GameObject Prefab(string name)
    {
        // A prefab is marked as an asset and recorded in prefabs, so FillBlanks fills its fields
        // as well as those of the scene roots.
        GameObject g = new GameObject(name) { isAsset = true };
        prefabs.Add(g);
        return g;
    }
    /// <summary>A button: tapping it runs target.method (with the button's own GameObject where it takes one).</summary>
    static GameObject Btn(GameObject go, MonoBehaviour target, string method)
    {
        Button b = go.AddComponent<Button>();
        b.target = target;
        b.method = method;
        // An existing BoxCollider is kept, so calling Btn on an object that already has one adds
        // no second collider.
        if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
        return go;
    }
    static GameObject Btn(string name, GameObject parent, MonoBehaviour target, string method, float x = 0f, float y = 0f)
    {
        return Btn(O(name, parent, x, y), target, method);
    }
    static UILabel Label(string name, GameObject parent, string text = "")
    {
        // The text defaults to empty, and TextScreen prints only labels whose text is not empty.
        UILabel l = O<UILabel>(name, parent);
        l.text = text;
        return l;
    }
    static UISprite Spr(string name, GameObject parent, string sprite = "")
    {
        UISprite s = O<UISprite>(name, parent);
        s.spriteName = sprite;
        return s;
    }
    static Sprite S(string name) { return new Sprite(name); }
    /// <summary>
    /// For example, Sprites("speedB_", 4) yields speedB_0 through speedB_3.
    /// </summary>
    static Sprite[] Sprites(string prefix, int n) { return Enumerable.Range(0, n).Select(i => S(prefix + i)).ToArray(); }
    /// <summary>
    /// For example, Table(3, i =&gt; i * 2) gives {0, 2, 4}.
    /// </summary>
    static int[] Table(int n, Func<int, int> f) { return Enumerable.Range(0, n).Select(f).ToArray(); }

    // ---- the scene -----------------------------------------------------------------------------------------
    public static void Build()
    {
        // Clearing the list stops a second Build from also filling the previous run's prefabs.
        prefabs.Clear();
        // The hooks are installed before anything is built, so from here on any component or child
        // lookup that misses goes to GrowComponent or GrowChild. Both decline unless the object
        // carries Blank.
        GameObject.whenMissingComponent = GrowComponent;
        Transform.whenMissingChild = GrowChild;

        GameObject cam = O("Main Camera", null, 0, 0);
        // TextScreen reads Camera.main for the customization background, and this tag is what
        // makes this camera the main one.
        cam.tag = "MainCamera";
        gm_camera = cam.AddComponent<Camera>();

        snd = O<soundManager>("SoundManager", null);
        snd.gameObject.AddComponent<AudioSource>();
        // This makes 22 clips named sound_0 to sound_21. Range(1, 7) below gives star_1 to star_7.
        snd.sounds = Enumerable.Range(0, 22).Select(i => new AudioClip { name = "sound_" + i }).ToArray();
        snd.starsClips = Enumerable.Range(1, 7).Select(i => new AudioClip { name = "star_" + i }).ToArray();

        ui = O("UI Root", null);
        sp = O<Spawner>(" Spawner", null);
        bar = O<Bar>("Bar", null);

        // All the managers share one object, which TextScreen finds by the name "GameManager" to
        // read gameManager.
        gmObj = O("GameManager", null);
        gm = gmObj.AddComponent<gameManager>();
        tm = gmObj.AddComponent<trophyManager>();
        shop = gmObj.AddComponent<shopManager>();
        lsm = gmObj.AddComponent<loadSaveManager>();
        am = gmObj.AddComponent<achievementsManager>();
        gmObj.AddComponent<leaderboardsManager>();
        gmObj.AddComponent<AudioSource>();
        lm = gmObj.AddComponent<levelManager>();

        BuildBar();
        BuildTiles();
        BuildMenu();
        BuildLevels();
        BuildPlay();
        BuildShop();
        BuildMissions();
        BuildPopups();
        BuildChallenges();
        // FillBlanks runs last because it fills only fields still null or empty, so every
        // reference set by the steps above is kept.
        FillBlanks();
    }

    static void BuildBar()
    {
        gm._bar = bar;
        gm.Bar = bar.transform;
        bar.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(5.6f, 0.2f);
        bar.gameObject.AddComponent<AudioSource>();
        bar.smoothFactor = 0.3f;
        bar._shakeIntervalBase = 0.05f;
        bar._shakeStrengh = 0.15f;
        // There are five bar colours, matching the five particle materials particles_0 to
        // particles_4 created next.
        bar._barColors = new[] { Color.white, new Color(1f, 0.3f, 0.3f), new Color(0.3f, 1f, 0.3f), new Color(0.3f, 0.3f, 1f), new Color(1f, 1f, 0.3f) };
        bar._particleMaterials = Enumerable.Range(0, 5).Select(i => new Material("particles_" + i)).ToArray();
        // The shield lines start inactive at y ±1.55, the same heights as the spawner's top and
        // bottom lines.
        bar._shieldLines = new[] { O("shieldLineTop", null, 0, 1.55f, false), O("shieldLineBottom", null, 0, -1.55f, false) };
        sp._lineTop = O("lineTop", null, 0, 1.55f).transform;
        sp._lineBottom = O("lineBottom", null, 0, -1.55f).transform;
        gm._line1 = O("_line1", null, -9, 1.55f);
        gm._line2 = O("_line2", null, 9, -1.55f);
        gm._camera = gm_camera;
    }

    /// <summary>UI widgets that the tile prefabs' floating labels add under UI Root.</summary>
    static GameObject Bubble()
    {
        // One bubble prefab, removed by destroyOverTime after 1, is shared as BBL by the balance,
        // textLabel and speedLabel prefabs.
        GameObject b = Prefab("bubble");
        b.AddComponent<UIWidget>();
        O<UILabel>("label", b);
        b.AddComponent<destroyOverTime>()._destroyTime = 1f;
        return b;
    }

    static void BuildTiles()
    {
        GameObject bubble = Bubble();
        GameObject balance = Prefab("balance");
        balance.AddComponent<SpriteRenderer>();
        balance.AddComponent<balance_bonus>().BBL = bubble;
        // The local Instantiate clones balance under a new name and registers the clone as a
        // prefab too.
        GameObject balanceFailed = Instantiate(balance, "balanceFailed");
        sp.balanceFailedPrefab = balanceFailed;
        GameObject textLabel = Prefab("textLabel");
        textLabel.AddComponent<SpriteRenderer>();
        textLabel.AddComponent<textLabelPrefab>().BBL = bubble;
        GameObject speedLabel = Prefab("speedLabel");
        speedLabel.AddComponent<SpriteRenderer>();
        speedLabel.AddComponent<speedModifierNumber>().BBL = bubble;
        GameObject cleanup = Prefab("cleanup");
        cleanup.AddComponent<SpriteRenderer>();
        cleanup.AddComponent<destroyOverTime>()._destroyTime = 1f;
        sp._cleanupPrefab = cleanup;
        GameObject hit = Prefab("hitEffect");
        hit.AddComponent<SpriteRenderer>();
        hit.AddComponent<hitEffect>();
        gm._hitEffect = hit;
        // Overlay is a local function declared at the end of BuildTiles. C# lets it be called
        // before its declaration.
        GameObject hidden = Overlay("hidden"), present = Overlay("present"), ice = Overlay("ice");
        gm._loteriaEffect = Overlay("loteriaEffect");   // lasts the whole lotto: Rune.EndLotto destroys it

        // The buff icons: a UISprite each (the power-up sets its sprite and fill), resting in the unused grid, a
        // panel drawn at alpha 0, until the power-up moves it into the HUD's _gridBuffs.
        GameObject unusedBuffs = O("_gridUnusedBuffs", ui, 3000, 0);
        unusedBuffs.AddComponent<UIGrid>();
        unusedBuffs.AddComponent<UIPanel>().alpha = 0f;
        sp._gridUnusedBuffs = unusedBuffs;
        // Each icon is a UISprite child of the unused grid with an empty sprite name, so
        // TextScreen prints none of them.
        GameObject Buff(string name) { return Spr(name, unusedBuffs).gameObject; }
        sp._speedBuffIcon = Buff("_speedBuffIcon");
        sp._slowBuffIcon = Buff("_slowBuffIcon");
        sp._lightBuffIcon = Buff("_lightBuffIcon");
        sp._extendBuffIcon = Buff("_extendBuffIcon");
        sp._shrinkBuffIcon = Buff("_shrinkBuffIcon");
        sp._freezeBuffIcon = Buff("_freezeBuffIcon");
        sp._shieldBuffIcon = Buff("_shieldBuffIcon");
        sp._shakeBuffIcon = Buff("_shakeBuffIcon");

        sp._glowMaterial = new Material("SpritesGlow");
        sp._defaultMaterial = new Material("SpritesDefault");
        sp._GreyScaleMaterial = new Material("GreyScale");
        sp._RandomColorMaterial = new Material("RandomColor");

        // Tile reads sp._defaultMaterial, so the materials above must be set before the first Tile
        // call.
        Transform Tile(string name, string tag, Sprite sprite, bool special = false)
        {
            GameObject t = Prefab(name);
            t.tag = tag;
            SpriteRenderer sr = t.AddComponent<SpriteRenderer>();
            sr.sprite = sprite;
            sr.material = sp._defaultMaterial;
            t.AddComponent<Rigidbody2D>();
            t.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.7f);
            Rune r = t.AddComponent<Rune>();
            r.balancePrefab = balance.transform;
            r.balanceFailedPrefab = balanceFailed.transform;
            // Only tiles 102 and 104 float a speedModifierNumber label; every other tile uses the
            // textLabel prefab.
            r.textLabelPrefab = (name == "102" || name == "104" ? speedLabel : textLabel).transform;
            r._hiddenPrefab = hidden;
            r._presentPrefab = present;
            r._icePrefab = ice;
            r._alternativeSprites = new Sprite[0];
            // Only tile 108 gets ten sprites, waga_0 to waga_9.
            r._wagaSprites = name == "108" ? Sprites("waga_", 10) : new Sprite[0];
            if (special) t.AddComponent<upgradableNumber>();
            return t.transform;
        }
        sp.Numbers = Enumerable.Range(0, 51).Select(i =>
        {
            // Indices 0 to 25 keep their own numbers, and 26 to 50 become 201 to 225. For example,
            // i = 26 gives "201" and i = 50 gives "225".
            string n = i <= 25 ? i.ToString() : (175 + i).ToString();
            return Tile(n, "Rune", S("number_" + n));
        }).ToArray();
        string[] upgradable = { "104", "102", "106", "107", "112", "113", "116", "117", "118", "119" };
        string[] tierSprite = { "speedB_0", "slowB_0", "lightBulb_0", "freezeB_0", "enlarge_0", "shrink_0", "upgradable10_0", "upgradable11_0", "upgradable12_0", "upgradable13_0" };
        // Names and sprites pair up by index, so 104 gets speedB_0, 102 gets slowB_0, and 119 gets
        // upgradable13_0.
        sp.SpecialUpgradableNumbers = upgradable.Select((n, i) => Tile(n, "RuneSpecial", S(tierSprite[i]), true)).ToArray();
        string[] specials = { "111", "101", "100", "105", "109", "110", "115", "100", "111", "108", "30", "50" };
        // The last two entries, "30" and "50" at indices 10 and 11, are tagged Rune, and the rest
        // RuneSpecial. "111" and "100" each appear twice, giving separate prefabs with the same
        // name.
        sp.SpecialNumbers = specials.Select((n, i) => Tile(n, i >= 10 ? "Rune" : "RuneSpecial", S("special_" + n))).ToArray();
        foreach (string n in new[] { "103", "114" })
        {
            Transform bomb = Tile(n, "Rune", S("bomb_" + n));
            bombNumber b = bomb.gameObject.AddComponent<bombNumber>();
            b._destructionDelay = 5;
            b._explosionPrefab = cleanup;
            bomb.gameObject.AddComponent<TweenAlpha>();
            // The bombs dictionary is not cleared by Build, so a rebuild overwrites keys 103 and
            // 114.
            bombs[n] = bomb;
        }
        GameObject Overlay(string name)
        {
            GameObject o = Prefab(name);
            o.AddComponent<SpriteRenderer>().sprite = S(name);
            return o;
        }
    }
    static readonly Dictionary<string, Transform> bombs = new Dictionary<string, Transform>();

    static GameObject Instantiate(GameObject prefab, string name)
    {
        // The clone is renamed, marked as an asset, detached from any parent and recorded in
        // prefabs, like one made by Prefab.
        GameObject c = UnityEngine.Object.Instantiate(prefab);
        c.name = name;
        c.isAsset = true;
        c.transform.SetParent(null);
        prefabs.Add(c);
        return c;
    }

    // ---- blanks --------------------------------------------------------------------------------------------
    static Component GrowComponent(GameObject go, Type type)
    {
        // Nothing is grown unless the object carries Blank and the type is a non-abstract engine
        // or NGUI Component. Returning null leaves the lookup as missing.
        if (go.GetComponents<Blank>().Length == 0 || IsGameClass(type) || type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) return null;
        if (type == typeof(Collider2D)) return null;
        return go.AddComponent(type);
    }
    static Transform GrowChild(Transform t, int index)
    {
        // A non-blank transform reports an out-of-range child as usual. A blank one adds children
        // named child0, child1 and so on until the index exists. For example, one child and index
        // 2 adds child1 and child2, then returns child2.
        if (t.GetComponents<Blank>().Length == 0) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
        while (t.childCount <= index) BlankObject("child" + t.childCount, t.gameObject);
        return t.GetChild(index);
    }
    static GameObject BlankObject(string name, GameObject parent)
    {
        GameObject g = O(name, parent);
        g.AddComponent<Blank>();
        return g;
    }

    /// <summary>Fills each null serialized reference of an engine or NGUI type, as the scene file would.</summary>
    static void FillBlanks()
    {
        // Placements must be built first because MakeBlank looks up each field name in it.
        placements = Placements();
        // The lists are copied first, so blanks created while filling do not alter the collections
        // being walked.
        foreach (GameObject root in Engine.Roots().ToList().Concat(prefabs.ToList()))
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!IsGameClass(mb.GetType())) continue;
                // Prefab fields get blanks under the prefab root. A behaviour under UI Root, other
                // than UI Root itself, gets them under its own object, and anything else, such as
                // the managers, gets them under UI Root.
                GameObject holder = root.isAsset ? root : mb.transform.IsChildOf(ui.transform) && mb.gameObject != ui ? mb.gameObject : ui;
                // Walking base types up to MonoBehaviour with DeclaredOnly also reaches public
                // fields declared in the game's own base classes.
                for (Type k = mb.GetType(); k != typeof(MonoBehaviour); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || !f.IsPublic) continue;
                        object v = f.GetValue(mb);
                        Type t = f.FieldType;
                        // A null string becomes "", and a null one-dimensional array becomes
                        // empty. A null or destroyed engine or NGUI object becomes a blank named
                        // after the field. Fields of the game's own types stay null.
                        if (t == typeof(string) && v == null) f.SetValue(mb, "");
                        else if (t.IsArray && v == null && t.GetArrayRank() == 1) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
                        else if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !IsGameClass(t) && (v == null || !(UnityEngine.Object)v))
                            f.SetValue(mb, MakeBlank(f.Name, t, holder));
                    }
            }
    }
    /// <summary>Where a blank of a manager's field sits: its panel, and its rest position there.</summary>
    static Dictionary<string, (GameObject parent, float x, float y)> Placements()
    {
        // x 3000 keeps _debugTitle off screen by TextScreen's bounds. coinsAnchor sits 1000 to the
        // right of top.
        GameObject unused = O("_unusedBuffs", ui, 3000, 0), coins = O("coinsAnchor", top, 1000, 0);
        var p = new Dictionary<string, (GameObject, float, float)>();
        // The dictionary indexer is used, so a later At call for the same name replaces the
        // earlier placement.
        void At(GameObject parent, float x, float y, params string[] names) { foreach (string n in names) p[n] = (parent, x, y); }
        At(gm._hudContainer, 0, 0, "scoreCounter", "balanceCounter", "_sumaLiczbLabel", "_levelNumberLabel", "_gridBuffs", "_bhitsLabel", "_bshitsLabel");
        At(gm._hudContainerStatic, 0, 0, "_staticScoreLabel", "_staticLevelLabel", "_timeLabel");
        At(unused, 0, 0, "_debugTitle");
        At(gm._boostsPanel, 0, 0, "_currentBoostMultiplayerLabel", "_boostSlotA", "_boostSlotB", "_boostSlotC", "_namesContainer", "_slotAname", "_slotBname", "_slotCname",
            "_lastUsedContainer", "_lastUsedContainerRandom", "_lastUsedContainerLast");
        At(gm.summaryScreen, 0, 0, "summaryScoreCounter", "summaryBalanceHitsCount", "summarySumOfNumbersCount", "summaryLabel", "summaryLevelIcon", "_NextStarContainer", "_NextStarCount");
        At(gm.summaryScreenStatic, 0, 0, "summaryScoreCounterStatic", "summaryBalanceHitsCountStatic", "summarySumOfNumbersCountStatic", "summaryLabelStatic",
            "summaryTimeLabelStatic", "summaryLevelIconStatic", "_NextStarContainerStatic", "_NextStarCountStatic");
        // At x 1080, these start texts rest outside TextScreen.OnScreen's |x| < 640.
        At(ui, 1080, 23, "StartText1", "StartText2", "StartText3", "BalancetartText", "Balance321StartText", "startText");
        At(gm._menuPanel.gameObject, 0, 0, "_newItemsInShopLabel", "_newLabelChallenges", "_newLabelOnDailyButton");
        At(gm.levelsPanel.gameObject, 0, 0, "_bestScoreLevels");
        At(gm._challengesPanel, 0, 0, "_bestScoreStatics");
        At(bottom, 0, -400, "_tutorialContainer");
        At(coins, -2000, -80, "_newCoinsPopup");
        At(coins, -2000, -200, "_newGreenShamrocksPopup", "_newGoldenShamrocksPopup", "_newGuardsPopup");
        At(top, 1200, -80, "_newMissionPopup", "_newMissionsPopup", "_missionCompletedPopup");
        return p;
    }
    static Dictionary<string, (GameObject parent, float x, float y)> placements;

    static UnityEngine.Object MakeBlank(string name, Type t, GameObject holder)
    {
        // A placed blank goes under its listed panel at its listed position. Asking it for a
        // component type then grows that component through GrowComponent, because the object
        // carries Blank.
        if (placements.TryGetValue(name, out var place))
        {
            GameObject g = BlankObject(name, place.parent);
            g.transform.localPosition = new Vector3(place.x, place.y, 0f);
            return t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : (UnityEngine.Object)g.GetComponent(t);
        }
        // Any other component-typed field gets a blank at the holder's origin, returned as its
        // Transform or as the component grown on it.
        if (typeof(Component).IsAssignableFrom(t))
        {
            GameObject g = BlankObject(name, holder);
            return t == typeof(Transform) ? g.transform : g.GetComponent(t);
        }
        if (t == typeof(GameObject)) return BlankObject(name, holder);
        // Non-component objects such as materials or clips are made by their parameterless
        // constructor and named after the field.
        UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
        o.name = name;
        return o;
    }
}
