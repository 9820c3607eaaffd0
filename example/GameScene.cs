/*
 * Builds the game scene in code. It resets the engine, registers seventeen obstacle prefabs, then
 * creates the world objects and a separate Canvas hierarchy, adds the scripts and wires their
 * fields to the objects it has just made. The private helpers do the repeated work: Child parents
 * and places objects, Piece tags obstacle pieces and gives them colliders, and Hidden hides
 * panels. Button lets the host find a UI button by its object name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part that the engine's editor would hold: the scene's objects with the scripts on them,
/// their fields wired, and the seventeen obstacle prefabs. The art is missing, so every object is a
/// plain placeholder.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Empties the engine and builds the scene anew; the loop calls the scripts from the next step on.
    /// </summary>
    public static void Build()
    {
        // Reset also clears the prefabs, coroutines, touch pairs and saved preferences, so a
        // second Build starts from nothing and a saved high score reads as 0.
        Engine.Reset();
        for (int i = 1; i <= 17; i++)
        {
            // Each key, Prefabs/1 to Prefabs/17, gets its own freshly built root from Prefab;
            // numbers with no case of their own fall to the default pair of Obstacle1 pieces.
            Resources.Register("Prefabs/" + i, Prefab(i));
        }

        GameObject scene = new GameObject("Scene");
        GameObject player = Child(scene, "Player", 0, -6, 12.37f);
        player.transform.localScale = new Vector3(0.2f, 0.3f, 0.3f);
        player.AddComponent<MeshRenderer>();
        // Engine's Triggers compare centre distance against the sum of radii, using the collider's
        // radius of 0.5 and not the scale set above, so the player touches a piece whenever their
        // centres are under 1 unit apart.
        player.AddComponent<Collider>();
        GameObject backLight = Child(scene, "BackLight", 0, -6, 13);
        backLight.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        GameObject camera = Child(scene, "Main Camera");
        // Camera.main looks for this tag, so without it any script asking for the main camera gets
        // null.
        camera.tag = "MainCamera";
        // With a size of 10 the view spans 20 units from bottom to top; on 1080x1920 it spans 20 ×
        // 1080 / 1920 = 11.25 units across, and the centre pixel maps to the camera's own
        // position.
        camera.AddComponent<Camera>().orthographicSize = 10;

        GameObject spawner = Child(scene, "Spawner", 0, 15, 12.37f);
        SpwanObstacle spwan = spawner.AddComponent<SpwanObstacle>();
        spwan.MoveSpeed = 10;
        spwan.SpwanTime = 1.3f;
        spwan.ObjectPool = Child(spawner, "ObjectPool").transform;

        GameObject background = Child(scene, "BG");
        BGMove bgMove = background.AddComponent<BGMove>();
        bgMove.BG1 = Child(background, "BG1", 0, 0, 20).transform;
        bgMove.BG2 = Child(background, "BG2", 0, 30, 20).transform;

        AdaptScreen adapt = Child(scene, "AdaptScreen").AddComponent<AdaptScreen>();
        adapt.Player = player.transform;
        adapt.Player_BackLight = backLight.transform;
        adapt.ObstacleSpwan = spawner.transform;
        adapt.Left_Light = new[] { Child(scene, "LeftLight1", 4.5f, 9.4f).transform, Child(scene, "LeftLight2", 4.5f, 9.4f).transform };
        adapt.Right_Light = new[] { Child(scene, "RightLight1", -4.5f, 9.4f).transform, Child(scene, "RightLight2", -4.5f, 9.4f).transform };

        GameObject sounds = Child(scene, "SoundManager");
        SoundManager soundManager = sounds.AddComponent<SoundManager>();
        soundManager.Background = Child(sounds, "Background").AddComponent<AudioSource>();
        soundManager.Clicking = Child(sounds, "Clicking").AddComponent<AudioSource>();
        soundManager.Die = Child(sounds, "Die").AddComponent<AudioSource>();
        Child(scene, "EventSystem").AddComponent<EventSystem>();

        Sprite opensound = new Sprite { name = "SoundOpen" };
        Sprite closesound = new Sprite { name = "SoundClosed" };
        GameObject canvas = new GameObject("Canvas");
        GameObject startPanel = Child(canvas, "StartPanel");
        // This group keeps its defaults, alpha 1 and blocksRaycasts on, so the start panel's
        // buttons can be clicked from the first step; HighScorePanel sits inside it and is hidden
        // by its own group.
        startPanel.AddComponent<CanvasGroup>();
        StartManager start = startPanel.AddComponent<StartManager>();
        start.BackGroundManager = Child(startPanel, "SoundButton");
        start.BackGroundManager.AddComponent<Image>();
        start.BackGroundManager.AddComponent<Button>();
        start.OpenhightscoreBtn = Child(startPanel, "HighScoreButton").AddComponent<Button>();
        GameObject highScorePanel = Child(startPanel, "HighScorePanel");
        // Engine.Click checks every CanvasGroup from the button up to the root, so the Close
        // button inside stays unclickable while this group's blocksRaycasts is off.
        start.HightScorePanel = Hidden(highScorePanel);
        start.fen = Child(highScorePanel, "HighScore").AddComponent<Text>();
        start.ClosehightscoreBtn = Child(highScorePanel, "Close").AddComponent<Button>();
        start.TwinkleText = Child(startPanel, "Prompt").AddComponent<Text>();
        start.TwinkleText.text = "长按屏幕，开始游戏";
        start.opensound = opensound;
        start.closesound = closesound;

        GameObject score = Child(canvas, "Score");
        score.AddComponent<Text>().text = "0";
        ScoreManager scoreManager = score.AddComponent<ScoreManager>();
        GameObject tip = Child(canvas, "Tip");
        scoreManager.Clicking = tip.AddComponent<Text>();
        tip.AddComponent<TwinkleEffect>();
        // Engine.Step neither wakes nor updates scripts on an inactive object, so TwinkleEffect
        // does nothing until the tip is activated, and Show leaves it out.
        tip.SetActive(false);

        PlayerControllerMove move = player.AddComponent<PlayerControllerMove>();
        move.Player = player.transform;
        move.BackLight = backLight.transform;
        GameObject stopPanel = Child(canvas, "StopPanel");
        move.StopPanel = Hidden(stopPanel);
        move.Continue = Child(stopPanel, "Continue").AddComponent<Button>();
        move.BackToStart = Child(stopPanel, "BackToStart").AddComponent<Button>();

        GameObject audioButton = Child(canvas, "AudioButton");
        audioButton.AddComponent<Image>().sprite = closesound;
        audioButton.AddComponent<Button>();
        ChangeAudio changeAudio = audioButton.AddComponent<ChangeAudio>();
        changeAudio.opensound = opensound;
        changeAudio.closesound = closesound;

        GameObject canvasBackground = Child(canvas, "CanvasBackground");
        CanvasBGMove canvasBGMove = canvasBackground.AddComponent<CanvasBGMove>();
        canvasBGMove.BackGround1 = Child(canvasBackground, "BackGround1", typeof(RectTransform)).GetComponent<RectTransform>();
        canvasBGMove.BackGround2 = Child(canvasBackground, "BackGround2", typeof(RectTransform)).GetComponent<RectTransform>();
    }

    /// <summary>
    /// The button of that name in the scene, or null.
    /// </summary>
    public static Button Button(string name)
    {
        // Roots and their children are searched in order and the first button whose object has
        // that name is returned, so with duplicate names the earlier one wins; an unknown name
        // gives null.
        foreach (GameObject root in Engine.Scene)
        {
            foreach (Button button in root.GetComponentsInChildren<Button>())
            {
                if (button.gameObject.name == name)
                {
                    return button;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Prefab number: a root with obstacle pieces, each tagged Obstacle with a collider.
    /// </summary>
    private static GameObject Prefab(int number)
    {
        GameObject root = new GameObject(number.ToString());
        switch (number)
        {
            case 2:
                Piece(root, -2.5f).AddComponent<Obstacle2>();
                Piece(root, 2.5f).AddComponent<Obstacle2>();
                break;
            case 3:
                Piece(root, 0).AddComponent<Obstacle3>();
                break;
            case 4:
                Piece(root, -4).AddComponent<Obstacle4>();
                Piece(root, -4).AddComponent<Obstacle4>().direction = Obstacle4.Direction.down;
                break;
            case 5:
                // Center is a child of the prefab root, not of the piece, so moving the piece does
                // not move Center.
                Piece(root, -1).AddComponent<Obstacle5>().Center = Child(root, "Center").transform;
                break;
            case 6:
                Piece(root, 0).AddComponent<Obstacle6>();
                break;
            case 7:
                Piece(root, -3).AddComponent<Obstacle7>().RotateTarget = Child(root, "Center").transform;
                break;
            case 8:
                Piece(root, -10).AddComponent<Obstacle8>();
                break;
            case 9:
                Piece(root, 0).AddComponent<Obstacle9>();
                break;
            case 10:
                Piece(root, 0).AddComponent<Obstacle10>().movedirect = 1;
                Obstacle10 right = Piece(root, 0).AddComponent<Obstacle10>();
                right.movedirect = 2;
                right.ypos = 2;
                break;
            case 11:
                Piece(root, -2).AddComponent<Obstacle11>();
                Piece(root, 2).AddComponent<Obstacle11>();
                break;
            case 16:
                Piece(root, 0).AddComponent<RotateSelf>().rotatedirect = RotateSelf.RotateDirect.back;
                break;
            case 17:
                Piece(root, 0).AddComponent<ScaleSelf>();
                break;
            default:
                // 1 and 12 to 15: two Obstacle1 pieces, each with its dark and its lit child.
                for (int side = -1; side <= 1; side += 2)
                {
                    // x is side × (1 + number % 4): number 1 gives ±2, 12 gives ±1, 13 gives ±2,
                    // 14 gives ±3 and 15 gives ±4.
                    GameObject piece = Piece(root, side * (1 + number % 4));
                    piece.AddComponent<Obstacle1>();
                    Child(piece, "Dark");
                    Child(piece, "Lit").SetActive(false);
                }
                break;
        }
        return root;
    }

    private static GameObject Piece(GameObject root, float x)
    {
        GameObject piece = Child(root, "Piece", x);
        // Triggers sends the OnTrigger messages both to the scripts on this piece and to those on
        // whatever collider it touches.
        piece.tag = "Obstacle";
        piece.AddComponent<Collider>();
        return piece;
    }

    private static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject child = new GameObject(name);
        // The object is parented before its position is set, so x, y and z are local to the
        // parent; Show prints the resulting world position.
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }

    private static GameObject Child(GameObject parent, string name, System.Type transform)
    {
        GameObject child = new GameObject(name, transform);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static CanvasGroup Hidden(GameObject panel)
    {
        CanvasGroup group = panel.AddComponent<CanvasGroup>();
        // alpha 0 shows in Show's output as a panel alpha of 0.00, and blocksRaycasts false makes
        // Engine.Click refuse any button beneath the panel; the group is returned so a script can
        // reveal the panel later.
        group.alpha = 0;
        group.blocksRaycasts = false;
        return group;
    }
}
