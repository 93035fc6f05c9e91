// The game's two scenes, built in code as their scene files would hold them: the objects, their
// components and the references between them, under an inactive root for the host to activate.
// Art is blank: sprites and clips are named placeholders.
using System.Linq;
using System.Reflection;
using MiniGame;
using MiniGame.Diedie;
using MiniGame.Xiaoxiao;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// Parents without keeping world position, so local position, rotation and scale start at their
    /// defaults; an object made inactive here stays inactive however its parent is toggled.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Position is set in world space after parenting, while scale is local; the BoxCollider gives
    /// physics and raycasts, such as the host's mouse picking, something to hit.
    /// </summary>
    static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 scale)
    {
        var go = Make(name, parent);
        go.transform.position = position;
        go.transform.localScale = scale;
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the scene file does.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// The clip carries only a name, which the AudioSource prints when it plays.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// The scene's inactive root, with the ad layer and its local config named after the identifier.
    /// </summary>
    static GameObject Root(string name)
    {
        // The root is turned off before anything is added, so no component under it is active in
        // the hierarchy, and none awakes, until the host activates the whole scene.
        var root = new GameObject(name);
        root.SetActive(false);
        // The config's name is read from Application.identifier, so the host must set the
        // identifier before building the scene, as Play.Start does.
        Add<ToponCtrl>(root, "ToponCtrl").configs = new[]
        {
            new ToponConfig { name = Application.identifier, appId = "local-app", appKey = "local-key", rewardVideoId = "local-video", bannerId = "local-banner" }
        };
        return root;
    }

    public static GameObject Xiaoxiao()
    {
        var root = Root("Xiaoxiao");
        var audio = Add<MiniGame.Xiaoxiao.AudioManager>(root, "Audio");
        audio._Clips = new[] { Clip(AudioDefine.Pick), Clip(AudioDefine.Pass), Clip(AudioDefine.Clear) };
        audio.gameObject.AddComponent<AudioSource>().clip = Clip("music");
        // The camera hangs 4.5 above height 0 and looks straight down, with up set to +z so screen
        // y follows world z. With the default 60° view, the 1920-pixel screen height covers
        // 2·4.5·tan 30° ≈ 5.2 units at height 0, or about 370 pixels per unit.
        var camera = Add<Camera>(root, "Main Camera").transform;
        camera.position = V(0, 4.5f, 0);
        camera.forward = V(0, -1, 0);
        camera.up = V(0, 0, 1);

        // Prefabs wait under an inactive holder.
        var prefabs = Make("Prefabs", root, false);
        // The sprites and prefabs are both built from this one array, so index i in each belongs
        // to the same kind.
        var names = new[] { "apple", "bell", "cake", "drum" };
        var config = new XiaoxiaoConfig
        {
            name = "XiaoxiaoConfig",
            LevelCount = 10,
            Sprites = names.Select(n => new Sprite { name = n }).ToArray(),
            Prefabs = names.Select(n =>
            {
                var piece = Box(n, prefabs, V(0, 0, 0), V(0.4f, 0.4f, 0.4f));
                piece.AddComponent<Rigidbody>();
                piece.AddComponent<CheckRigidbody>();
                return piece;
            }).ToArray()
        };
        var game = Add<GameCtrl>(root, "GameCtrl");
        game.config = config;
        game.offset = Make("Offset", root).transform;
        game.offset.position = V(0, 3, 0);

        var home = game._homeUI = Add<HomeUI>(root, "HomeUI");
        home.config = config;
        home.Content = Make("Content", home.gameObject);
        // The level template lives under the inactive prefab holder, so the template itself never
        // shows; it holds a text, a lock image and an unlock button.
        home.Prefab = Make("Level", prefabs);
        var level = home.Prefab.AddComponent<LevelUI>();
        level._Text = Add<Text>(home.Prefab, "Text");
        var padlock = Add<Image>(home.Prefab, "Lock");
        padlock.sprite = new Sprite { name = "lock" };
        level._lock = padlock.gameObject;
        level._unlock = Add<Button>(home.Prefab, "Unlock").gameObject;

        var gameUi = game._gameUI = Add<GameUI>(root, "GameUI");
        // The game and game-over panels start hidden, so only the home panel is active on the
        // first frame.
        gameUi.gameObject.SetActive(false);
        // Set takes field names as strings; a misspelt name makes GetField return null and Set
        // throw, so each must match GameUI's private field exactly.
        Set(gameUi, "_iconConfig", config);
        Set(gameUi, "_levelText", Add<Text>(gameUi.gameObject, "Level"));
        // There are seven slots, Slot1 to Slot7, each with an Image as its icon; Play's show lists
        // an image as empty until it has an enabled sprite.
        Set(gameUi, "_slots", Enumerable.Range(1, 7).Select(i =>
        {
            var slot = Add<SlotItemUI>(gameUi.gameObject, "Slot" + i);
            Set(slot, "icon", slot.gameObject.AddComponent<Image>());
            return slot;
        }).ToArray());
        // Play's tap on an object with a Button invokes its onClick, so tapping Back calls
        // GameCtrl.OnGameBack directly, without a raycast.
        Add<Button>(gameUi.gameObject, "Back").onClick.AddListener(game.OnGameBack);

        var over = game._gameOverUi = Add<GameOverUI>(root, "GameOverUI");
        over.gameObject.SetActive(false);
        over.Title = Add<Text>(over.gameObject, "Title");
        over.Next = Add<Button>(over.gameObject, "Next").gameObject;
        over.Replay = Add<Button>(over.gameObject, "Replay").gameObject;

        // BoundLimit places its walls and floor.
        var bound = Add<BoundLimit>(root, "BoundLimit");
        var zero = V(0, 0, 0);
        bound.left = Box("LeftWall", bound.gameObject, zero, zero).transform;
        bound.right = Box("RightWall", bound.gameObject, zero, zero).transform;
        bound.top = Box("TopWall", bound.gameObject, zero, zero).transform;
        bound.bottom = Box("BottomWall", bound.gameObject, zero, zero).transform;
        bound.d = Box("Floor", bound.gameObject, zero, zero).transform;
        bound.offsetMax = new Vector2(1, 1);

        var safe = Add<BoundSafeArea>(root, "BoundSafeArea");
        // The four borders enclose a 2.4 by 4 rectangle around the origin (x ±1.2, z ±2), each
        // with a height scale of 1 centred at 0.5.
        Set(safe, "top", Box("TopBorder", safe.gameObject, V(0, 0.5f, 2), V(3, 1, 0.1f)).transform);
        Set(safe, "bottom", Box("BottomBorder", safe.gameObject, V(0, 0.5f, -2), V(3, 1, 0.1f)).transform);
        Set(safe, "left", Box("LeftBorder", safe.gameObject, V(-1.2f, 0.5f, 0), V(0.1f, 1, 4)).transform);
        Set(safe, "right", Box("RightBorder", safe.gameObject, V(1.2f, 0.5f, 0), V(0.1f, 1, 4)).transform);
        safe.offsetMin = new Vector2(0, 10);
        safe.offsetMax = new Vector2(0, -10);
        // The reference resolution of 540 by 960 is exactly half of Screen's 1080 by 1920 in each
        // direction.
        safe.TargetCanvas = Add<CanvasScaler>(root, "Canvas");
        safe.TargetCanvas.referenceResolution = new Vector2(540, 960);
        return root;
    }

    public static GameObject Diedie()
    {
        var root = Root("Diedie");
        var audio = Add<MiniGame.Diedie.AudioManager>(root, "Audio");
        audio.pick = Clip("pick");
        audio.inp = Clip("inp");
        audio.fail = Clip("fail");
        audio.gameObject.AddComponent<AudioSource>().clip = Clip("music");
        Add<Camera>(root, "Main Camera").transform.position = V(0, 2, -10);
        var plate = Make("dieZhi", root);
        plate.transform.localScale = V(3, 0.4f, 3);
        plate.AddComponent<MeshCollider>();

        // The piece template is built at (0,4,0) under its own inactive holder, so it is never
        // active itself; the Spawn box shares that position but is 0.5 tall rather than 0.4.
        var piece = Box("Piece", Make("Prefabs", root, false), V(0, 4, 0), V(1, 0.4f, 1));
        piece.AddComponent<Rigidbody>();
        piece.AddComponent<DestroyCheck>();
        piece.AddComponent<AudioTriiger>();
        var game = Box("Spawn", root, V(0, 4, 0), V(1, 0.5f, 1)).AddComponent<GameController>();
        Set(game, "prefab", piece);

        var hud = Make("HUD", root);
        Set(game, "text", Add<Text>(hud, "Count"));
        Set(game, "hpText", Add<Text>(hud, "Hp"));
        Set(game, "GameOveredHides", new[] { hud });
        // The game-over panel starts inactive and its EasyTween starts closed, so the first
        // OpenCloseObjectAnimation call shows it. The same tween serves as gameOverAnim and as the
        // only exitAnim, so each call flips the panel between shown and hidden.
        var panel = Make("GameOver", root, false);
        var tween = panel.AddComponent<EasyTween>();
        tween.panel = panel;
        Set(game, "gameOverUI", panel.AddComponent<RectTransform>());
        Set(game, "gameOverAnim", tween);
        Set(game, "exitAnim", new[] { tween });
        Set(game, "dieZhi", plate);
        game.scoreText = Add<Text>(panel, "Score");
        game.upScoreText = Add<Text>(panel, "Best");
        Add<Button>(panel, "Continue").onClick.AddListener(game.OnContinue);
        Add<Button>(panel, "Replay").onClick.AddListener(game.OnReplay);

        // A title panel that opens on the first frame.
        var title = Make("Title", root, false);
        Add<Text>(title, "Text").text = "Drag from the top block, stack on the plate";
        // The opener sits on the root rather than on the inactive title, so it is active as soon
        // as the scene is; the title starts inactive and its tween starts closed.
        var opener = Add<ActivateOnEnable>(root, "TitleOpener");
        opener.EasyTweenStart = title.AddComponent<EasyTween>();
        opener.EasyTweenStart.panel = title;
        return root;
    }
}
