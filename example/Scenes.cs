// Stands in for Unity's scene files (Initialization, MainMenu), the prefabs they reference and the game's art, built in code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the two scenes' objects and their prefabs in code. The helpers share static state: Add
/// records components for a later fill pass, Prefab records root objects to be marked as prefabs,
/// and nav, shop and loading hold screens that later helpers wire into parts.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names key the builders in Host.RegisterScene and are the names passed to
    /// Application.LoadLevel.
    /// </summary>
    public const string Initialization = "Initialization", MainMenu = "MainMenu";

    /// <summary>
    /// These components are filled only at the end of BuildMainMenu. By then every field wired by
    /// hand is non-null, and Fill leaves it alone.
    /// </summary>
    static readonly List<object> toFill = new List<object>();
    /// <summary>
    /// Holds the root objects made by Prefab. Each one is handed to Host.MarkPrefab once the build
    /// is done.
    /// </summary>
    static readonly List<GameObject> prefabs = new List<GameObject>();
    /// <summary>
    /// Screen copies nav, and Wallet and Item copy shop and loading, at the moment they are called.
    /// So nav must be set before the first Screen call, and shop and loading before the first
    /// Wallet or Item call, which BuildMainMenu's order keeps.
    /// </summary>
    static UINavigationController nav;
    static ShopViewController shop;
    static LoadingViewController loading;

    /// <summary>Registers both scenes and the art placeholders; call after Host.Reset.</summary>
    public static void Register()
    {
        // Only the builders are stored here. They run later, when a load of that scene takes
        // effect.
        Host.RegisterScene(Initialization, BuildInitialization);
        Host.RegisterScene(MainMenu, BuildMainMenu);
        // Runs now rather than at scene load. It reads GameScenario through Resources, so that
        // config must already be loadable at this point.
        RegisterArt();
    }

    /// <summary>
    /// These components are added with AddComponent rather than Add, so Fill never fills their
    /// fields.
    /// </summary>
    static void BuildInitialization()
    {
        var go = new GameObject("Initialization");
        go.AddComponent<Initialization>().iAPService = Resources.Load<IAPService>("IAPService");
        var ads = go.AddComponent<UnityAdsInit>();
        ads.androidAppId = "1012345";
        ads.testMode = true;
    }

    static void BuildMainMenu()
    {
        // Both lists are static and outlive a build. Without clearing them, a second load of
        // MainMenu would fill and re-mark the previous build's objects.
        toFill.Clear(); prefabs.Clear();
        // Components added with AddComponent instead of Add, like this camera and the notification
        // managers, are not recorded and are never filled.
        Go("Main Camera").AddComponent<Camera>();
        Go("GameExperience").AddComponent<GameExperienceController>();   // its Awake starts the session before Settings is read
        var menuMusic = new AudioClip("MenuMusic"); var gameMusic = new AudioClip("GameMusic");
        // Add records the SoundManager so its unset fields get defaults. The music source set by
        // hand below is kept, because Fill skips non-null fields.
        var sound = Add<SoundManager>(Go("SoundManager"));
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource.clip = menuMusic;
        sound.musicVolume = 1;
        var notes = Go("Notifications");
        notes.AddComponent<ShotsNotificationsManager>();
        notes.AddComponent<LevelsNotificationsManager>();
        // This must come before the first Screen call, which copies nav into each screen.
        nav = Go("Navigation").AddComponent<UINavigationController>();

        // Every screen is a separate root object, not a child of the navigation controller.
        var main = Screen<MainMenuViewController>("MainMenu");
        var brief = Screen<LevelDescriptionViewController>("LevelDescription");
        var game = Screen<GameViewController>("Game");
        var result = Screen<LevelResultViewController>("LevelResult");
        var shots = Screen<ShotsViewController>("Shots");
        shop = Screen<ShopViewController>("Shop", true);   // a dialog: a shop opened for a shortage keeps the play-on/booster dialog live under it
        var settings = Screen<SettingsViewController>("Settings");
        var quitGame = Screen<QuitGameViewController>("QuitGame", true);
        var playOn = Screen<PlayOnViewController>("PlayOn", true);
        var consumable = Screen<ConsumableViewController>("Consumable", true);
        var noAds = Screen<NoAdsViewController>("NoAds", true);
        var rate = Screen<RateViewController>("Rate", true);
        var bonus = Screen<BonusDescriptionViewController>("BonusDescription", true);
        var episodeAvailable = Screen<EpisodeAvailableViewController>("EpisodeAvailable", true);
        var episodeOpened = Screen<EpisodeOpenedViewController>("EpisodeOpened", true);
        // Assigned here, before any Item or NoAds wiring below reads it.
        loading = Screen<LoadingViewController>("Loading", true);
        var quitApp = Screen<QuitAppDialogViewController>("QuitApp", true);
        nav.defaultViewController = main;

        // Part parents the controller under the screen object. Each Prefab below, by contrast, is
        // a root object that is marked as a prefab at the end.
        var table = Part<LevelTableController>(main, "LevelTable");
        table.episodeItemPrefab = Prefab<EpisodeTableItemView>("EpisodeItem");
        table.levelGridPrefab = Prefab<Transform>("LevelGrid").gameObject;
        table.tableItemPrefab = Prefab<LevelTableItemView>("LevelTableItem");
        // Sprites(4) gives four blank sprites named Sprite0 to Sprite3, creating new ones on every
        // call.
        table.tableItemPrefab.ratingSprites = Sprites(4);
        table.continuedPrefab = Prefab<Transform>("Continued").gameObject;
        var list = Part<LevelListController>(main, "LevelList");
        list.listItemPrefab = Prefab<LevelListItemView>("LevelListItem");
        list.listItemPrefab.ratingSprites = Sprites(4);
        var timeList = Part<TimeLevelListController>(main, "TimeLevelList");
        timeList.listItemPrefab = Prefab<TimeLevelListItemView>("TimeLevelListItem");
        timeList.listItemPrefab.ratingSprites = Sprites(4);
        main.levelTableController = table; main.levelListController = list; main.timeLevelListController = timeList;
        // Wallet reads shop, which was already made above.
        main.walletController = Wallet(main);
        // The main menu and settings each get their own BottomPanel part, wired to the same
        // briefing, rate and no-ads screens.
        main.botomPanelController = Panel(main, brief, rate, noAds);
        main.levelDescriptionController = brief; main.quitDialog = quitApp; main.bonusViewController = bonus;
        main.episodeAvailableController = episodeAvailable; main.episodeOpenedController = episodeOpened;

        // Uses four level-rating sprites and five target-rating sprites.
        brief.levelRatingSprites = Sprites(4); brief.targetRatingSprites = Sprites(5);
        brief.boostersController = Part<BoostersController>(brief, "Boosters");
        brief.boostersController.consumableController = consumable;
        brief.boostersController.boosterCtrlPrefab = Prefab<BoosterController>("Booster");
        // Asset fills this config at once, before the end-of-build pass.
        brief.boostersController.boosterCtrlPrefab.iconConfig = Asset<ConsumableIconsConfig>();
        brief.shotsViewController = shots; brief.mainMenuViewController = main; brief.gameViewController = game;

        // The game field is built as a prefab object and gets no messages itself.
        game.gamePrefab = GamePrefab();
        game.soundManager = sound; game.inMenuMusic = menuMusic; game.inGameMusic = gameMusic;
        game.targetPanelView = Part<GameTargetPanelView>(game, "Target");
        game.targetPanelView.taskStateViewPrefab = Prefab<TaskStateView>("TaskState");
        game.targetPanelView.iconConfig = Asset<TaskIconsConfig>();
        game.ratingView = Rating(game);
        game.mainMenuViewController = main; game.levelResultViewController = result; game.levelDescriptionController = brief;
        game.quitController = quitGame; game.playOnController = playOn;

        result.scorePhotoPanel = Part<ScorePhotoPanelView>(result, "ScorePhotoPanel");
        result.ratingProgressView = Rating(result);
        result.mainMenuViewController = main;

        // Item always names its part ShopItem, so the shots screen ends up with two children of
        // that name.
        shots.shopItemController = Item(shots, "Shop/ShotsPack");
        shots.freeShotCtrl = Item(shots, "Shop/ShotsRewarded");
        shots.freeShotController = Part<FreeShotController>(shots, "FreeShot");

        // The shop's own wallet points back at the shop itself.
        shop.walletController = Wallet(shop);
        shop.shopItems = new List<ShopItem> { Resources.Load<ShopItem>("Shop/Wallet100"), Resources.Load<ShopItem>("Shop/WalletRewarded") };
        shop.shopItemControllerPrefab = Prefab<ShopItemController>("ShopItem");
        // The price view is parented under the prefab object, so it becomes part of the prefab
        // too.
        shop.shopItemControllerPrefab.priceView = Part<PriceView>(shop.shopItemControllerPrefab, "Price");
        shop.contentView = Go("Content", shop).transform;
        shop.loadingViewController = loading;

        settings.botomPanelController = Panel(settings, brief, rate, noAds);
        settings.gameVersion = Resources.Load<GameVersion>("GameVersion");

        playOn.shopItemController = Item(playOn, "Shop/PlayOn");
        consumable.shopItemController = Item(consumable, null);   // its item is set by ConsumableViewController.Init
        // as gives null for an item that is missing or not a ConsumableShopItem, and such nulls
        // stay in this list. The bonus configs below are filtered instead.
        consumable.shopItems = new[] { "Shop/Brush", "Shop/MegaLike" }.Select(p => Resources.Load<ShopItem>(p) as ConsumableShopItem).ToList();
        noAds.shopItemController = Item(noAds, "Shop/NoAds");
        noAds.loadingViewController = loading;
        // Configs that fail to load are dropped.
        bonus.ballTypeDescriptionConfigs = new[] { "Brush", "Gift", "Ice", "StepsTaps", "StepSeconds", "Europe", "MegaLike" }
            .Select(n => Resources.Load<BonusDescriptionConfig>("Bonuses/" + n)).Where(c => c != null).ToList();
        episodeAvailable.shopItemController = Item(episodeAvailable, "Shop/UnlockEpisode");

        // Effects runs before the fill pass, so the score label and its parts, made through Add,
        // get filled too.
        Effects();
        // Fill only supplies defaults for fields still null, so everything wired above is kept.
        // The objects Fill creates go through AddComponent, not Add, so they are not filled in
        // turn.
        foreach (var o in toFill.ToArray()) Fill(o);
        // as a row of a scroll view: on screen, its photo on the default sprite until the large one loads
        foreach (var row in new[] { list.listItemPrefab, timeList.listItemPrefab })
        {
            row.transform.position = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
            // defaultSprite and photoImage are only set by the fill pass just above, so this must
            // run after it.
            row.photoImage.sprite = row.defaultSprite;
        }
        // Objects made in a builder are woken only after it returns, and waking skips prefabs.
        // Marking them here therefore keeps these objects from ever getting Awake or OnEnable.
        foreach (var p in prefabs) Host.MarkPrefab(p);
    }

    // ---- parts ----

    static T Screen<T>(string name, bool dialog = false) where T : UIViewController
    {
        // Creates a root object named after the screen. Canvas and GraphicRaycaster are added
        // first, then the controller through Add so that Fill reaches its fields.
        var go = Go(name);
        go.AddComponent<Canvas>();
        go.AddComponent<GraphicRaycaster>();
        var s = Add<T>(go);
        s.navigationController = nav;
        // isDialog marks the overlay screens. Program closes such screens with Back when they
        // block its path.
        s.isDialog = dialog;
        s.audioSource = go.AddComponent<AudioSource>();
        return s;
    }

    static WalletController Wallet(Component screen)
    {
        var w = Part<WalletController>(screen, "Wallet");
        w.shopViewController = shop;
        return w;
    }

    static BottomPanelController Panel(Component screen, LevelDescriptionViewController brief, RateViewController rate, NoAdsViewController noAds)
    {
        var p = Part<BottomPanelController>(screen, "BottomPanel");
        p.levelDescriptionViewController = brief; p.rateViewController = rate; p.noAdsViewController = noAds;
        return p;
    }

    static RatingProgressView Rating(Component screen)
    {
        var r = Part<RatingProgressView>(screen, "Rating");
        // The view takes an array, hence the ToArray call on four blank sprites.
        r.ratingSprites = Sprites(4).ToArray();
        return r;
    }

    static ShopItemController Item(Component screen, string path)
    {
        var c = Part<ShopItemController>(screen, "ShopItem");
        // A null path leaves shopItem null, to be set later by the screen.
        c.shopItem = path == null ? null : Resources.Load<ShopItem>(path);
        // The price view sits under the controller as a child named Price.
        c.priceView = Part<PriceView>(c, "Price");
        c.shopViewController = shop;
        c.loadingViewController = loading;
        return c;
    }

    static Game GamePrefab()
    {
        // The root object GameField holds the Game component. Its input controller is on the same
        // object, and the cup is a child.
        var g = Prefab<Game>("GameField");
        g.inputController = Add<InputController>(g.gameObject);
        g.cupController = Part<CupController>(g, "Cup");
        g.cupController.spawnPoint = Vector3.zero;   // balls land at x in -2..2 around the origin and stay there
        g.scoreVoiceConfig = Asset<ScoreVoicesConfig>();
        g.levelCompletedEffect = Effect("LevelCompletedEffect");
        g.levelFailedEffect = Effect("LevelFailedEffect");
        g.megaPopularEffect = Effect("MegaPopularEffect");
        g.timeIsOverEffectPrefab = Effect("TimeIsOverEffect");
        g.timeTickEffectPrefab = Effect("TimeTickEffect");
        // Filled at once, so its prefabs list already exists for the loop below to add to.
        g.ballPrefabs = Asset<BallPrefabsConfig>();
        var sprites = Asset<GameSpritesConfig>();
        var replace = Effect("ReplaceEffect");
        // Creates one prefab per BallType value, each a root object named "Ball" plus the type
        // name.
        foreach (BallType t in Enum.GetValues(typeof(BallType)))
        {
            var name = "Ball" + t;
            // Brush, Gift, Ice, the two step types and Europe get their own subclasses. Every
            // other type, Default included, becomes a plain Ball.
            Ball b = t switch
            {
                BallType.Brush => Prefab<BallPainter>(name),
                BallType.Gift => Prefab<BallGift>(name),
                BallType.Ice => Prefab<BallSnow>(name),
                BallType.StepsTaps or BallType.StepSeconds => Prefab<BallSteps>(name),
                BallType.Europe => Prefab<BallEurope>(name),
                _ => Prefab<Ball>(name),
            };
            b.ballType = t;
            // Default balls score 10, and every other type scores 20.
            b.score = t == BallType.Default ? 10 : 20;
            // balls that paint or fire others give no combo reward through them, else every finish-bonus combo spawns a new bonus ball
            b.bonusForCombo = !(t == BallType.Brush || t == BallType.Rainbow || t == BallType.MegaLike || t == BallType.Europe);
            b.config = sprites;
            b.replaceEffect = replace;
            b.spriteRenderer = b.gameObject.AddComponent<SpriteRenderer>();
            // A collider of radius 0.5 gives each ball a one-unit circle for the 2D overlap
            // queries.
            b.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
            if (b is BallGift gift)
            {
                // Adds two state renderers as children, both hidden at the start.
                gift.destroyStates = new[] { Part<SpriteRenderer>(b, "State1"), Part<SpriteRenderer>(b, "State2") };
                foreach (var s in gift.destroyStates) s.enabled = false;
            }
            if (b is BallGift || b is BallSnow) b.ballColor = BallColor.NOColor;   // they ignore SetColor
            if (b is BallEurope europe)
            {
                europe.flagColors = Resources.Load<CountryFlagConfigs>("CountryFlagConfigs");
                europe.ballColor = BallColor.NOColor;
            }
            // Each type's entry pairs the type with its prefab in the config's list.
            g.ballPrefabs.prefabs.Add(new BallPrefabConfig { ballType = t, prefab = b });
        }
        return g;
    }

    // Effect prefabs that the scripts load by Resources path: one destroy effect (with a score label) under every type/colour path.
    static void Effects()
    {
        // A single effect object serves every ball type and colour. With n types and m colours it
        // is registered n × m times, each under a path such as "Effects/Default/Destroy/" plus the
        // colour name.
        var fx = Effect("DestroyEffect");
        var label = Part<ScoreCountLabel>(fx, "ScoreLabel");
        label.color = Color.white;
        label.centerHelper = Go("Center", label).transform;
        // Places four digit renderers under the centre helper at x 0, 0.5, 1 and 1.5, from left to
        // right as plus, hundred, dec and single.
        label.plus = Digit(label, "Plus", 0); label.hundred = Digit(label, "Hundred", 0.5f);
        label.dec = Digit(label, "Dec", 1); label.single = Digit(label, "Single", 1.5f);
        // Ten blank sprites, one for each index from 0 to 9.
        label.numbersSprites = Sprites(10).ToArray();
        foreach (BallType t in Enum.GetValues(typeof(BallType)))
            foreach (BallColor c in Enum.GetValues(typeof(BallColor)))
                Host.RegisterResource("Effects/" + t + "/Destroy/" + c, fx);
        Host.RegisterResource("Effects/Gift/ChangeState", Effect("GiftChangeStateEffect"));
    }

    static SpriteRenderer Digit(ScoreCountLabel label, string name, float x)
    {
        var r = Part<SpriteRenderer>(label.centerHelper, name);
        r.transform.localPosition = new Vector3(x, 0, 0);
        return r;
    }

    /// <summary>
    /// An effect prefab carries AutoDestroy, and the caller gets back its GameObject.
    /// </summary>
    static GameObject Effect(string name)
    {
        var e = Prefab<AutoDestroy>(name);
        return e.gameObject;
    }

    // Blank art under the Resources paths the scripts load: level photos, backgrounds, currency icons.
    static void RegisterArt()
    {
        // Registers one sprite per MoneyType name, stored under the name plus "Money_Icon".
        foreach (var m in Enum.GetNames(typeof(MoneyType))) Host.RegisterResource(m + "Money_Icon", Sprite(m + "Money_Icon"));
        Host.RegisterResource(LevelConfig.backgroundsDirectory + "Default", Sprite("Default"));
        var scenario = Resources.Load<GameScenarioConfig>("GameScenario");
        if (scenario == null) return;
        // Collects the levels of every episode plus the time episode's levels. Null levels are
        // skipped, and each remaining level gets three blank sprites under its small-image,
        // large-image and background paths.
        var levels = scenario.episodes.SelectMany(e => e.levels).Concat(scenario.timeEpisode.levels.Select(l => l.level));
        foreach (var l in levels.Where(l => l != null))
            foreach (var path in new[] { l.SmallImagePath, l.LargeImagePath, l.BackgroundPath })
                Host.RegisterResource(path, Sprite(path));
    }

    // ---- small helpers ----

    static GameObject Go(string name, Object parent = null)
    {
        var go = new GameObject(name);
        // The parent may be a GameObject or a Component. Any other kind of Object fails the cast.
        if (parent != null) go.transform.SetParent(parent is GameObject g ? g.transform : ((Component)parent).transform);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        // Every component made through Add, Part or Prefab is queued here for the fill pass.
        var c = go.AddComponent<T>();
        toFill.Add(c);
        return c;
    }

    static T Part<T>(Object parent, string name) where T : Component => Add<T>(Go(name, parent));

    static T Prefab<T>(string name) where T : Component
    {
        var go = Go(name);
        prefabs.Add(go);
        // For Transform, no component is added because the object already has one, and nothing is
        // queued for Fill.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : Add<T>(go);
    }

    static T Asset<T>() where T : ScriptableObject
    {
        // Unlike components, assets are filled at once.
        var a = ScriptableObject.CreateInstance<T>();
        Fill(a);
        return a;
    }

    static Sprite Sprite(string name) => new Sprite(name);

    /// <summary>
    /// The names run from Sprite0 to Sprite(n - 1), so n = 4 gives Sprite0 to Sprite3.
    /// </summary>
    static List<Sprite> Sprites(int n) => Enumerable.Range(0, n).Select(i => Sprite("Sprite" + i)).ToList();

    /// <summary>
    /// Maps field types to factories. Each factory makes a fresh child object holding one component
    /// of that type; a Button's child also gets an Image first.
    /// </summary>
    static readonly Dictionary<Type, Func<GameObject, Component>> leaves = new Dictionary<Type, Func<GameObject, Component>>
    {
        { typeof(Text), g => g.AddComponent<Text>() },
        { typeof(Image), g => g.AddComponent<Image>() },
        { typeof(Button), g => { g.AddComponent<Image>(); return g.AddComponent<Button>(); } },
        { typeof(Toggle), g => g.AddComponent<Toggle>() },
        { typeof(AudioSource), g => g.AddComponent<AudioSource>() },
        { typeof(Animator), g => g.AddComponent<Animator>() },
        { typeof(SpriteRenderer), g => g.AddComponent<SpriteRenderer>() },
        { typeof(LayoutElement), g => g.AddComponent<LayoutElement>() },
    };

    // Fills every still-null serialized leaf field (UI parts, child objects, blank sprites and clips, empty lists) as a prefab's inspector would.
    static void Fill(object o)
    {
        // Walks the object's runtime class and then each base class, stopping at the first class
        // from the engine's own assembly, so only the game's own fields are filled. Using
        // DeclaredOnly at each level also reaches private serialized fields of base classes.
        for (var t = o.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only public or [SerializeField] fields that are still null are touched.
                // Value-type fields are never null, so they are never filled.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(o) != null) continue;
                if (f.DeclaringType == typeof(UIViewController) && f.Name == "showAnimationCtrl") continue;   // no animator: ShowView enables the canvas
                var ft = f.FieldType;
                object v = null;
                // A GameObject field gets a child object named after the field.
                if (ft == typeof(GameObject)) v = Go(f.Name, (Component)o);
                else if (leaves.TryGetValue(ft, out var make)) v = make(Go(f.Name, (Component)o));
                else if (ft == typeof(Sprite)) v = Sprite(f.Name);
                else if (ft == typeof(AudioClip)) v = new AudioClip(f.Name);
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                // Fields of any other type, such as strings, other components or
                // ScriptableObjects, stay null.
                if (v != null) f.SetValue(o, v);
            }
    }
}
