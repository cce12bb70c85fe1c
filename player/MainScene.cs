/*
 * Builds the whole Main scene in code. Build creates the camera, an inactive Prefabs root for
 * templates, a GameManager object that carries the game's controllers, and a Canvas holding every
 * menu. It wires each controller's fields and each button's listeners as an inspector would. Data
 * assets are read from JSON files in a Data folder beside the program, while sprites and audio
 * clips are bare named objects. Panels are kept off screen in three ways that Program.Shown
 * honours: created inactive, given the x-zero hidden scale, or scaled to zero by Fading until an
 * In clip runs. Later sections reuse objects built earlier, such as the shared bar and star
 * sprites and the profile controller.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds what Unity's Main scene holds: the camera, the canvas with every menu, the scripts of
/// src/ joined as the inspector would join them, the prefabs and the data assets of src/Data.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Scale with x at zero: the object stays active, but Program.Shown skips it and all of its
    /// children, so a menu given this scale is off screen without being deactivated.
    /// </summary>
    static readonly Vector3 hidden = new Vector3(0, 1, 1);

    /// <summary>
    /// Creates a named object under parent, or at the scene root when parent is null. SetParent
    /// with false keeps the new object's local position, rotation and scale as they are instead of
    /// adjusting them to hold a world pose. Passing active false hides the object and its whole
    /// subtree from Program.Shown.
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Gives every component its own child object, so callers can address it by that child's name
    /// in a path, such as Canvas/ShowBrawler/Name.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Go(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Text defaults to empty, so most labels show nothing until a controller writes them; only a
    /// few, such as LOCKED and UPGRADE, carry fixed text from the start.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Listeners are added in the order given, and onClick runs them in that order, so the Settings
    /// Back button runs CloseSetting before mc.Back.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        Button button = Add<Button>(name, parent);
        foreach (UnityAction call in calls)
            button.onClick.AddListener(call);
        return button;
    }

    static Sprite Art(string name)
    {
        // Sprites identify art by name alone, and each call makes a distinct instance, so a
        // variable must be reused wherever one sprite has to be shared.
        return new Sprite { name = name };
    }

    static Sprite[] Arts(string name)
    {
        // Index 0 is the small sprite and index 1 the big one: Arts("Coins") gives CoinsSmall,
        // then CoinsBig.
        return new[] { Art(name + "Small"), Art(name + "Big") };
    }

    static T Asset<T>(string file) where T : ScriptableObject, new()
    {
        // Reads Data/file.json under the program's base directory and overwrites the new
        // instance's serialized fields from it; a missing file throws from File.ReadAllText.
        T asset = ScriptableObject.CreateInstance<T>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file + ".json")), asset);
        // The name is set after the JSON is applied, so it always ends up as the file name, for
        // example Brawler0.
        asset.name = file;
        return asset;
    }

    static T[] Assets<T>(string file, int count) where T : ScriptableObject, new()
    {
        // File numbers start at zero: Assets<Brawler>("Brawler", 24) reads Brawler0 through
        // Brawler23 in that order, so each array index matches its file number.
        return Enumerable.Range(0, count).Select(i => Asset<T>(file + i)).ToArray();
    }

    /// <summary>
    /// A panel hidden at scale 0 whose "In" clip shows it and whose "Out" clip hides it.
    /// </summary>
    static Animator Fading(GameObject panel)
    {
        Animator animator = panel.AddComponent<Animator>();
        animator.clips["In"] = a => a.transform.localScale = Vector3.one;
        animator.clips["Out"] = a => a.transform.localScale = new Vector3();
        // Scale is zeroed after the clips are set, so the panel begins off screen; Out returns it
        // to this same zero scale.
        panel.transform.localScale = new Vector3();
        return animator;
    }

    static PanelController FadingPanel(string name, Transform parent, GameManager GM)
    {
        // Unlike a bare Fading panel, this one also carries a PanelController bound to GM. The
        // object stays active, so only its scale keeps it hidden.
        GameObject panel = Go(name, parent);
        Fading(panel);
        PanelController controller = panel.AddComponent<PanelController>();
        controller.GM = GM;
        return controller;
    }

    /// <summary>
    /// A drop as the summary and the clicker spawn it: at scale 0 until its "Drop" clip plays.
    /// </summary>
    static GameObject DropPrefab(string name, Transform prefabs, bool button)
    {
        GameObject drop = Go(name, prefabs);
        Animator animator = drop.AddComponent<Animator>();
        // Drop and Skip share one action, so skipping leaves the drop at full scale exactly as
        // playing Drop does.
        animator.clips["Drop"] = animator.clips["Skip"] = a => a.transform.localScale = Vector3.one;
        DropElement element = drop.AddComponent<DropElement>();
        element.SpriteBrawler = Add<Image>("Icon", drop.transform);
        element.Count = Label("Count", drop.transform);
        // Only the clicker's drops pass button true. The summary's items get no Button, so
        // Program's click command cannot reach them.
        if (button)
            drop.AddComponent<Button>();
        return drop;
    }

    static GameObject Prize(string name, Transform prefabs)
    {
        GameObject prize = Go(name, prefabs);
        ((RectTransform)prize.transform).sizeDelta = new Vector2(100, 100);
        // The collider is sized to the same 100 by 100 as the rect.
        prize.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        RoulleteElement element = prize.AddComponent<RoulleteElement>();
        element.icon = Add<Image>("Icon", prize.transform);
        element.txt = Label("Count", prize.transform);
        return prize;
    }

    /// <summary>
    /// A reward screen of VisualDrop: hidden until its step, with the Next and Skip buttons.
    /// </summary>
    static Animator RewardPanel(string name, VisualDrop visualDrop)
    {
        // Created inactive under VisualDrop, so the screen is absent from the Shown list until it
        // is activated. Its Next and Skip buttons call straight into VisualDrop, whichever screen
        // they sit on.
        GameObject panel = Go(name, visualDrop.transform, false);
        Btn("Next", panel.transform, visualDrop.Next);
        Btn("Skip", panel.transform, visualDrop.Skip);
        // The Animator is returned rather than the object, so callers reach the panel through its
        // gameObject.
        return panel.AddComponent<Animator>();
    }

    public static void Build()
    {
        // With a null parent, the camera becomes a root object outside the Canvas.
        Camera camera = Add<Camera>("Main Camera", null);
        camera.transform.position = new Vector3(0, 0, -10);
        // Templates hang under an inactive root, so Program.Shown never lists them or their
        // children, whatever their own state.
        Transform prefabs = Go("Prefabs", null, false).transform;

        // GameManager is a root object holding no visible components; it gathers the controllers
        // that every menu reaches through GM.
        GameObject manager = new GameObject("GameManager");
        GameManager GM = manager.AddComponent<GameManager>();
        // The brawlers are loaded first because the loop below needs each BrawlerName from the
        // JSON to name its art.
        GM.iBrawler = Assets<Brawler>("Brawler", 24);
        foreach (Brawler brawler in GM.iBrawler)
            brawler.Portrait = brawler.BrawlerSprite = brawler.Model = Art(brawler.BrawlerName);
        GM.iBox = Assets<Box>("Box", 4);
        GM.iGame = Assets<MiniGame>("MiniGame", 2);
        // The sound source sits on the manager object, and the three clips are built from a name
        // alone.
        GM.sfxSource = manager.AddComponent<AudioSource>();
        GM.menuClick = new AudioClip { name = "menuClick" };
        GM.goBack = new AudioClip { name = "goBack" };
        GM.dismiss = new AudioClip { name = "dismiss" };
        // There are four profile icons, and the Icons menu below makes one button per entry, so
        // this array's length sets how many icon buttons exist.
        GM.profileIcons = new[] { Art("Icon0"), Art("Icon1"), Art("Icon2"), Art("Icon3") };
        GM.Lock = new Color(1, 0.3f, 0.3f);
        GM.Unlock = new Color(1, 1, 1);
        // mc and GM reference each other, GM.mainController pointing to the MainController and
        // mc.GM back to GM; the same two-way link is set for GetDrop and ADSController.
        MainController mc = GM.mainController = manager.AddComponent<MainController>();
        mc.GM = GM;
        GetDrop getDrop = GM.getDrop = manager.AddComponent<GetDrop>();
        getDrop.GM = GM;
        // Twenty-five entries falling by one: index 0 holds 30, index 1 holds 29, and index 24
        // holds 6.
        getDrop.chanceNewBrawler = Enumerable.Range(0, 25).Select(n => 30 - n).ToArray();
        getDrop.chanceStarPower = 10;
        // Six weights that add up to 100 (30+30+20+10+6+4).
        getDrop.chanceRarity = new float[] { 30, 30, 20, 10, 6, 4 };
        ADSController ads = GM.ads = manager.AddComponent<ADSController>();
        ads.GM = GM;

        // Every menu below is a child of the Canvas, so a menu's path starts with Canvas/, as in
        // Canvas/Shop/Back.
        Transform canvas = Go("Canvas", null).transform;
        GeneratorBgElements bg = GM.bgController = Add<GeneratorBgElements>("Background", canvas);
        // The background controller draws on its own object: genPanel is that object and bgImg is
        // its Image.
        bg.genPanel = bg.gameObject;
        bg.bgImg = bg.gameObject.AddComponent<Image>();
        // The two spawn points are set by world position, symmetric about x 0 at -150 and 150,
        // both at y -1000.
        bg.pos1 = Go("Spawn1", canvas).transform;
        bg.pos1.position = new Vector3(-150, -1000, 0);
        bg.pos2 = Go("Spawn2", canvas).transform;
        bg.pos2.position = new Vector3(150, -1000, 0);
        // Each theme below has a background sprite and colour plus an element sprite and colour,
        // the element colour a little lighter in each pair: default, shop, box, coins, tickets and
        // gems.
        bg.bgDefault = Art("bgDefault");
        bg.bgDefaultColor = new Color(0.2f, 0.5f, 1);
        bg.elDefault = Art("elDefault");
        bg.elDefaultColor = new Color(0.3f, 0.6f, 1);
        bg.bgShop = Art("bgShop");
        bg.bgShopColor = new Color(0.1f, 0.7f, 0.4f);
        bg.elShop = Art("elShop");
        bg.elShopColor = new Color(0.2f, 0.8f, 0.5f);
        bg.bgBox = Art("bgBox");
        bg.bgBoxColor = new Color(0.4f, 0.2f, 0.7f);
        bg.elBox = Art("elBox");
        bg.elBoxColor = new Color(0.5f, 0.3f, 0.8f);
        bg.bgCoins = Art("bgCoins");
        bg.bgCoinsColor = new Color(1, 0.7f, 0.1f);
        bg.elCoins = Art("elCoins");
        bg.elCoinsColor = new Color(1, 0.8f, 0.2f);
        bg.bgTickets = Art("bgTickets");
        bg.bgTicketsColor = new Color(0.9f, 0.3f, 0.6f);
        bg.elTickets = Art("elTickets");
        bg.elTicketsColor = new Color(1, 0.4f, 0.7f);
        bg.bgGems = Art("bgGems");
        bg.bgGemsColor = new Color(0.3f, 0.9f, 0.3f);
        bg.elGems = Art("elGems");
        bg.elGemsColor = new Color(0.4f, 1, 0.4f);
        // The strip template lives under Prefabs. It gets ten Image children, Element0 to
        // Element9, stored in elImage slots 0 to 9, and bg.prefab points at its object.
        BgElement strip = Add<BgElement>("Strip", prefabs);
        strip.speed = 120;
        for (int i = 0; i < 10; i++)
            strip.elImage[i] = Add<Image>("Element" + i, strip.transform);
        bg.prefab = strip.gameObject;

        // The top bar is both mc.infoMenu and the parent of the three currency labels that GM
        // writes to.
        GameObject info = mc.infoMenu = Go("TopBar", canvas);
        GM.CoinTxt = Label("Coins", info.transform);
        GM.GemTxt = Label("Gems", info.transform);
        GM.TicketTxt = Label("Tickets", info.transform);

        // Brawlers: the roster tiles and the brawler panel they open.
        Transform brawlers = mc.BrawlersMenu = Go("Brawlers", canvas).transform;
        // Given the hidden scale rather than made inactive, so the roster stays active but off
        // screen.
        brawlers.localScale = hidden;
        Btn("Back", brawlers, mc.Back);
        // ShowBrawler is a sibling of Brawlers under the Canvas, not a child, so hiding the roster
        // does not hide this panel.
        Transform sbPanel = mc.ShowBrawler = Go("ShowBrawler", canvas).transform;
        sbPanel.localScale = hidden;
        ShowBrawler sb = GM.showBrawler = sbPanel.gameObject.AddComponent<ShowBrawler>();
        sb.GM = GM;
        sb.myAnimator = sbPanel.gameObject.AddComponent<Animator>();
        Btn("Back", sbPanel, mc.Back);
        sb.rarityTxt = Label("Rarity", sbPanel);
        // The rarity Image sits on the same object as the rarity Text, so both are at the path
        // ShowBrawler/Rarity.
        sb.ratiryPanel = sb.rarityTxt.gameObject.AddComponent<Image>();
        sb.Name = Label("Name", sbPanel);
        sb.Model = Add<Image>("Model", sbPanel);
        sb.powerTxt = Label("Power", sbPanel);
        sb.Health = Label("Health", sbPanel);
        sb.Attack = Label("Attack", sbPanel);
        sb.Super = Label("Super", sbPanel);
        sb.progress = Add<Slider>("Progress", sbPanel);
        // The slider's object also carries the bar's Animator and Image. uAvailable and sDefault
        // are the two bar sprites, shared with every roster tile and with the points reward
        // screen.
        sb.sliderAnim = sb.progress.gameObject.AddComponent<Animator>();
        sb.sliderImg = sb.progress.gameObject.AddComponent<Image>();
        sb.progressText = Label("Text", sb.progress.transform);
        Sprite barAvailable = Art("BarAvailable"), barDefault = Art("Bar");
        sb.uAvailable = barAvailable;
        sb.sDefault = barDefault;
        // The upgrade button is created before bttnImg and its labels because they hang on its
        // object and transform; the clip actions below also capture it.
        Button upgrade = Btn("Upgrade", sbPanel, sb.Upgrade);
        sb.bttnImg = upgrade.gameObject.AddComponent<Image>();
        sb.upgAvailable = Art("UpgradeAvailable");
        sb.upgLocked = Art("UpgradeLocked");
        sb.upgToLvl = Label("To", upgrade.transform);
        sb.priceUpg = Label("Price", upgrade.transform);
        // From power 9 on, and for a locked brawler, the panel's clips take the upgrade button away.
        foreach (string trigger in new[] { "Not", "Unlocked", "Unlock" })
            sb.myAnimator.clips[trigger] = a => upgrade.gameObject.SetActive(false);
        foreach (string trigger in new[] { "Locked", "Upgrade" })
            sb.myAnimator.clips[trigger] = a => upgrade.gameObject.SetActive(true);
        sb.StarText = Label("StarPower", sbPanel);
        // The description is a child of the StarPower label, so its path is
        // ShowBrawler/StarPower/Description.
        sb.StarDescription = Label("Description", sb.StarText.transform);
        sb.starPowerImg = sb.StarText.gameObject.AddComponent<Image>();
        // Declared once so that the panel and every tile hold the same two sprite instances.
        Sprite starAvailable = Art("StarAvailable"), starLocked = Art("StarLocked");
        sb.starUnlocked = starAvailable;
        sb.starLocked = starLocked;
        foreach (Brawler brawler in GM.iBrawler)
        {
            // One tile per brawler in asset order, each a button named after its BrawlerName under
            // Brawlers; two brawlers with the same name would make clicking by that name
            // ambiguous.
            Button button = Btn(brawler.BrawlerName, brawlers);
            BrawlerController tile = button.gameObject.AddComponent<BrawlerController>();
            // Show is added only once the tile exists and before mc.Open(7), so a click runs
            // tile.Show first and mc.Open(7) second.
            button.onClick.AddListener(tile.Show);
            button.onClick.AddListener(() => mc.Open(7));
            tile.GM = GM;
            tile.info = brawler;
            tile.sb = sb;
            tile.portrait = button.gameObject.AddComponent<Image>();
            tile.lockColor = new Color(0.3f, 0.3f, 0.3f);
            tile.unlockColor = new Color(1, 1, 1);
            // The lock panel is the LOCKED label's own object.
            tile.lockPanel = Label("Locked", button.transform, "LOCKED").gameObject;
            tile.progressPanel = Go("Progress", button.transform);
            tile.progress = tile.progressPanel.AddComponent<Slider>();
            tile.sliderImg = tile.progressPanel.AddComponent<Image>();
            tile.sliderAnim = tile.progressPanel.AddComponent<Animator>();
            tile.progressText = Label("Text", tile.progressPanel.transform);
            tile.uAvailable = barAvailable;
            tile.sDefault = barDefault;
            tile.powerPanel = Go("Power", button.transform);
            tile.powerLevel = Label("Level", tile.powerPanel.transform);
            tile.upgradeAnim = tile.powerPanel.AddComponent<Animator>();
            tile.starPanel = Go("StarPower", button.transform);
            tile.starPowerImg = tile.starPanel.AddComponent<Image>();
            tile.starAvailable = starAvailable;
            tile.starLocked = starLocked;
            tile.starImg = Add<Image>("Star", tile.starPanel.transform);
            tile.effect = Add<Image>("Effect", tile.starPanel.transform);
            // The locked colours are the same grey as lockColor and the unlocked ones a gold; the
            // chained assignment copies the Color value into both fields.
            tile.effectLocked = tile.starImgLocked = new Color(0.3f, 0.3f, 0.3f);
            tile.effectUnlocked = tile.starImgUnlocked = new Color(1, 0.9f, 0.2f);
        }

        // Shop: resource packs with their confirm panel, bonuses and the two ad rewards.
        GameObject shop = mc.ShopMenu = Go("Shop", canvas, false);
        // The shop was created inactive, unlike the roster and achievements, so it is kept off
        // screen by activeSelf rather than by scale.
        Btn("Back", shop.transform, mc.Back);
        GameObject confirmPanel = Go("Confirm", shop.transform);
        ConfirmPurchase confirm = confirmPanel.AddComponent<ConfirmPurchase>();
        confirm.GM = GM;
        // Fading zeroes the confirm panel's scale, so it stays hidden inside the shop until its In
        // clip runs.
        confirm.myAnimator = Fading(confirmPanel);
        confirm.iconPack = Add<Image>("Icon", confirmPanel.transform);
        confirm.countPack = Label("Count", confirmPanel.transform);
        // The count icon shares the Count label's object, and the price icon shares the Price
        // label's object.
        confirm.iconCountPack = confirm.countPack.gameObject.AddComponent<Image>();
        confirm.price = Label("Price", confirmPanel.transform);
        confirm.spritePrice = confirm.price.gameObject.AddComponent<Image>();
        Btn("Confirm", confirmPanel.transform, confirm.Confirm);
        Btn("Exit", confirmPanel.transform, confirm.Exit);
        // Three packs, Pack0 to Pack2. Each button is named from the pack's item field plus Pack,
        // and all of them share the single confirm panel.
        foreach (ResourcePack pack in Assets<ResourcePack>("Pack", 3))
        {
            Button button = Btn(pack.item + "Pack", shop.transform);
            ResourcePackController controller = button.gameObject.AddComponent<ResourcePackController>();
            // Every pack button is wired to BuyGemsPack; the packs are told apart only through
            // iPack.
            button.onClick.AddListener(controller.BuyGemsPack);
            controller.iPack = pack;
            controller.confirmPur = confirm;
            controller.spritePack = button.gameObject.AddComponent<Image>();
            controller.countPack = Label("Count", button.transform);
            controller.pricePack = Label("Price", button.transform);
            controller.spritePrice = controller.pricePack.gameObject.AddComponent<Image>();
        }
        // Coin, then Gem: one array shared by both bonus rows as moneySprite.
        Sprite[] money = { Art("Coin"), Art("Gem") };
        foreach (Bonus bonus in Assets<Bonus>("Bonus", 2))
        {
            // Rows are named from each bonus's id field, so two bonuses with the same id would
            // produce two rows with the same path.
            GameObject row = Go("Bonus" + bonus.id, shop.transform);
            BonusController controller = row.AddComponent<BonusController>();
            controller.GM = GM;
            controller.iBonus = bonus;
            controller.spriteIcon = row.AddComponent<Image>();
            controller.nameBonus = Label("Name", row.transform);
            controller.countMoney = Label("Count", row.transform);
            controller.spriteMoney = controller.countMoney.gameObject.AddComponent<Image>();
            controller.moneySprite = money;
            Button claim = Btn("Claim", row.transform, controller.Open);
            // A claimed bonus has no claim button left.
            controller.myAnimator = row.AddComponent<Animator>();
            controller.myAnimator.clips["Done"] = controller.myAnimator.clips["Complete"] = a => claim.gameObject.SetActive(false);
        }
        // The ad buttons' Reward labels carry fixed text, 400 and 50, set here rather than read
        // from ADSController.
        Label("Reward", Btn("AdCoins", shop.transform, ads.GetCoins).transform, "400");
        Label("Reward", Btn("AdGems", shop.transform, ads.GetGems).transform, "50");

        // Settings: a panel that fades in and out over the menu, active from the start.
        PanelController settingsPanel = FadingPanel("Settings", canvas, GM);
        // SettingController shares the PanelController's object, and that object is
        // mc.SettingMenu.
        SettingController settings = settingsPanel.gameObject.AddComponent<SettingController>();
        mc.SettingMenu = settings.gameObject;
        settings.GM = GM;
        settings.mixer = new AudioMixer("soundMusic", "soundSFx");
        settings.spriteOn = Art("On");
        settings.spriteOff = Art("Off");
        Button music = Btn("Music", settings.transform, settings.ChangeMusic);
        settings.buttonMusic = music.gameObject.AddComponent<Image>();
        settings.textMusic = Label("Label", music.transform);
        Button sfx = Btn("SFX", settings.transform, settings.ChangeSFx);
        settings.buttonSFx = sfx.gameObject.AddComponent<Image>();
        settings.textSFx = Label("Label", sfx.transform);
        Btn("DeleteAll", settings.transform, settings.DeleteAll);
        // The link button passes a fixed address to settings.OpenURL.
        Btn("Link", settings.transform, () => settings.OpenURL("https://example.com/community"));
        // The main menu's Settings button pairs the other way round, opening menu 3 before calling
        // OpenSetting.
        Btn("Back", settings.transform, settings.CloseSetting, mc.Back);

        // Profile, its icons and the first-run name panel.
        ProfileChange profile = canvas.gameObject.AddComponent<ProfileChange>();
        profile.GM = GM;
        GameObject profileMenu = mc.ProfileMenu = Go("Profile", canvas, false);
        Btn("Back", profileMenu.transform, mc.Back);
        Btn("Icons", profileMenu.transform, () => mc.Open(5));
        // The name input here and the first-run input below are both InputFields, which the type
        // command reaches as NameInput and FirstName.
        profile.inputName = Add<InputField>("NameInput", profileMenu.transform);
        Btn("Apply", profileMenu.transform, profile.ApplyName);
        Transform stats = Go("Stats", profileMenu.transform).transform;
        profile.AllBox = Label("AllBox", stats);
        profile.Box = Label("Box", stats);
        profile.BigBox = Label("BigBox", stats);
        profile.MegaBox = Label("MegaBox", stats);
        profile.CollectGems = Label("CollectGems", stats);
        profile.CollectCoins = Label("CollectCoins", stats);
        GameObject icons = mc.IconsMenu = Go("Icons", canvas, false);
        Btn("Back", icons.transform, mc.Back);
        // One button per profile icon, Icon0 to Icon3 for four icons.
        for (int i = 0; i < GM.profileIcons.Length; i++)
        {
            // A fresh copy on each pass, because the lambda would otherwise capture the shared
            // loop variable, and every button would call SetIcon with the value i holds after the
            // loop, which is 4.
            int id = i;
            Btn("Icon" + i, icons.transform, () => profile.SetIcon(id));
        }
        // The first-run panel is active, but Fading starts it at zero scale.
        GameObject namePanel = Go("NamePanel", canvas);
        profile.PanelAnimator = Fading(namePanel);
        profile.firstInput = Add<InputField>("FirstName", namePanel.transform);
        Btn("Enter", namePanel.transform, profile.Enter);

        // Achievements: a card per asset, and the badge on the main menu's button.
        Transform achievements = mc.achive = Go("Achievements", canvas).transform;
        // Given the hidden scale, like the roster, so the achievements stay active but off screen.
        achievements.localScale = hidden;
        Btn("Back", achievements, mc.Back);
        // AchievementManager goes on the GameManager object; its badge is built later in the main
        // menu section.
        AchievementManager am = GM.achievementManager = manager.AddComponent<AchievementManager>();
        am.GM = GM;
        Sprite cardAvailable = Art("CardAvailable"), cardDefault = Art("Card");
        // Fourteen cards, each named after its asset, whose name Asset set to the file name, so
        // Achievement0 to Achievement13.
        foreach (Achievement achievement in Assets<Achievement>("Achievement", 14))
        {
            GameObject card = Go(achievement.name, achievements);
            card.AddComponent<Animator>();
            AchievementController controller = card.AddComponent<AchievementController>();
            controller.GM = GM;
            controller.achiveSO = achievement;
            controller.panelImg = card.AddComponent<Image>();
            controller.availableSprite = cardAvailable;
            controller.defaultSprite = cardDefault;
            controller.iconAchive = Add<Image>("Icon", card.transform);
            controller.achiveName = Label("Name", card.transform);
            controller.progressGM = Go("Progress", card.transform);
            controller.progress = controller.progressGM.AddComponent<Slider>();
            controller.progressText = Label("Text", controller.progressGM.transform);
            // bttnGM is the Claim button's object, and that button calls GetReward.
            controller.bttnGM = Btn("Claim", card.transform, controller.GetReward).gameObject;
            controller.gemsObject = Go("Gems", card.transform);
            controller.gemsText = Label("Count", controller.gemsObject.transform);
            controller.coinsObject = Go("Coins", card.transform);
            controller.coinsText = Label("Count", controller.coinsObject.transform);
            // Three inactive tier objects, Tier0 to Tier2; points holds their Animators at the
            // same indices as pointsGM.
            controller.pointsGM = Enumerable.Range(0, 3).Select(i => Go("Tier" + i, card.transform, false)).ToArray();
            controller.points = controller.pointsGM.Select(tier => tier.AddComponent<Animator>()).ToArray();
        }

        // Mini-games: the menu of games, the info panel, the clicker and the roulette.
        Transform miniGames = mc.MiniGames = Go("MiniGames", canvas).transform;
        // Given the hidden scale, like the roster, so the games menu stays active but off screen.
        miniGames.localScale = hidden;
        Btn("Back", miniGames, mc.Back);
        // The info panel is a child of the Canvas, not of MiniGames, and starts at zero scale; its
        // Close button calls FadeOut on the panel's own PanelController.
        PanelController gameInfo = FadingPanel("GameInfo", canvas, GM);
        Btn("Close", gameInfo.transform, gameInfo.FadeOut);

        GameClicker clicker = Add<GameClicker>("Clicker", canvas);
        clicker.GM = GM;
        // The playfield starts inactive under an active Clicker object, so nothing of the game is
        // listed until Game is activated.
        clicker.game = Go("Game", clicker.transform, false);
        clicker.Parent = Go("Field", clicker.game.transform);
        ((RectTransform)clicker.Parent.transform).sizeDelta = new Vector2(600, 1000);
        clicker.Timer = Add<Slider>("Timer", clicker.game.transform);
        // Screen prints the timer as value/15.
        clicker.Timer.maxValue = 15;
        clicker.TimerTxt = Label("Time", clicker.Timer.transform);
        clicker.TotalPts = Label("Points", clicker.game.transform);
        clicker.TotalCoins = Label("Coins", clicker.game.transform);
        clicker.TotalGems = Label("Gems", clicker.game.transform);
        // The end panel hangs under the clicker object, not under Game, so deactivating Game
        // leaves it unaffected; it starts at zero scale.
        clicker.endPanel = FadingPanel("End", clicker.transform, GM);
        clicker.CollectPts = Label("Points", clicker.endPanel.transform);
        clicker.CollectCoins = Label("Coins", clicker.endPanel.transform);
        clicker.CollectGems = Label("Gems", clicker.endPanel.transform);
        Btn("Close", clicker.endPanel.transform, clicker.CloseGame);
        clicker.prefabPts = DropPrefab("PointsDrop", prefabs, true);
        clicker.prefabCoints = DropPrefab("CoinsDrop", prefabs, true);
        clicker.prefabGems = DropPrefab("GemsDrop", prefabs, true);

        Roullete roulette = Add<Roullete>("Roulette", canvas);
        roulette.GM = GM;
        // Same structure as the clicker: the Game child starts inactive.
        roulette.RoulleteGame = Go("Game", roulette.transform, false);
        roulette.Roull = Go("Strip", roulette.RoulleteGame.transform);
        roulette.Roull.AddComponent<HorizontalLayoutGroup>();
        // The strip's ScrollScript points back to the roulette through roll.
        roulette.Roull.AddComponent<ScrollScript>().roll = roulette;
        // The strip starts at x 200 and travels 112 to 150 units: the marker stands under the
        // fourth or fifth prize when it stops.
        roulette.strip = Go("Marker", roulette.RoulleteGame.transform).transform;
        roulette.strip.position = new Vector3(470, -100, 0);
        // Five prize templates under Prefabs, each a 100 by 100 rect with a collider, an icon and
        // a count label.
        roulette.prefabCoins = Prize("CoinsPrize", prefabs);
        roulette.prefabGems = Prize("GemsPrize", prefabs);
        roulette.prefabPts = Prize("PointsPrize", prefabs);
        roulette.prefabBrawler = Prize("BrawlerPrize", prefabs);
        roulette.prefabStarPower = Prize("StarPowerPrize", prefabs);

        // The main menu, with the mini-game selector on it.
        Transform main = mc.MainMenu = Go("Main", canvas).transform;
        Button profileButton = Btn("Profile", main, () => mc.Open(4));
        // Index 0 of each array is on the profile menu and index 1 on the main menu's Profile
        // button; the arrays can be filled only here, once both exist.
        profile.DefaultName = new[] { Label("Name", profileMenu.transform), Label("Name", profileButton.transform) };
        profile.DefaultIcon = new[] { Add<Image>("Icon", profileMenu.transform), profileButton.gameObject.AddComponent<Image>() };
        // GM writes the brawler count into the Brawlers button's Count label.
        GM.BrawlerCountTxt = Label("Count", Btn("Brawlers", main, () => mc.Open(1)).transform);
        Btn("Shop", main, () => mc.Open(2));
        Btn("Settings", main, () => mc.Open(3), settings.OpenSetting);
        Button achievementsButton = Btn("Achievements", main, () => mc.Open(6));
        am.notifyGM = Go("Badge", achievementsButton.transform);
        am.countAchive = Label("Count", am.notifyGM.transform);
        // Names for the boxes by index. The loop runs over GM.iBox, so iBox must hold at most four
        // entries, or boxNames[i] throws.
        string[] boxNames = { "Box", "BigBox", "MegaBox", "AdBox" };
        for (int i = 0; i < GM.iBox.Length; i++)
        {
            Button button = Btn(boxNames[i], main);
            BoxController box = button.gameObject.AddComponent<BoxController>();
            // As with the tiles, Open is added once the BoxController exists.
            button.onClick.AddListener(box.Open);
            box.GM = GM;
            box.iBox = GM.iBox[i];
            box.icon = button.gameObject.AddComponent<Image>();
            box.description = Label("Price", button.transform);
        }
        // MiniGamesController lives on the main menu object and reaches both games through the
        // fields set below.
        MiniGamesController mg = main.gameObject.AddComponent<MiniGamesController>();
        mg.GM = GM;
        mg.gameClicker = clicker;
        mg.gameRoullete = roulette;
        Button gameButton = Btn("Game", main, () => mc.Open(8));
        mg.buttonAnimator = gameButton.gameObject.AddComponent<Animator>();
        mg.gameIcon = gameButton.gameObject.AddComponent<Image>();
        mg.gameName = Label("Name", gameButton.transform);
        mg.gameCategory = Label("Category", gameButton.transform);
        Btn("Info", main, mg.InfoForSelectGame);
        Btn("Minus", main, mg.MinusTickets);
        Btn("Plus", main, mg.PlusTickets);
        Button play = Btn("Play", main, mg.Play);
        mg.ticketTxt = Label("Tickets", play.transform);
        mg.rewardTxt = Label("Reward", play.transform);
        // The info panel built earlier becomes iPanel, and its Image and labels are added here.
        mg.iPanel = gameInfo;
        mg.iIcon = gameInfo.gameObject.AddComponent<Image>();
        mg.iName = Label("Name", gameInfo.transform);
        mg.iText = Label("Text", gameInfo.transform);
        // One button per mini-game under MiniGames, Game0 and Game1 for two games; id is copied on
        // each pass for the same reason as in the icon loop.
        for (int i = 0; i < GM.iGame.Length; i++)
        {
            int id = i;
            Button button = Btn("Game" + i, miniGames, () => mg.SelectGame(id));
            MgButton mgButton = button.gameObject.AddComponent<MgButton>();
            mgButton.iGame = GM.iGame[i];
            mgButton.panel = button.gameObject.AddComponent<Image>();
            mgButton.gameIcon = Add<Image>("Icon", button.transform);
            mgButton.gamePortait = Add<Image>("Portrait", button.transform);
            mgButton.gameName = Label("Name", button.transform);
            mgButton.gameCategory = Label("Category", button.transform);
            // Each game button has its own Info child, so the name Info alone can match more than
            // one shown button; a path such as Game0/Info picks one.
            Btn("Info", button.transform, () => mg.InfoMG(id));
        }

        // The reward screens that VisualDrop steps through, and the drop summary.
        VisualDrop vd = GM.visualDrop = Add<VisualDrop>("Rewards", canvas);
        vd.GM = GM;
        vd.BoxAnimator = RewardPanel("Box", vd);
        // Each reward screen follows one pattern: RewardPanel gives the Animator, its object
        // becomes the panel field, and the screen's labels and images are added to that object.
        vd.boxPanel = vd.BoxAnimator.gameObject;
        vd.boxImg = vd.boxPanel.AddComponent<Image>();
        vd.coinsAnimator = RewardPanel("Coins", vd);
        vd.coinsPanel = vd.coinsAnimator.gameObject;
        vd.coins = Label("Count", vd.coinsPanel.transform);
        vd.coinsImg = vd.coinsPanel.AddComponent<Image>();
        vd.coinsSprite = Arts("Coins");
        vd.gemsAnimator = RewardPanel("Gems", vd);
        vd.gemsPanel = vd.gemsAnimator.gameObject;
        vd.gems = Label("Count", vd.gemsPanel.transform);
        vd.gemsImg = vd.gemsPanel.AddComponent<Image>();
        vd.gemsSprite = Arts("Gems");
        vd.ticketsAnimator = RewardPanel("Tickets", vd);
        vd.ticketsPanel = vd.ticketsAnimator.gameObject;
        vd.tickets = Label("Count", vd.ticketsPanel.transform);
        vd.ticketsImg = vd.ticketsPanel.AddComponent<Image>();
        vd.ticketsSprite = Arts("Tickets");
        // The points screen's Animator goes to PointsController rather than to a VisualDrop field.
        Animator pointsAnimator = RewardPanel("Points", vd);
        vd.poinsPanel = pointsAnimator.gameObject;
        PointsController points = vd.ptsController = vd.poinsPanel.AddComponent<PointsController>();
        points.myAnimator = pointsAnimator;
        points.seeProgress = true;
        points.count = Label("Count", vd.poinsPanel.transform);
        points.description = Label("Name", vd.poinsPanel.transform);
        points.portait = vd.poinsPanel.AddComponent<Image>();
        points.progress = Add<Slider>("Progress", vd.poinsPanel.transform);
        points.sliderImg = points.progress.gameObject.AddComponent<Image>();
        points.progressText = Label("Text", points.progress.transform);
        points.uAvailable = barAvailable;
        points.sDefault = barDefault;
        // PointsController holds the UPGRADE label's object as upgrade.
        points.upgrade = Label("Upgrade", vd.poinsPanel.transform, "UPGRADE").gameObject;
        points.effect = Go("Effect", vd.poinsPanel.transform).transform;
        vd.brawlerAnimator = RewardPanel("Brawler", vd);
        vd.brawlerPanel = vd.brawlerAnimator.gameObject;
        // Half-transparent white.
        vd.effectColor = new Color(1, 1, 1, 0.5f);
        vd.bgImage = vd.brawlerPanel.AddComponent<Image>();
        vd.effectBrawler = Go("Effect", vd.brawlerPanel.transform).transform;
        vd.bgEffectImage = vd.effectBrawler.gameObject.AddComponent<Image>();
        vd.brawlerSprite = Add<Image>("Model", vd.brawlerPanel.transform);
        vd.brawlerName = Label("Name", vd.brawlerPanel.transform);
        vd.rarity = Label("Rarity", vd.brawlerPanel.transform);
        vd.brawlerDescription = Label("Description", vd.brawlerPanel.transform);
        vd.spAnimator = RewardPanel("StarPower", vd);
        vd.spPanel = vd.spAnimator.gameObject;
        vd.spBrawlerName = Label("Brawler", vd.spPanel.transform);
        vd.spName = Label("Name", vd.spPanel.transform);
        vd.spBrawlerSprite = vd.spPanel.AddComponent<Image>();
        vd.spDescription = Label("Description", vd.spPanel.transform);
        vd.effectStarPower = Go("Effect", vd.spPanel.transform).transform;
        // The count panel is a plain inactive child, not a reward screen, so it has no Next or
        // Skip buttons.
        vd.countPanel = Go("Count", vd.transform, false);
        vd.count = Label("Count", vd.countPanel.transform);
        vd.countImg = vd.countPanel.AddComponent<Image>();
        vd.countName = Label("Name", vd.countPanel.transform);
        vd.item = new Color(0.3f, 0.6f, 1);
        vd.bonus = new Color(1, 0.8f, 0.2f);
        vd.FinalDropAnimator = RewardPanel("Final", vd);
        vd.FinalDropPanel = vd.FinalDropAnimator.gameObject;
        // Final's field named GM holds the VisualDrop, not the GameManager.
        Final final = vd.FinalDropPanel.AddComponent<Final>();
        final.GM = vd;
        // The summary's Drop clip calls GetItem and GetBonuses as its animation events.
        vd.FinalDropAnimator.clips["Drop"] = a =>
        {
            final.GetItem();
            final.GetBonuses();
        };
        vd.panelItems = Go("Items", vd.FinalDropPanel.transform);
        vd.BONUSES = Label("Bonuses", vd.FinalDropPanel.transform, "BONUSES").gameObject;
        // The BONUSES heading is switched off right after it is made, so the summary starts
        // without it.
        vd.BONUSES.SetActive(false);
        vd.panelBonuses = Go("BonusItems", vd.FinalDropPanel.transform);
        vd.effectFinal = Go("Effect", vd.FinalDropPanel.transform).transform;
        // The summary's item templates are built without a Button, unlike the clicker's drops.
        vd.CoinsPrefab = DropPrefab("CoinsItem", prefabs, false);
        vd.GemsPrefab = DropPrefab("GemsItem", prefabs, false);
        vd.TicketsPrefab = DropPrefab("TicketsItem", prefabs, false);
        vd.BrawlerPointsPrefab = DropPrefab("PointsItem", prefabs, false);
        vd.BrawlerPrefab = DropPrefab("BrawlerItem", prefabs, false);
        vd.StartPowerPrefab = DropPrefab("StarPowerItem", prefabs, false);

        // Created last, the notification is the Canvas's last child, so Screen lists it after
        // every menu.
        GameObject notification = Go("Notification", canvas);
        GM.myAnimator = notification.AddComponent<Animator>();
        GM.notificationText = Label("Text", notification.transform);
    }
}
