using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// The scenes and prefabs of the game, built in code with the object names the scripts look up
    /// and only the objects they use.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The index in this array is the weapon number. Items_Manager, the hidden weapon children
        /// and Projectile all follow this order, and bots use the first 11 entries.
        /// </summary>
        public static readonly string[] WeaponNames = { "bow", "slingshot", "Axe_001", "Shuriken", "Military_knife", "Water_balloon", "Crossbow", "Ventouse", "Can",
            "Lance_romaine", "Kunai", "LegendaryWeapon_Hammer", "LegendaryWeapon_Trident", "LegendaryWeapon_Gun", "Weapon_Gun", "Weapon_Bones", "Weapon_Broom",
            "Weapon_SuctionCup", "Weapon_Knife", "Weapon_Mace", "Weapon_Needle", "Weapon_Blunderbuss", "Weapon_Lance" };

        /// <summary>The projectile each weapon fires: a prefab of that name exists for each.</summary>
        public static string Projectile(int weapon)
        {
            // Examples: 0 gives "arrow", 1 gives "ammo_slingshot", and 2 gives "ammo_axe_001".
            return weapon == 0 ? "arrow" : weapon == 1 ? "ammo_slingshot" : "ammo_" + WeaponNames[weapon].ToLowerInvariant();
        }

        public static void Register()
        {
            Host.RegisterScene("loading", Loading);
            Host.RegisterScene("menu", Menu);
            Host.RegisterScene("waiting", Waiting);
            Host.RegisterScene("game", Game);
            Host.RegisterScene("tutorial", Tutorial);
            Host.RegisterPrefab("item_row", ItemRow);
            Host.RegisterPrefab("score_row", ScoreRow);
            Host.RegisterPrefab("player", Player);
            // Every projectile name is registered with the same parameterless builder,
            // Projectile() and not Projectile(int). So every weapon's projectile is the same
            // object.
            for (int i = 0; i < WeaponNames.Length; i++) Host.RegisterPrefab(Projectile(i), Projectile);
            // Directory.GetFiles throws if there is no Languages folder next to the executable.
            // Each file "X.xml" becomes the asset "lang_X".
            foreach (string table in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Languages"), "*.xml"))
                Resources.Register("lang_" + Path.GetFileNameWithoutExtension(table), new TextAsset(File.ReadAllText(table)));
        }

        // ---- "loading": the persistent managers and the loading screen ----
        static void Loading()
        {
            Obj("GameSettings", null, typeof(GameSettingsScript));
            LanguageScript language = Obj("Language", null).AddComponent<LanguageScript>();
            // The XML tables of the other languages are the assets Register loaded from src/Languages.
            foreach (FieldInfo f in typeof(LanguageScript).GetFields().Where(f => f.FieldType == typeof(TextAsset)))
                f.SetValue(language, Resources.Load<TextAsset>("lang_" + f.Name.Replace("_xml", string.Empty)));
            Obj("GameState", null, typeof(GameStateScript));
            Obj("Notification", null, typeof(NotificationScript));
            Obj("GooglePlayService", null, typeof(GooglePlayServiceScript));
            Obj("GAv3", null, typeof(GoogleAnalyticsV3));
            Obj("CheckBonus", null, typeof(CheckBonusScript), typeof(Purchaser));
            Script<LoadingScreenScript>("LoadingScreen", null);
        }

        // ---- "menu" ----
        static void Menu()
        {
            // GAv3 comes from the "loading" scene. Without it, Find gives null and GetComponent
            // throws.
            GoogleAnalyticsV3 analytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
            CameraMenuScript cameraMenu = Script<CameraMenuScript>("Camera", null, ("all_positions", 5));
            // Each position is detached before it is placed, so it keeps its world position of x =
            // 0, 10, 20, 30, 40.
            for (int i = 0; i < 5; i++) { cameraMenu.all_positions[i].SetParent(null); cameraMenu.all_positions[i].position = new Vector3(i * 10, 1, -10); }
            MenuSoundsScript sounds = Script<MenuSoundsScript>("MenuSounds", null, ("sounds", 6));
            Obj("fps", null, typeof(Text), typeof(HUDFPS));
            Obj("gold", null, typeof(Text), typeof(GoldScript));
            Obj("chest", null, typeof(Text), typeof(ValueScript));
            Obj("label_play", null, typeof(Text)).AddComponent<LanguageReferenceScript>().reference = 10;
            Obj("label_abilities", null, typeof(Text)).AddComponent<LanguageReferenceScript>().reference = 11;

            ItemsManagerScript items = Obj("Items_Manager", null).AddComponent<ItemsManagerScript>();
            // ToArray gives the manager its own copy, so changes on its side never reach
            // WeaponNames.
            items.names_weapon = WeaponNames.ToArray();
            // This array runs in step with names_weapon, one projectile per weapon index.
            items.names_projectiles = WeaponNames.Select((w, i) => Projectile(i)).ToArray();
            // For example, "Axe_001" gets the icon "icon_axe_001".
            items.icons_weapon = WeaponNames.Select(w => "icon_" + w.ToLowerInvariant()).ToArray();
            // This has the same length as WeaponNames, 23, and the entries stay null.
            items.names_real_weapon = new string[23];
            items.names_helmet = new string[20];
            items.names_face = new string[20];
            items.icons_helmet = Enumerable.Range(0, 20).Select(i => "icon_helmet_" + i).ToArray();
            items.icons_face = Enumerable.Range(0, 20).Select(i => "icon_face_" + i).ToArray();
            items.items = new GameObject[0];

            GameObject cube = Obj("cube_menu", null);
            StuffManagerScript stuff = cube.AddComponent<StuffManagerScript>();
            Fill(stuff, ("helmets", 20), ("faceStuff", 20));
            WeaponManagerScript weapons = Weapons(cube, Obj("weapon", cube.transform));

            MenuTutorialScript tutorial = Script<MenuTutorialScript>("Tutorial", null, ("all_trans", 15), ("all_button", 14));
            for (int i = 0; i < 15; i++) tutorial.all_trans[i].position = new Vector3(i, 0, 0);

            GameObject[] panels = new GameObject[12];
            string[] names = { "panel_character", "panel_create", "panel_lobby", "panel_game_stats", "panel_inventory", "panel_shop",
                "panel_open_chest", "panel_top_bar", "panel_mode", "panel_arena", "panel_friends", "panel_duel" };
            // The indices below (2 lobby, 3 stats, 4 inventory, 5 shop, 8 mode, 9 arena, 10
            // friends) follow this order. Only lobby and top bar start active.
            for (int i = 0; i < 12; i++) { panels[i] = Obj(names[i], null); panels[i].SetActive(i == 2 || i == 7); }

            ShopScript shop = panels[5].AddComponent<ShopScript>();
            // There are seven product ids, matched by the seven price_labels below.
            shop.price_products = new[] { "chest_2", "chest_7", "chest_15", "chest_40", "bonus_7", "bonus_30", "remove_ads" };
            Fill(shop, ("price_labels", 7));

            // Lobby: levels, quests badge, abilities, quests panel.
            LobbyScript lobby = panels[2].AddComponent<LobbyScript>();
            lobby.shopScript = shop;
            Fill(lobby);
            QuestsUIScript quests = Obj("Quests", panels[2].transform).AddComponent<QuestsUIScript>();
            quests.all_go = Obj("quests_panel", quests.transform);
            Fill(quests, ("button_collect", 3), ("ui_quest", 3), ("gold_animation", 3), ("value_gold", 3));
            foreach (Text t in quests.value_gold) t.text = "10";
            // These are reparented with worldPositionStays false, so hiding quests_panel below
            // hides every quest row, gold label and button too.
            foreach (Component c in quests.ui_quest.Concat<Component>(quests.value_gold).Concat(quests.gold_animation))
                c.transform.SetParent(quests.all_go.transform, false);
            foreach (GameObject g in quests.button_collect) g.transform.SetParent(quests.all_go.transform, false);
            // This runs after the children are attached, so they start hidden along with the
            // panel.
            quests.all_go.SetActive(false);

            // Result screen.
            PartieScript partie = panels[3].AddComponent<PartieScript>();
            partie.validQuestScript = Script<ValidQuestLevelScript>("panel_valid_quest", panels[3].transform);
            partie.admobManager = Obj("Admob", panels[3].transform).AddComponent<AdmobManagerScript>();
            Fill(partie, ("colorRating", 2));
            // This is set after Fill, so these two colors are what remains in colorRating.
            partie.colorRating = new[] { Color.green, Color.red };
            partie.sliderExperience.maxValue = 50;

            InventoryScript inventory = panels[4].AddComponent<InventoryScript>();
            // "item_row" is registered in Register, which must run before "menu" is loaded.
            inventory.itemInventoryPrefab = Resources.Load<GameObject>("item_row");
            inventory.stuffManager = stuff;
            inventory.weaponManager = weapons;
            inventory.content = Obj("content", panels[4].transform, typeof(RectTransform)).transform as RectTransform;
            Fill(inventory, ("starsUI", 3), ("all_stars_equiped", 9), ("itemColor", 4));

            SelectModeScript mode = panels[8].AddComponent<SelectModeScript>();
            Fill(mode);

            PanelArenaScript arena = panels[9].AddComponent<PanelArenaScript>();
            arena.menuSounds = sounds;
            arena.googleAnalytics = analytics;
            arena.shopScript = shop;
            Fill(arena, ("all_gold", 6));
            // Shop and arena refer to each other, so this link can only be set once the arena
            // exists.
            shop.panelArena = arena;
            PanelRankedScript ranked = Script<PanelRankedScript>("ranked", panels[9].transform, ("colorButton", 2), ("backgroundCup", 6), ("allRewards", 6), ("allSlider", 6), ("allRewardsUI", 24));
            ranked.colorButton = new[] { Color.white, Color.yellow };
            foreach (Slider s in ranked.allSlider) s.maxValue = 10;
            foreach (GameObject g in ranked.allRewardsUI) g.SetActive(true);

            // Panels of the menu itself.
            MenuScript menu = Obj("Menu", null).AddComponent<MenuScript>();
            menu.cameraMenu = cameraMenu;
            menu.all_menu = panels;
            menu.shopScript = shop;
            menu.tutorialScript = tutorial;
            menu.pseudoField = Obj("field_pseudo", panels[1].transform, typeof(Text)).GetComponent<Text>();
            menu.ui_error_create = Obj("error_create", panels[1].transform);
            menu.ui_error_create.SetActive(false);
            menu.pseudo = Obj("pseudo", panels[2].transform, typeof(Text)).GetComponent<Text>();
            menu.game_key = Obj("field_game_key", panels[10].transform, typeof(Text)).GetComponent<Text>();
            menu.error_label_game_key = Obj("error_game_key", panels[10].transform);
            menu.error_label_game_key.SetActive(false);
            // The panel is hidden only after the promo child is attached, so the child is hidden
            // with it.
            menu.panel_settings = Script<PanelSettingsScript>("panel_settings", null).gameObject;
            Script<PromoCodeScript>("promo", menu.panel_settings.transform);
            menu.panel_settings.SetActive(false);
            menu.panel_rate = Obj("panel_rate", null, typeof(PanelRateScript));
            menu.panel_rate.SetActive(false);
            Fill(menu);
        }

        // ---- "waiting" ----
        static void Waiting()
        {
            WaitingCanvasScript canvas = Script<WaitingCanvasScript>("Canvas", null);
            canvas.leaveButton.SetActive(true);
            Obj("WaitingRoom", null).AddComponent<WaitingRoomScript>().canvas = canvas;
        }

        // ---- "game" ----
        static void Game()
        {
            ScoreScript score = Arena();
            Obj("Camera", null).AddComponent<CameraFollowScript>();
            BotGeneratorScript generator = Script<BotGeneratorScript>("Generator", null, ("spawns", 2));
            // The two bot spawns are 10 apart, at x = -5 and 5.
            generator.spawns[0].position = new Vector3(-5, 1, 0);
            generator.spawns[1].position = new Vector3(5, 1, 0);
            generator.botNames = new[] { "Bob", "Zed", "Kim", "Max" };
            // Bots get only the first 11 weapons, "bow" through "Kunai".
            generator.botWeapons = WeaponNames.Take(11).ToArray();
            foreach (float x in new[] { -20f, 20f })
            {
                // There is one trigger volume at x = -20 and one at x = 20. Each is 2 wide and 40
                // tall, centred at y 10, so it spans y -10 to 30.
                BoxCollider volume = Obj(x < 0 ? "out_left" : "out_right", null, typeof(BoxCollider), typeof(OutScreen)).GetComponent<BoxCollider>();
                volume.isTrigger = true;
                volume.size = new Vector3(2, 40, 10);
                volume.transform.position = new Vector3(x, 10, 0);
            }
        }

        /// <summary>What the match and the tutorial share: scoreboard, latency icon, joysticks.</summary>
        static ScoreScript Arena()
        {
            Obj("icon_latency", null, typeof(PingIssueScript));
            // The PhotonView is on the object before ScoreScript is added to it.
            ScoreScript score = Obj("score", null, typeof(PhotonView)).AddComponent<ScoreScript>();
            score.playerScoreUI = Resources.Load<GameObject>("score_row");
            // The four score rows sit 30 apart going down: y 0, -30, -60 and -90.
            score.pos = new[] { new Vector3(0, 0, 0), new Vector3(0, -30, 0), new Vector3(0, -60, 0), new Vector3(0, -90, 0) };
            score.joystick_move = Obj("joystick_move", null, typeof(ETCJoystick));
            // The fire joystick is named "joystick_fire" but goes into joystick_arrow. Drag
            // commands must use the object name.
            score.joystick_arrow = Obj("joystick_fire", null, typeof(ETCJoystick));
            Fill(score);
            score.finishAnimation.gameObject.SetActive(false);
            return score;
        }

        // ---- "tutorial" ----
        static void Tutorial()
        {
            Arena();
            GameObject root = Obj("player_offline", null, typeof(PhotonView), typeof(CharacterController));
            // With this tag, FindGameObjectsWithTag("Player") finds the tutorial player, as it
            // does the networked one.
            root.tag = "Player";
            root.transform.position = new Vector3(0, 1, 0);
            root.transform.rotation = Quaternion.Euler(0, 90, 0);
            PlayerControllerOFFLINEScript player = root.AddComponent<PlayerControllerOFFLINEScript>();
            player.loadingBar = Cube(root, false);
            Fill(player, ("jumpClip", 3), ("groundClip", 3));
            Obj("Camera", null).AddComponent<CameraFollowScript>().player = root.transform;
            TutorialScript tutorial = Script<TutorialScript>("Tutorial", null, ("stars", 3), ("targets", 2));
            tutorial.player = player;
            // Stars sit at x 4, 8 and -4, and targets at x 10 and -10. All are at y 1, the
            // player's height.
            float[] stars = { 4, 8, -4 };
            for (int i = 0; i < 3; i++) { tutorial.stars[i].SetActive(true); tutorial.stars[i].transform.position = new Vector3(stars[i], 1, 0); }
            for (int i = 0; i < 2; i++) tutorial.targets[i].transform.position = new Vector3(i == 0 ? 10 : -10, 1, 0);
        }

        // ---- prefabs ----
        /// <summary>The networked player: PlayerController and every child it and HealthBarScript look up.</summary>
        static GameObject Player()
        {
            GameObject root = Obj("player", null, typeof(PhotonView), typeof(CharacterController));
            root.tag = "Player";
            PlayerController controller = root.AddComponent<PlayerController>();
            controller.loadingBar = Cube(root, true);
            // BotScript is added disabled, so a spawned player is human-driven until something
            // enables it.
            root.AddComponent<BotScript>().enabled = false;
            Fill(controller, ("jumpSounds", 3), ("groundSounds", 3), ("deadSounds", 3));
            controller.wingsGo.AddComponent<Animator>();
            controller.focusCamera.SetActive(true);
            HealthBarScript health = Obj("Canvas_healthbar", root.transform, typeof(PhotonView)).AddComponent<HealthBarScript>();
            Fill(health);
            Obj("pseudo", root.transform, typeof(Text), typeof(PhotonView)).AddComponent<PseudoScript>().playerController = controller;
            return root;
        }

        /// <summary>The cube both players share: body (first Animator), effects, weapon, charge bar.</summary>
        static loadingBarScript Cube(GameObject root, bool online)
        {
            Transform t = root.transform;
            // The body is created before score and unscore, which also carry an Animator, so it
            // stays the first Animator among the children.
            GameObject body = Obj("body", t, typeof(Animator));
            CharacterCustomizeScript look = body.AddComponent<CharacterCustomizeScript>();
            Fill(look, ("faces", 3), ("hair", 3), ("hairColor", 3), ("cubeColor", 3));
            Fill(body.AddComponent<StuffManagerScript>(), ("helmets", 20), ("faceStuff", 20));
            Obj("score", t, typeof(Animator));
            Obj("unscore", t, typeof(Animator));
            Obj("particles_move", t, typeof(ParticleSystem));
            Obj("particles_ground", t, typeof(ParticleSystem));
            Obj("fire_weapon", t, typeof(ParticleSystem));
            Obj("player_selected_triangle", t);
            GameObject weapon = Obj("weapon", t);
            GameObject child = Obj("child", weapon.transform);
            // Both the shot origin and child_ammo sit 0.6 forward of the weapon root.
            child.transform.localPosition = new Vector3(0, 0, 0.6f);
            Obj("Arrow", child.transform);
            Obj("child_ammo", weapon.transform).transform.localPosition = new Vector3(0, 0, 0.6f);
            Weapons(root, weapon);
            loadingBarScript bar = Script<loadingBarScript>("loadingBar", t);
            return bar;
        }

        /// <summary>A WeaponManagerScript on owner, with one hidden weapon of each name under weapon.</summary>
        static WeaponManagerScript Weapons(GameObject owner, GameObject weapon)
        {
            WeaponManagerScript weapons = owner.AddComponent<WeaponManagerScript>();
            weapons.weaponRoot = weapon.transform;
            // The weapons are created hidden, in WeaponNames order, so their index matches the
            // weapon number.
            weapons.weapons = WeaponNames.Select(w => { GameObject g = Obj(w, weapon.transform); g.SetActive(false); return g; }).ToArray();
            return weapons;
        }

        static GameObject Projectile()
        {
            GameObject go = Obj("projectile", null, typeof(Rigidbody), typeof(BoxCollider), typeof(PhotonView), typeof(Arrow));
            // The projectile is kinematic with a trigger box, so it is not pushed by physics and
            // does not collide solidly.
            go.GetComponent<Rigidbody>().isKinematic = true;
            BoxCollider box = go.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(0.5f, 0.5f, 0.5f);
            return go;
        }

        static GameObject ScoreRow()
        {
            GameObject row = Obj("score_row", null, typeof(PlayerScoreUIScript));
            Obj("pseudo", row.transform, typeof(Text));
            Obj("score", row.transform, typeof(Text));
            return row;
        }

        static GameObject ItemRow()
        {
            ItemInventoryScript row = Script<ItemInventoryScript>("item_row", null, ("starsUI", 3), ("colorBackground", 2), ("itemColor", 4));
            row.colorBackground = new[] { Color.white, Color.green };
            // These are four item colors, matching the four itemColor entries Fill sized.
            row.itemColor = new[] { Color.white, Color.green, new Color(0, 0, 1), new Color(1, 0, 1) };
            return row.gameObject;
        }
    }
}
