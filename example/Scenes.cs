// The host's part of the game: builds what the Unity scenes would hold, with blank placeholder
// sprites and sounds. A scene's objects are set up inactive and then switched on, so that their
// scripts wake with their fields filled in, as Unity loads a scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Sets how many Puzzle scenes are registered and how many menu tiles are built. The outlines
    /// table needs at least this many rows, since buildPuzzle reads row id.
    /// </summary>
    public const int puzzleCount = 3;

    // Sounds the game plays by name, with their lengths in seconds; the animals' own sounds last.
    static readonly (string name, float length)[] sounds =
    {
        ("buttonDown", 0.2f), ("buttonUp", 0.2f), ("tweenCamera", 1f), ("pickUpPuzzleItem", 0.3f), ("putDownPuzzleItem", 0.3f),
        ("tweenPuzzleItem", 0.5f), ("dragOut", 0.3f), ("GenericAnimal", 0.8f), ("finishPart", 1f), ("Tusch", 2f),
        ("Moo", 1f), ("Blub", 0.6f), ("Woof", 0.7f),
    };

    // Each puzzle's outlines: two at stage 0, then an animal at stage 1 with its own sound.
    static readonly string[,] outlines = { { "Barn", "Tree", "Cow", "Moo" }, { "Boat", "Sun", "Fish", "Blub" }, { "Rocket", "Moon", "Dog", "Woof" } };

    /// <summary>
    /// Parentless objects made by node wait here, inactive, until activate switches them all on and
    /// empties the list. Every build must end with activate, or its roots stay off and get switched
    /// on by the next build.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>Registers the scenes and assets, builds the persistent canvas and loads the menu.</summary>
    public static void build()
    {
        Host.registerScene("Menu", buildMenu);
        for (int i = 0; i < puzzleCount; i++)
        {
            // The copy gives each lambda its own value. A for loop's variable is shared by all
            // iterations, so without it every scene would build with id 3 and index past the
            // outlines table.
            int id = i;
            Host.registerScene("Puzzle" + id, () => buildPuzzle(id));
        }
        Host.registerAsset("Materials/SpriteMaskMaterial", new Material(Shader.Find("Sprites/Mask")));
        // Made with new GameObject rather than node, so it is neither held inactive nor added to
        // roots.
        GameObject konfetti = new GameObject("Konfetti");
        konfetti.AddComponent<SpriteRenderer>().sprite = blank(4f, 4f);
        konfetti.AddComponent<ParticleSystem>();
        Host.registerAsset("Konfetti/Konfetti", konfetti);
        // The canvas is built and activated before the menu scene loads.
        buildCanvas();
        SceneManager.LoadScene("Menu");
    }

    static void buildCanvas()
    {
        // The Canvas root is held inactive until activate, so UI and the page scripts wake with
        // every field below already set.
        GameObject canvas = node("Canvas", null);
        canvas.AddComponent<Canvas>();
        UI ui = canvas.AddComponent<UI>();
        // Positions are pixels from the canvas centre: (-452, 324) is up and to the left, and
        // OpenIPAButton mirrors it at (452, 324).
        ui.homeButton = button<HomeButton>("HomeButton", canvas, -452f, 324f, false);

        GameObject start = image("StartPage", canvas, 0f, 0f);
        ui.startpage = start.AddComponent<Startpage>();
        ui.startpage.startPageButton = image("PlayButton", start, 0f, -200f).AddComponent<StartPageButton>();
        ui.startpage.startPageButton.startpage = ui.startpage;

        ui.openIPAButton = button<OpenIPAButton>("OpenIPAButton", canvas, 452f, 324f, false);

        GameObject panel = node("BundlePreviewPanel", canvas);
        panel.AddComponent<CanvasGroup>();
        BundlePreviewPanel preview = ui.bundlePreviewPanel = panel.AddComponent<BundlePreviewPanel>();
        preview.openIPAButton = ui.openIPAButton;
        preview.blend = image("Blend", panel, 0f, 0f).AddComponent<BundlePreviewBlend>();
        preview.blend.previewPanel = preview;
        preview.content = image("Content", panel, 0f, 0f);
        preview.headline = text("Headline", preview.content, 0f, 200f);
        preview.subline = text("Subline", preview.content, 0f, 120f);
        preview.priceLabel = text("Price", preview.content, 0f, 40f);
        preview.purchaseButton = button<PurchaseButton>("PurchaseButton", preview.content, 0f, -100f, true);
        preview.purchaseButton.previewPanel = preview;
        // textIcon true made the icon a Text object, so the label is that same Text.
        preview.purchaseButton.label = preview.purchaseButton.icon.GetComponent<Text>();
        preview.restoreButton = button<RestorePurchaseButton>("RestoreButton", preview.content, 0f, -220f, true);
        preview.restoreButton.previewPanel = preview;
        preview.restoreButton.label = preview.restoreButton.icon.GetComponent<Text>();
        preview.closeButton = button<CloseBundlePreviewButton>("CloseButton", panel, 400f, 280f, true);
        preview.closeButton.previewPanel = preview;
        preview.closeButton.label = preview.closeButton.icon.GetComponent<Text>();
        GameObject gate = image("ParentalGate", panel, 0f, 0f);
        preview.parentalGate = gate.AddComponent<ParentalGate>();
        preview.parentalGate.previewPanel = preview;
        preview.parentalGate.question = text("Question", gate, 0f, 150f);
        preview.parentalGate.answerButtons = new ButtonBase[3];
        // For i = 0, 1 and 2 the answers sit at x = -250, 0 and 250.
        for (int i = 0; i < 3; i++) preview.parentalGate.answerButtons[i] = button<ButtonBase>("Answer" + i, gate, (i - 1) * 250f, -50f, true);
        // A child node is never deactivated by node, so the panel is switched off here. It stays
        // off when activate turns on the canvas, and its scripts don't wake then.
        panel.SetActive(false);

        GameObject canvas2 = node("Canvas2", null);
        canvas2.AddComponent<Canvas>();
        MoreAppsButton teaser = ui.moreAppsButton = button<MoreAppsButton>("MoreAppsButton", canvas2, 400f, -300f, false);
        teaser.rectTrans = teaser.GetComponent<RectTransform>();
        teaser.label = text("TeaserLabel", teaser.gameObject, 0f, -60f);
        teaser.teaserImage = teaser.face.GetComponent<Image>();
        GameObject loading = image("Progressbar", canvas2, 0f, 0f);
        Progressbar progressbar = loading.AddComponent<Progressbar>();
        progressbar.group = loading.AddComponent<CanvasGroup>();
        progressbar.bar = image("Bar", loading, 0f, -100f).GetComponent<Image>();
        progressbar.pinhole = image("Pinhole", loading, 0f, 0f);
        // Canvas and Canvas2 are both roots and switch on together here.
        activate();
    }

    static void buildMenu()
    {
        // SFX is a root, so the sounds wake with the rest of the scene in activate.
        buildSfx();
        // The menu's camera shows a tile with a strip of its neighbours.
        camera().GetComponent<Camera>().orthographicSize = 8f;
        TouchManagerMenu menu = node("TouchManagerMenu", null).AddComponent<TouchManagerMenu>();
        menu.scrollVertical = false;
        menu.puzzles = new PuzzleSelectionButton[puzzleCount];
        for (int i = 0; i < puzzleCount; i++)
        {
            // Tiles are 12 units wide and 15.5 apart, at x = 0, 15.5 and 31, leaving a 3.5 unit
            // gap.
            GameObject tile = sprite("Tile" + i, null, i * 15.5f, 0f, 12f, 8f);
            tile.AddComponent<BoxCollider2D>();
            PuzzleSelectionButton button = menu.puzzles[i] = tile.AddComponent<PuzzleSelectionButton>();
            button.puzzleID = i;
            button.touchManagerMenu = menu;
            // Only the last tile, index 2, starts locked.
            button.isLocked = i == puzzleCount - 1;
            // The outline is 0.2 units bigger than the 12 by 8 tile on each side. The face is 0.5
            // smaller on each side.
            button.outline = sprite("Outline", tile, 0f, 0f, 12.4f, 8.4f);
            button.face = sprite("Face", tile, 0f, 0f, 11f, 7f);
            button.icon = sprite("Icon", tile, 0f, -3f, 1f, 1f);
            button.lockIcon = sprite("LockIcon", tile, 0f, 0f, 2f, 2f);
        }
        activate();
    }

    static void buildPuzzle(int id)
    {
        buildSfx();
        // CameraMovement.startNewPuzzle finds the manager by the name "PuzzleManager", so that
        // name must stay.
        camera().AddComponent<CameraMovement>();
        PuzzleManager manager = node("PuzzleManager", null).AddComponent<PuzzleManager>();
        manager.camStartPos = new Vector3(0f, 0f, -10f);
        manager.camStartZoom = 5f;
        // Each stage index here and its value at the same index of movePos or zoomPos go together.
        // Stage 1 gives movePos[0] and a zoom of 5.5, so each pair of arrays needs equal length.
        manager.moveAtLevelBActivation = new[] { 1 };
        manager.movePos = new[] { new Vector3(0.5f, -0.5f, -10f) };
        manager.zoomAtLevelBActivation = new[] { 1 };
        manager.zoomPos = new[] { 5.5f };
        manager.finalMovePos = new Vector3(1f, 0f, -10f);
        node("PiecesA", null);
        GameObject holder = node("PiecesB", null);
        manager.piecesBHolder = holder.transform;
        // For puzzle 0, Barn and Tree come at stage 0 with no sound, and Cow at stage 1 with
        // "Moo", which buildSfx also made.
        outline(holder, outlines[id, 0], -4f, 1.5f, 3f, 2f, 0, "");
        outline(holder, outlines[id, 1], 0f, -3f, 2f, 3f, 0, "");
        outline(holder, outlines[id, 2], -3.5f, -2.5f, 3f, 2f, 1, outlines[id, 3]);
        node("FittetPieces", null);
        image("NewPiecesOverlay", null, 352f, 264f);
        // UI.backToMenu finds this object by the name "MenuUI" and fades it through UIBehaviour.
        GameObject menuUI = node("MenuUI", null);
        menuUI.AddComponent<UIBehaviour>();
        manager.moveButtonBack = moveButton("MoveButtonBack", menuUI, true);
        manager.moveButtonForward = moveButton("MoveButtonForward", menuUI, false);
        node("TouchManager", null).AddComponent<TouchManager>();
        activate();
    }

    static void buildSfx()
    {
        GameObject folder = node("Sounds", node("SFX", null));
        foreach ((string name, float length) in sounds)
        {
            AudioSource source = node(name, folder).AddComponent<AudioSource>();
            // The sample count is 44100 times the length, so 0.2 s gives 8820 mono samples.
            source.clip = AudioClip.Create(name, (int)(44100 * length), 1, 44100, false);
            source.gameObject.AddComponent<Sound>();
        }
    }

    static GameObject camera()
    {
        // Each scene gets a new camera root at z = -10, the same depth as camStartPos.
        GameObject cam = node("Main Camera", null);
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
    }

    static void outline(GameObject holder, string name, float x, float y, float width, float height, int stage, string sound)
    {
        PieceBBehaviour piece = sprite(name, holder, x, y, width, height).AddComponent<PieceBBehaviour>();
        piece.activationIndex = stage;
        // Only an outline given a sound counts as an animal.
        piece.animal = sound != "";
        piece.soundString = sound;
    }

    static GameObject moveButton(string name, GameObject menuUI, bool left)
    {
        // Both buttons sit at the bottom, left or right. They are deactivated as children, so
        // activate leaves them off.
        CameraMoveButton move = button<CameraMoveButton>(name, menuUI, left ? -452f : 452f, -324f, false);
        move.left = left;
        move.gameObject.SetActive(false);
        return move.gameObject;
    }

    /// <summary>A button with its outline, face and icon; a text icon serves as its label.</summary>
    static T button<T>(string name, GameObject parent, float x, float y, bool textIcon) where T : ButtonBase
    {
        // The button's own object is an image. Its outline, face and icon are children added in
        // that order.
        GameObject go = image(name, parent, x, y);
        T button = go.AddComponent<T>();
        button.outline = image("Outline", go, 0f, 0f);
        button.face = image("Face", go, 0f, 0f);
        button.icon = textIcon ? text("Icon", go, 0f, 0f).gameObject : image("Icon", go, 0f, 0f);
        return button;
    }

    static GameObject node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            // It is deactivated before any component is added, so no Awake runs yet. Children made
            // under it stay inactive in the hierarchy with it.
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    static void activate()
    {
        foreach (GameObject go in roots) go.SetActive(true);
        roots.Clear();
    }

    static GameObject image(string name, GameObject parent, float x, float y)
    {
        GameObject go = node(name, parent);
        // Game.screenPosition adds up these anchored positions from the object to the root,
        // starting at the screen centre.
        go.AddComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        go.AddComponent<Image>();
        return go;
    }

    static Text text(string name, GameObject parent, float x, float y)
    {
        GameObject go = node(name, parent);
        go.AddComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return go.AddComponent<Text>();
    }

    static GameObject sprite(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject go = node(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.AddComponent<SpriteRenderer>().sprite = blank(width, height);
        return go;
    }

    static Sprite blank(float width, float height)
    {
        // At 100 pixels per unit, a 12 by 8 unit sprite takes a 1200 by 800 texture. The centre
        // pivot puts the sprite's middle at the object's position.
        Texture2D texture = new Texture2D((int)(width * 100), (int)(height * 100), TextureFormat.RGBA32, false);
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
    }
}
