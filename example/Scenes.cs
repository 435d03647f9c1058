/*
 * Builds each scene in code. Get turns a scene number into an action that prints the scene and
 * creates its objects: 0 is the title, 1 the level select with 50 level buttons over five world
 * panels, and 2 and up a level read from its text file. A level file's first line holds four
 * numbers and each later non-blank line a row of space-separated tokens, top row first. Level sets
 * up the managers, templates and sounds, then Board places doors, the other pieces and the blocks
 * in that order. Make, Label, Picture, Renderer and UiButton are the shared helpers that create
 * objects and attach components and sprites.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>What the engine's scene files would hold: the title (0), the level select (1) and
/// each level N from levels/N.txt.</summary>
public static class Scenes
{
    /// <summary>
    /// Layer 8 alone; every piece but acid and every block is put on layer 8, and each script that
    /// looks for blocks gets this mask.
    /// </summary>
    static readonly LayerMask Blocks = 1 << 8;

    public static Action Get(int n, string levels)
    {
        // Only levels need a file: scenes 0 and 1 always build, while a level with no file gives
        // null, which Engine.LoadScene takes as no scene, leaving the current one in place.
        string layout = Path.Combine(levels, n + ".txt");
        if (n >= 2 && !File.Exists(layout))
        {
            Console.WriteLine("scene " + n + " is not there");
            return null;
        }
        return () =>
        {
            Console.WriteLine("scene " + n);
            if (n == 0)
            {
                Title();
            }
            else if (n == 1)
            {
                LevelSelect();
            }
            else
            {
                // The file is read when the scene is built, not when Get is called.
                Level(n, File.ReadAllLines(layout));
            }
        };
    }

    static void Title()
    {
        GameObject manager = Make("GameManager");
        manager.AddComponent<PlayerStats>();
        manager.AddComponent<LanguageManager>();
        Picture(Make("Title"), "Title").gameObject.AddComponent<TitleControl>();
    }

    static void LevelSelect()
    {
        // Level i (0 to 49) sits at x = 2048 * (i / 10) - 400 + 200 * (i % 5), y = 100 - 200 * (i
        // % 10 / 5): ten per panel in two rows of five, so i = 17 (Level 18) lands at (2048,
        // -100).
        LevelMenuManager menu = Make("LevelMenuManager").AddComponent<LevelMenuManager>();
        menu.ButtonPanel = Make("Button Panel");
        menu.ButtonPanel.AddComponent<ButtonPanelControl>();
        menu.Buttons = new GameObject[50];
        for (int i = 0; i < 50; i++)
        {
            // Copied per iteration so each click loads its own scene; Level 1 loads scene 2.
            int scene = i + 2;
            GameObject button = UiButton("Level " + (i + 1), menu.ButtonPanel, () => menu.LoadLevel(scene),
                2048 * (i / 10) - 400 + 200 * (i % 5), 100 - 200 * (i % 10 / 5));
            for (int star = 1; star <= 3; star++)
            {
                // Three stars below each button at x -40, 0 and 40, y -60.
                Make("Level Star " + star, button, 40 * star - 80, -60).AddComponent<Image>();
            }
            button.AddComponent<LevelButtonControl>();
            menu.Buttons[i] = button;
        }
        // The locks sit at the panel offsets 2048 to 8192, the panels of levels 11 to 50.
        menu.World2Locked = Picture(Make("World 2 Locked", menu.ButtonPanel, 2048), "Locked").gameObject;
        menu.World3Locked = Picture(Make("World 3 Locked", menu.ButtonPanel, 4096), "Locked").gameObject;
        menu.World4Locked = Picture(Make("World 4 Locked", menu.ButtonPanel, 6144), "Locked").gameObject;
        menu.World5Locked = Picture(Make("World 5 Locked", menu.ButtonPanel, 8192), "Locked").gameObject;
        menu.BackButton = UiButton("Back", null, () => menu.ChangeWorldPanel(-1), -500, 0);
        menu.ForwardButton = UiButton("Forward", null, () => menu.ChangeWorldPanel(1), 500, 0);
        menu.LanguageButton = UiButton("Language", null, menu.ChangeLanguage, 500, 400);
        menu.WorldText = Label("World Text", null, 0, 400);
        menu.StarsText = Label("Stars Text", null, -400, 400);
        UiButton("Credits", null, menu.ShowCredits, -500, 400);
        menu.CreditsCanvas = Picture(Make("Credits Canvas"), "Credits").gameObject;
        menu.CreditsCanvas.AddComponent<CreditsControl>();
        // Built with the rest, then set inactive so the scene opens without the credits.
        menu.CreditsCanvas.SetActive(false);
        menu.StarSprites = new[] { new Sprite("Star Empty"), new Sprite("Star Full") };
        menu.EnglishFlag = new Sprite("English Flag");
        menu.GermanFlag = new Sprite("German Flag");
    }

    static void Level(int n, string[] lines)
    {
        // Turns for three stars, turns for two stars, 1 for weighted blocks, and turns between
        // gravity changes, 0 for none: '8 12 1 3'.
        int[] head = Words(lines[0]).Select(int.Parse).ToArray();
        // Blank lines are dropped; the grid is as wide as the first row and as tall as the row
        // count.
        string[][] rows = lines.Skip(1).Where(l => l.Trim().Length > 0).Select(Words).ToArray();

        PrefabLoader loader = Make("PrefabLoader").AddComponent<PrefabLoader>();
        // Engine.Prefab takes these out of the scene, so they serve only as templates handed to
        // PrefabLoader.
        loader.MainCameraPrefab = Engine.Prefab(Make("Main Camera"));
        loader.MainCameraPrefab.tag = "MainCamera";
        loader.MainCameraPrefab.AddComponent<Camera>();
        loader.ParticlesCameraPrefab = Engine.Prefab(Make("Particles Camera"));
        loader.ParticlesCameraPrefab.AddComponent<Camera>();
        GameObject[] blockPrefabs = BlockPrefabs();
        loader.BackgroundCanvasPrefab = Engine.Prefab(Canvas(blockPrefabs));
        loader.BeaverPrefab = Make("Beaver");
        loader.BeaverPrefab.tag = "Player";
        Renderer(loader.BeaverPrefab, "Beaver");
        loader.BeaverPrefab.AddComponent<Animator>();
        loader.BeaverPrefab.AddComponent<BeaverControl>();
        Engine.Prefab(loader.BeaverPrefab);

        GameObject controller = Make("GameController");
        controller.tag = "GameController";
        LevelManager level = controller.AddComponent<LevelManager>();
        level.MaxTurns3Stars = head[0];
        level.MaxTurns2Stars = head[1];
        level.WeightedBlocks = head[2] == 1;
        level.GridWidth = rows[0].Length;
        level.GridHeight = rows.Length;
        controller.AddComponent<CheckBlocks>().Blocks = Blocks;
        controller.AddComponent<PlayerInput>().Blocks = Blocks;
        controller.AddComponent<AudioSource>();
        AudioManager audio = controller.AddComponent<AudioManager>();
        audio.MovementSound = new AudioClip("Movement");
        audio.MergingSound = new AudioClip("Merging");
        audio.ZapSound = new AudioClip("Zap");
        Renderer(Make("Cursor"), "Cursor").gameObject.AddComponent<CursorControl>();
        // Scene 2 is level 1, the only level with the welcome pictures.
        if (n == 2)
        {
            WelcomeManager welcome = Make("Welcome").AddComponent<WelcomeManager>();
            welcome.WelcomeTextEn = Picture(Make("Welcome Text English", welcome.gameObject), "Welcome English").gameObject;
            welcome.WelcomeTextDe = Picture(Make("Welcome Text German", welcome.gameObject), "Welcome German").gameObject;
        }
        Board(rows, blockPrefabs);
        if (head[3] > 0)
        {
            // Placed at x = width + 1, leaving one empty column past the last, and y = height - 1,
            // the top row.
            GravityTicker ticker = Make("Gravity Ticker", null, rows[0].Length + 1, rows.Length - 1).AddComponent<GravityTicker>();
            ticker.TurnsBetweenChange = head[3];
            ticker.CounterChild = Make("Gravity Counter", ticker.gameObject);
            ticker.CounterChild.AddComponent<SpriteRenderer>();
            // One sprite per value from -1 up to the interval: an interval of 3 gives Gravity -1
            // through Gravity 3, five sprites.
            ticker.CounterSprites = Enumerable.Range(-1, head[3] + 2).Select(i => new Sprite("Gravity " + i)).ToArray();
        }
    }

    // Doors first, so each button knows them all; the blocks last.
    static void Board(string[][] rows, GameObject[] blockPrefabs)
    {
        List<GameObject> doors = new List<GameObject>();
        List<PortalControl> portals = new List<PortalControl>();
        // Each pass places only tokens whose first character is in its set, so every door exists
        // before a button copies the door list, and all pieces come before blocks; '.' is an empty
        // cell.
        foreach (string kinds in new[] { "D", "XABEP", "0123456789" })
        {
            for (int row = 0; row < rows.Length; row++)
            {
                for (int x = 0; x < rows[row].Length; x++)
                {
                    string token = rows[row][x];
                    // Row 0 is the file's top line, so in a 6-row grid row 0 becomes y = 5.
                    int y = rows.Length - 1 - row;
                    if (token == "." || kinds.IndexOf(token[0]) < 0)
                    {
                        continue;
                    }
                    if (char.IsDigit(token[0]))
                    {
                        string[] parts = token.Split('/');
                        // Type or type/weight: '103/2' gives 103 - 100 + 7 * 2 = 17, the prefab of
                        // type 103 and weight 2; '100' gives 0.
                        int index = int.Parse(parts[0]) - 100 + 7 * (parts.Length > 1 ? int.Parse(parts[1]) : 0);
                        UnityEngine.Object.Instantiate(blockPrefabs[index], new Vector3(x, y, 0), Quaternion.identity);
                        continue;
                    }
                    // A letter may carry a number, 'D2' giving 2 and a bare 'X' 0; it becomes a
                    // door's required buttons, a button's required weight or a break block's
                    // allowed moves.
                    int number = token.Length > 1 ? int.Parse(token.Substring(1)) : 0;
                    GameObject piece = Make(Names[token[0]], null, x, y);
                    // Acid alone is a trigger on layer 0, out of the Blocks mask; the other pieces
                    // are solid on layer 8.
                    piece.layer = token[0] == 'A' ? 0 : 8;
                    piece.AddComponent<BoxCollider>().isTrigger = token[0] == 'A';
                    SpriteRenderer renderer = Renderer(piece, Names[token[0]]);
                    switch (token[0])
                    {
                        case 'X':
                            BreakBlock breakBlock = piece.AddComponent<BreakBlock>();
                            breakBlock.Blocks = Blocks;
                            breakBlock.TotalMovesAllowed = number;
                            breakBlock.brokenSprites = new[] { new Sprite("Break Block Cracked"), new Sprite("Break Block Broken") };
                            break;
                        case 'A':
                            piece.AddComponent<AcidBlock>();
                            break;
                        case 'D':
                            DoorControl door = piece.AddComponent<DoorControl>();
                            door.Blocks = Blocks;
                            door.RequiredButtons = number;
                            doors.Add(piece);
                            break;
                        case 'B':
                            piece.tag = "Button";
                            ButtonBlock button = piece.AddComponent<ButtonBlock>();
                            button.Blocks = Blocks;
                            button.RequiredWeight = number;
                            // The first pass has placed every door, so each button gets all of
                            // them.
                            button.ConnectedObject = doors.ToArray();
                            button.ButtonUp = new Sprite("Button Up");
                            button.ButtonDown = new Sprite("Button Down");
                            button.ButtonChild = Make("Button Top", piece);
                            Renderer(button.ButtonChild, "Button Up");
                            button.CounterChild = Make("Button Counter", piece);
                            button.CounterChild.AddComponent<SpriteRenderer>();
                            button.CounterSprites = Enumerable.Range(0, 7).Select(i => new Sprite("Counter " + i)).ToArray();
                            break;
                        case 'E':
                            piece.tag = "Elevator";
                            MovingBlock elevator = piece.AddComponent<MovingBlock>();
                            elevator.Blocks = Blocks;
                            // Starts on the up sprite, replacing the plain Elevator sprite set
                            // above.
                            elevator.UpSprite = renderer.sprite = new Sprite("Elevator Up");
                            elevator.DownSprite = new Sprite("Elevator Down");
                            elevator.PauseSprite = new Sprite("Elevator Pause");
                            break;
                        case 'P':
                            portals.Add(piece.AddComponent<PortalControl>());
                            break;
                    }
                }
            }
        }
        // Only the first two portals in scan order (top to bottom, left to right) are linked, and
        // only the first points to the second.
        if (portals.Count > 1)
        {
            portals[0].ConnectedPortal = portals[1].gameObject;
        }
    }

    /// <summary>
    /// Object and sprite name for each piece letter; digits are blocks.
    /// </summary>
    static readonly Dictionary<char, string> Names = new Dictionary<char, string>
    {
        { 'X', "Break Block" }, { 'A', "Acid" }, { 'D', "Door" }, { 'B', "Button" }, { 'E', "Elevator" }, { 'P', "Portal" },
    };

    static GameObject[] BlockPrefabs()
    {
        // One zap and one poof template shared by every block.
        GameObject zap = Effect("Zap"), poof = Effect("Poof");
        // Seven types (100 to 106) in three weights (0 to 2): i = 9 gives Block 102/1, type 102,
        // weight 1; weight 0 has no suffix.
        GameObject[] prefabs = new GameObject[21];
        for (int i = 0; i < 21; i++)
        {
            string name = "Block " + (100 + i % 7) + (i / 7 > 0 ? "/" + i / 7 : "");
            GameObject block = Make(name);
            block.tag = "Block";
            block.layer = 8;
            block.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            block.AddComponent<BoxCollider>();
            Renderer(block, name);
            BlockControl control = block.AddComponent<BlockControl>();
            control.Blocks = Blocks;
            control.ZapPrefab = zap;
            control.PoofPrefab = poof;
            control.BlockType = 100 + i % 7;
            control.BlockWeight = i / 7;
            prefabs[i] = Engine.Prefab(block);
        }
        return prefabs;
    }

    static GameObject Effect(string effect)
    {
        GameObject go = Make(effect);
        Renderer(go, effect);
        go.AddComponent<ZapControl>().EndTime = 2.5f;
        return Engine.Prefab(go);
    }

    /// <summary>
    /// The level UI template: labels and buttons on the canvas, plus the pause menu, level complete
    /// and level failed panels, each made as its own root and held by UIManager as a prefab.
    /// </summary>
    static GameObject Canvas(GameObject[] blockPrefabs)
    {
        GameObject canvas = Make("Background Canvas");
        canvas.tag = "UI";
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.Blocks = Blocks;
        ui.BlockPrefabs = blockPrefabs;
        ui.TutorialText = Label("Tutorial Text", canvas, 0, 3.8f);
        ui.LevelCounter = Label("Level Counter", canvas, -4.5f, 3.8f);
        ui.TurnText = Label("Turn Text", canvas, 4.5f, 3.8f);
        ui.TurnCounter = Label("Turn Counter", canvas, 4.5f, 3.4f);
        ui.TurnCounter.GetComponent<Text>().text = "0";
        ui.GoalText = Label("Goal Text", canvas, 4.5f, 2.8f);
        // Three-star icons at x 4.3, 4.6 and 4.9; the two-star row uses the first two.
        ui.Star3Objects = Enumerable.Range(1, 3).Select(i => Picture(Make("3 Stars " + i, canvas, 4f + 0.3f * i, 2.4f), "Star Full").gameObject).ToArray();
        ui.Star3Text = Label("3 Stars Text", canvas, 5.3f, 2.4f);
        ui.Star2Objects = Enumerable.Range(1, 2).Select(i => Picture(Make("2 Stars " + i, canvas, 4f + 0.3f * i, 2f), "Star Full").gameObject).ToArray();
        ui.Star2Text = Label("2 Stars Text", canvas, 5.3f, 2f);
        UiButton("Pause", canvas, ui.OpenIngameMenu, -5f, 3.2f);
        ui.UndoButton = UiButton("Undo", canvas, ui.LoadBlocksImage, -5f, 2.6f);
        // Undo starts disabled, with the turn counter at 0.
        ui.UndoButton.GetComponent<Button>().interactable = false;
        UiButton("Retry", canvas, ui.RetryLevel, -5f, 2f);
        UiButton("Menu", canvas, ui.LoadLevelSelect, -5f, 1.4f);

        IngameMenuControl menu = Make("Ingame Menu").AddComponent<IngameMenuControl>();
        menu.SoundOnButton = new Sprite("Sound On");
        menu.SoundOffButton = new Sprite("Sound Off");
        menu.SoundButton = UiButton("Sound", menu.gameObject, menu.ToggleSound, 0, 1);
        UiButton("Resume", menu.gameObject, menu.DeactivateMenu, 0, 0);
        UiButton("Level Select", menu.gameObject, menu.LoadLevelSelect, 0, -1);
        ui.IngameMenuCanvas = Engine.Prefab(menu.gameObject);

        PostLevelManager post = Make("Level Complete Panel").AddComponent<PostLevelManager>();
        post.LevelComplete = Make("Level Complete", post.gameObject, 0, 2);
        post.LevelComplete.AddComponent<Image>();
        // Only the second and third stars are handed to PostLevelManager.
        Picture(Make("First Star", post.gameObject, -1, 1), "Star Full").gameObject.AddComponent<StarControl>();
        post.SecondStar = Picture(Make("Second Star", post.gameObject, 0, 1), "Star Full").gameObject;
        post.SecondStar.AddComponent<StarControl>();
        post.ThirdStar = Picture(Make("Third Star", post.gameObject, 1, 1), "Star Full").gameObject;
        post.ThirdStar.AddComponent<StarControl>();
        Label("Score Text", post.gameObject, 0, 0);
        post.EmptyStar = new Sprite("Star Empty");
        post.LevelCompleteEnglish = new Sprite("Level Complete English");
        post.LevelCompleteGerman = new Sprite("Level Complete German");
        post.NextLevelButton = UiButton("Next", post.gameObject, post.NextLevel, 1, -1);
        UiButton("Retry", post.gameObject, post.RetryLevel, 0, -1);
        UiButton("Level Select", post.gameObject, post.LoadLevelSelect, -1, -1);
        ui.PostLevelCanvas = Engine.Prefab(post.gameObject);

        FailedLevelManager failed = Make("Level Failed Panel").AddComponent<FailedLevelManager>();
        failed.LevelFailed = Make("Level Failed", failed.gameObject, 0, 2);
        failed.LevelFailed.AddComponent<Image>();
        failed.LevelFailedEnglish = new Sprite("Level Failed English");
        failed.LevelFailedGerman = new Sprite("Level Failed German");
        UiButton("Retry", failed.gameObject, failed.RetryLevel, 0, -1);
        UiButton("Level Select", failed.gameObject, failed.LoadLevelSelect, -1, -1);
        ui.FailedLevelCanvas = Engine.Prefab(failed.gameObject);
        return canvas;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // With no parent the object is a root, so its local position is its world position.
        go.transform.SetParent(parent == null ? null : parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Label(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<Text>();
        return go;
    }

    static Image Picture(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        image.sprite = new Sprite(sprite);
        return image;
    }

    static SpriteRenderer Renderer(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(sprite);
        return renderer;
    }

    static GameObject UiButton(string name, GameObject parent, Action click, float x, float y)
    {
        GameObject go = Make(name, parent, x, y);
        Picture(go, name);
        // The picture uses a sprite named like the button, and the action is assigned to onClick,
        // which Host.Press calls directly.
        go.AddComponent<Button>().onClick = click;
        return go;
    }

    static string[] Words(string line)
    {
        // Runs of spaces count as one separator.
        return line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    }
}
