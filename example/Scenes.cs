/*
 * Builds the objects of a scene when Engine.Load asks for its index, and Load wakes them only
 * after the build returns. Each object made here joins the loaded scene at once through the
 * GameObject constructor. Prefab takes templates back out, so they are never updated, drawn or
 * found, and only their Instantiate copies play. Each builder sets the scripts' public fields to
 * scene objects or templates before any Awake runs. Screen rounds each position to one character
 * cell and draws a sprite as the first letter of its name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor's part: builds the scenes the scripts load (0 the start, 1 the game, 3 after a
/// round), with every public field the scripts read set. Sprites are blank placeholders: the
/// screen shows each as the first letter of its object's name.
/// </summary>
public static class Scenes {
    /// <summary>
    /// Any index other than 0, 1 or 3 builds nothing, which leaves an empty scene.
    /// </summary>
    public static void Build(int index) {
        if (index == 0) Intro();
        if (index == 1) Game();
        if (index == 3) AfterRound();
    }

    static void Intro() {
        Obj("Reset", 0, 0).AddComponent<Reset>();
        Obj("Dialogue", 0, 0).AddComponent<Dialogue>();
        DialogueManager talk = Obj("DialogueManager", 0, 0).AddComponent<DialogueManager>();
        talk.ForI = new[] { Sprite("FireElf", 0, 0), Sprite("IceElf", 0, 0) };
        talk.nameText = Text("", true);
        talk.dialoText = Text("", true);
        talk.enterText = Text("Return: next line", true);
        Button("Tab: skip", KeyCode.Tab, talk.Jump);
    }

    static void Game() {
        MapCreation map = Obj("MapCreation", 0, 0).AddComponent<MapCreation>();
        map.IF = new[] { Tile("i"), Tile("f"), Tile("n") };
        // Each piece template leaves the scene as soon as it is made, so only copies of it take
        // part in the game.
        map.Lblock = Prefab(Obj("Lblock", 0, 0));
        map.Oblock = Prefab(Obj("Oblock", 0, 0));
        map.Sblock = Prefab(Obj("Sblock", 0, 0));
        map.Zblock = Prefab(Obj("Zblock", 0, 0));
        map.Jblock = Prefab(Obj("Jblock", 0, 0));
        map.Iblock = Prefab(Obj("Iblock", 0, 0));
        map.block = Prefab(Obj("block", 0, 0));
        // These are plain objects with no renderer, so they mark places without being drawn, and
        // all three share the name POS.
        map.POS = new[] { Obj("POS", 8, 5), Obj("POS", 8, 1), Obj("POS", 8, -3) };

        BottomManager bottom = Obj("BottomManager", 0, 0).AddComponent<BottomManager>();
        bottom.melt = Prefab(Sprite("melt", 0, 0));
        // A component added after Prefab still lands on the template, so every copy made from it
        // carries the component.
        bottom.melt.AddComponent<Melt>();
        bottom.Dice = Prefab(Sprite("Dice", 0, 0));
        bottom.Dice.AddComponent<BoxCollider2D>();

        GameObject grid = Obj("GridPoint", 0, 0);
        grid.tag = "GridPoint";
        grid.AddComponent<GridPoint>();
        Obj("WallFix", 0, 0).AddComponent<WallFix>();
        // The hold slot is an undrawn marker at (-9, 5), and HoldandMirror places the held piece
        // there.
        Obj("HoldandMirror", 0, 0).AddComponent<HoldandMirror>().POS = Obj("HoldPOS", -9, 5);
        Obj("FastDown", 0, 0).AddComponent<FastDown>();
        Obj("FightSystem", 0, 0).AddComponent<FightSystem>();

        TransparentMana trans = Obj("TransparentMana", 0, 0).AddComponent<TransparentMana>();
        trans.needTrans = new GameObject[12];
        // Labels: NEXT over the NEXT slots, HOLD over the hold slot, WINS over the wins.
        float[] x = { 7, -11, -11 };
        float[] y = { 8, 8, -7 };
        // Cells come in groups of four per word. For example, i = 5 takes the letter O at x[1] + 1
        // = -10, y 8, the second letter of HOLD.
        for (int i = 0; i < 12; i++) {
            trans.needTrans[i] = Sprite("NEXTHOLDWINS".Substring(i, 1), x[i / 4] + i % 4, y[i / 4]);
        }
        trans.FireElf = Sprite("FireElf", 8, -9);
        trans.elfFire = Sprite("elfFire", 9, -9);
        trans.moveElf = Sprite("MovingElf", 8, -7);
        trans.moveElf.SetActive(false);

        Obj("ZhanTing", 0, 0).AddComponent<Zhanting>();
        BrokenIce broken = Obj("BrokenIce", 0, 0).AddComponent<BrokenIce>();
        broken.suiPian = Prefab(Sprite("suiPian", 0, 0));
        broken.suiPian.AddComponent<MoveIce>();
        broken.MoveHand = Sprite("Hand", 0, 9);
        broken.MoveHand.SetActive(false);

        CountScore count = Obj("CountScore", 0, 0).AddComponent<CountScore>();
        count.Star = new GameObject[5];
        count.Liquid = new GameObject[5];
        // This makes two hidden rows from x -11 to -7, with the stars at y -8 over the liquids at
        // y -9.
        for (int i = 0; i < 5; i++) {
            count.Star[i] = Sprite("Star", -11 + i, -8);
            count.Star[i].SetActive(false);
            count.Liquid[i] = Sprite("Liquid", -11 + i, -9);
            count.Liquid[i].SetActive(false);
        }
        count.FireElfwin = Prefab(Sprite("FireElfwin", 0, 0));
        count.IceElfwin = Prefab(Sprite("IceElfwin", 0, 0));
        // These texts start inactive, so Screen lists none of them until a script activates one.
        count.FwinText = Text("The fire elf leads", false);
        count.IwinText = Text("The ice elf leads", false);
        count.Noonewin = Text("No one leads", false);

        // The wall has a box but no Rigidbody2D, so two walls never raise triggers on each other.
        // A tile, which has a body, does raise them against a wall.
        GameObject wall = Prefab(Sprite("Wall", 0, 0));
        wall.AddComponent<BoxCollider2D>();
        wall.tag = "ice";
        Obj("Map", 0, 0).AddComponent<Map>().item = wall;
        GameObject line = Prefab(Obj("line", 0, 0));
        line.AddComponent<LineRenderer>();
        Obj("BGline", 0, 0).AddComponent<BGline>().target = line;
        Text("Arrows/WASD: move, turn, drop   Space: hold", true);
    }

    static void AfterRound() {
        ButtonMana buttons = Obj("ButtonMana", 0, 0).AddComponent<ButtonMana>();
        Text("The round is over.", true);
        Button("P: Play again", KeyCode.P, buttons.Playagain);
        Button("Q: Exit", KeyCode.Q, buttons.ExitFromGame);
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, so the object belongs to the
    /// scene being built.
    /// </summary>
    static GameObject Obj(string name, float x, float y) {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Sprite(string name, float x, float y) {
        GameObject go = Obj(name, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Every text object is named Text and sits at the origin, because Screen lists active texts
    /// below the grid whatever their position.
    /// </summary>
    static GameObject Text(string text, bool active) {
        GameObject go = Obj("Text", 0, 0);
        go.AddComponent<TextMeshProUGUI>().text = text;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The label is an active text, and its Button script calls click in any frame in which the key
    /// is down.
    /// </summary>
    static void Button(string label, KeyCode key, System.Action click) {
        Button button = Text(label, true).AddComponent<Button>();
        button.key = key;
        button.onClick = click;
    }

    static GameObject Prefab(GameObject go) {
        Engine.Prefab(go);
        return go;
    }

    /// <summary>
    /// A tile of the kind its name starts with: "i" ice, "f" fire, "n" the third kind.
    /// </summary>
    static GameObject Tile(string kind) {
        // The Rigidbody2D lets copies of the tile raise OnTriggerEnter2D against boxes without
        // bodies, such as walls.
        GameObject tile = Prefab(Sprite(kind, 0, 0));
        tile.AddComponent<BoxCollider2D>();
        tile.AddComponent<Rigidbody2D>();
        tile.AddComponent<L>();
        return tile;
    }
}
