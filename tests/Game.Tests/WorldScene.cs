using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Takes the game from the title page into the world. The world scenes load as root objects
/// with blank placeholders; this fills in what the real Scene_World, SubScene_Lobby and
/// SubScene_Battle hold that the world-load chain reads: array entries, child objects and the
/// components that sit beside others.
/// </summary>
public static class WorldScene
{
    /// <summary>
    /// The bound world scene once BootToWorld has run.
    /// </summary>
    public static Scene_World World { get; private set; }

    /// <summary>
    /// Account level that unlocks the equipment tab (tab 3) in the built lobby.
    /// </summary>
    public const int EquipUnlockLevel = 5;

    public static SubScene_Lobby Lobby
    {
        get { return World.Lobby; }
    }

    public static SubScene_Battle Battle
    {
        get { return World.Battle; }
    }

    /// <summary>
    /// Boots to the title, runs atTitle there (e.g. to set up the player), presses Start and runs
    /// frames until the world is the current scene, with no exception thrown on the way. A
    /// StandIn.SceneBuilt handler that atTitle adds runs after this builder has laid out a scene and
    /// before it finishes every object there (texts, button images, RectTransforms).
    /// </summary>
    public static Scene_World BootToWorld(bool keepSave = false, Action atTitle = null)
    {
        Scene_Title title = TestGame.BootToTitle(keepSave);
        StandIn.SceneBuilt += Build;
        if (atTitle != null)
        {
            atTitle();
        }
        StandIn.SceneBuilt += Finish;
        DressPawnPrefabs();
        DressSpawnZones();
        DressEffectsAndCamera();
        title.StartButton.onClick.Invoke();
        bool reached = StandIn.RunUntil(() => App.Instance.CurrentScene == eScene.World, TestGame.FrameLimit);
        Assert.True(reached, "the world never became the current scene: " + string.Join("\n", StandIn.Errors));
        Assert.Empty(StandIn.Exceptions);
        World = GameHost.Bind;
        return World;
    }

    /// <summary>
    /// For atTitle: a player past the tutorial, who has spent gold and so gained experience.
    /// </summary>
    public static void ReturningPlayer()
    {
        UserProperty.Tutorial = 2000;
        UserProperty.AccountEXP = 100;
        UserProperty.StackedAccountEXP = 100;
    }

    /// <summary>
    /// Gives every beast, wreck, bollard, prop, boss and troop prefab what the art holds and the
    /// pawns read; a battle beast's animator object also carries its animation events' receiver
    /// with the contact points ahead of the body, and its shadow the marker a flyer lowers to the
    /// ground; a prop's debris shows a sprite.
    /// </summary>
    private static void DressPawnPrefabs()
    {
        BeastElements beasts = App.Instance.BeastElements;
        foreach (int id in beasts.KeyIDList)
        {
            DressPawn(beasts.GetLobbyPrefab(id));
            GameObject battle = beasts.GetBattlePrefab(id);
            DressPawn(battle);
            BeastAnimationEvent events = battle.AddComponent<BeastAnimationEvent>();
            events.ContactorA = Child(battle.transform, "ContactorA");
            events.ContactorA.localPosition = new Vector3(0.15f, 0.1f, 0f);
            events.ContactorB = Child(battle.transform, "ContactorB");
            events.ContactorB.localPosition = new Vector3(0.2f, 0.15f, 0f);
            battle.transform.Find("BottomShadow").gameObject.AddComponent<ShadowMarker>();
        }
        GameData db = GameHost.GameDB;
        foreach (var prefabs in new[] { db.WreckDic, db.BollardDic, db.ProbDic, db.BossDic })
        {
            foreach (GameObject prefab in prefabs.Values)
            {
                DressPawn(prefab);
            }
        }
        foreach (GameObject prefab in db.ProbDic.Values)
        {
            prefab.GetComponentInChildren<DebrisMarker>().gameObject.AddComponent<SpriteRenderer>();
        }
        foreach (TroopDB troop in db.TroopDBDic.Values)
        {
            DressTroop(troop.Prefab);
        }
    }

    /// <summary>
    /// A pawn whose debris shows a sprite, with a muzzle above its feet to fire from.
    /// </summary>
    private static void DressTroop(GameObject prefab)
    {
        DressPawn(prefab);
        prefab.GetComponentInChildren<DebrisMarker>().gameObject.AddComponent<SpriteRenderer>();
        Transform muzzle = Child(prefab.transform, "FireSpawn");
        muzzle.localPosition = new Vector3(0f, 0.25f, 0f);
        muzzle.gameObject.AddComponent<FireSpawnMarker>();
    }

    /// <summary>
    /// The effect prefabs' particle systems, the support flyers' animators, the gauge bar's two mesh
    /// renderers, and the battle camera's director, zoom and sizer that the App scene holds beside it.
    /// </summary>
    private static void DressEffectsAndCamera()
    {
        FXElements fx = App.Instance.FXElements;
        foreach (FieldInfo field in typeof(FXElements).GetFields())
        {
            Component effect = field.GetValue(fx) as Component;
            if ((effect is FXDeactiveSelf || effect is FXDestroySelf) && effect.GetComponent<ParticleSystem>() == null)
            {
                effect.gameObject.AddComponent<ParticleSystem>();
            }
        }
        fx.SupportFireFlyHealer.gameObject.AddComponent<Animator>();
        fx.SupportFireFlyAttacker.gameObject.AddComponent<Animator>();
        foreach (MeshFilter mesh in new[] { fx.GaugeBar.GaugeMesh, fx.GaugeBar.BackMesh })
        {
            mesh.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        }
        GameObject battleCamera = App.Instance.BattleCamera.gameObject;
        StandIn.AddSceneComponent<BattleCameraDirector>(battleCamera);
        StandIn.AddSceneComponent<BattleCameraZoomInOut>(battleCamera);
        StandIn.AddSceneComponent<BattleCameraSizeInitializer>(battleCamera);
    }

    /// <summary>
    /// Four battle zones along the lane, 25 units apart, each with its prop, front troop, wreck and
    /// back troop areas as 4-unit-wide sprites. The map asset built its spawn ranges at startup from
    /// the blank zones, so it builds them again from these.
    /// </summary>
    private static void DressSpawnZones()
    {
        WreckSpawnZones zones = App.Instance.MapElements.WreckSpawnZones;
        zones.BattleZones = new List<BattleZone>();
        for (int i = 0; i < 4; i++)
        {
            float x = 15f + 25f * i;
            BattleZone zone = new BattleZone();
            zone.ProbArea = SpawnArea(zones.transform, "Prob" + i, x);
            zone.TroopFrontArea = SpawnArea(zones.transform, "TroopFront" + i, x + 5f);
            zone.WreckArea = SpawnArea(zones.transform, "Wreck" + i, x + 10f);
            zone.TroopBehindArea = SpawnArea(zones.transform, "TroopBehind" + i, x + 15f);
            zones.BattleZones.Add(zone);
        }
        zones.Initialize();
    }

    private static Transform SpawnArea(Transform parent, string name, float right)
    {
        Transform area = Child(parent, name);
        area.position = new Vector3(right, 0f, 0f);
        area.gameObject.AddComponent<SpriteRenderer>().size = new Vector2(4f, 1f);
        return area;
    }

    /// <summary>
    /// An animator, a body collider, a sorting group, a sprite, a shadow under the feet, and the
    /// Pivot, pivot and debris markers.
    /// </summary>
    private static void DressPawn(GameObject prefab)
    {
        prefab.AddComponent<Animator>();
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>();
        prefab.AddComponent<UnityEngine.Rendering.SortingGroup>();
        Child(prefab.transform, "Body").gameObject.AddComponent<SpriteRenderer>().sharedMaterial = new Material((Shader)null);
        Transform shadow = Child(prefab.transform, "BottomShadow");
        shadow.gameObject.AddComponent<SpriteRenderer>().sharedMaterial = new Material((Shader)null);
        shadow.localPosition = new Vector3(0f, -0.5f, 0f);
        Child(prefab.transform, "Pivot").gameObject.AddComponent<PivotMarker>();
        Child(prefab.transform, "Debris").gameObject.AddComponent<DebrisMarker>();
    }

    /// <summary>
    /// Lays out the battle and lobby sub-scenes.
    /// </summary>
    private static void Build(GameObject root)
    {
        switch (root.name)
        {
            case "SubScene_Battle":
                BuildBattle(root.GetComponent<SubScene_Battle>());
                break;
            case "SubScene_Lobby":
                BuildLobby(root.GetComponent<SubScene_Lobby>());
                break;
        }
    }

    /// <summary>
    /// What every object of the scene holds, whoever added it.
    /// </summary>
    private static void Finish(GameObject root)
    {
        // Every text the game localises carries its Text on the same object; one given no string
        // shows its value alone (string 5 is "{0}").
        foreach (UIStringController text in root.GetComponentsInChildren<UIStringController>(true))
        {
            if (text.StringID == -1)
            {
                text.StringID = 5;
            }
            if (text.GetComponent<Text>() == null)
            {
                text.gameObject.AddComponent<Text>();
            }
        }
        // Every button shows an Image, the graphic it tints.
        foreach (Selectable control in root.GetComponentsInChildren<Selectable>(true))
        {
            if (control.GetComponent<Graphic>() == null)
            {
                control.gameObject.AddComponent<Image>();
            }
        }
        // Every object of the sub-scenes' canvases is laid out by a RectTransform.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (!(t is RectTransform))
            {
                t.gameObject.AddComponent<RectTransform>();
            }
        }
    }

    /// <summary>
    /// Colours for each time of day; three support-fire buttons (DropFire, Healer, Attacker), each
    /// under its own parent, with a cooldown bar and an emphasis effect (a particle system); four
    /// buff icons with their remaining bars (stages for the supply box, time for the others); the
    /// speed-up icon with its rate label (UIBuffSpeedUpRate over a Text).
    /// </summary>
    private static void BuildBattle(SubScene_Battle battle)
    {
        battle.TimeColorChanger.ColorSet = new List<TimeColorChanger.TimeColorSet>();
        foreach (TimeColorChanger.eDayTime time in Enum.GetValues(typeof(TimeColorChanger.eDayTime)))
        {
            battle.TimeColorChanger.ColorSet.Add(new TimeColorChanger.TimeColorSet { Time = time, AmbientColor = Color.white, BeastAddColor = Color.black, WreckAddColor = Color.black });
        }

        UISupportFires fires = battle.UISupportFires;
        fires.Buttons = new Button[3];
        fires.CoolTimeHandlerObjs = new GameObject[3];
        fires.EmphasisFX = new FXDestroySelf[3];
        for (int i = 0; i < 3; i++)
        {
            Transform slot = Child(fires.transform, "SupportFire" + i);
            fires.Buttons[i] = AddButton(slot, "Button");
            fires.CoolTimeHandlerObjs[i] = Child(slot, "CoolTime").gameObject;
            Child(fires.CoolTimeHandlerObjs[i].transform, "Bar").gameObject.AddComponent<Slider>().gameObject.AddComponent<UISupportFireCoolTime>();
            fires.EmphasisFX[i] = Child(slot, "Emphasis").gameObject.AddComponent<FXDestroySelf>();
            fires.EmphasisFX[i].gameObject.AddComponent<ParticleSystem>();
        }

        UIBuffIconsHandler buffs = battle.BuffIconHandler;
        buffs.BuffIconObjs = new GameObject[(int)eBuffIconType.MaxValue];
        for (int i = 0; i < buffs.BuffIconObjs.Length; i++)
        {
            Transform icon = Child(buffs.transform, ((eBuffIconType)i).ToString());
            Transform bar = Child(icon, "Remain");
            bar.gameObject.AddComponent<Slider>();
            if (i == (int)eBuffIconType.SupplyBoxSpeedUp)
            {
                bar.gameObject.AddComponent<UIBuffRemainStage>();
            }
            else
            {
                bar.gameObject.AddComponent<UIBuffRemainTime>();
            }
            buffs.BuffIconObjs[i] = icon.gameObject;
        }

        GameObject speedIcon = battle.SpeedUpIconHandler.SpeedUpBuffIconObj;
        Child(speedIcon.transform, "Rate").gameObject.AddComponent<Text>();
        speedIcon.AddComponent<UIBuffSpeedUpRate>();
    }

    /// <summary>
    /// The main tab menu: lobby, levels, beast levels, equipment, and quests with the shop. Each tab
    /// shows one panel, hidden until the tab is chosen, holding the sample rows its part of the
    /// lobby copies; the creator-upgrade and overclock rows carry their own subclasses, the quest row
    /// a help button. One equipment colour per beast role.
    /// </summary>
    private static void BuildLobby(SubScene_Lobby lobby)
    {
        string[][] panels =
        {
            new string[0],
            new[] { "LevelCreateItemCandy", "LevelCreateItemCreatorUpgrade", "LevelCreateItemOverclock", "LevelBattleItemCandy", "LevelInventBind" },
            new[] { "LevelBeastTab" },
            new[] { "EquipSetSlotSample", "EquipInvenSlotSample", "EquipMicrowaveButton", "EquipEmergencySlot", "EquipTrashSlot", "EquipItemInfo" },
            new[] { "QuestItem", "ShopIAPElement", "ShopIAPPackageElement", "ShopMeatElement", "ShopGameGoldItem", "ShopGameSpeedItem", "ShopADItem" },
        };
        Dictionary<string, Type> subclasses = new Dictionary<string, Type>
        {
            { "LevelCreateItemCreatorUpgrade", typeof(UILevelCreateItemCreatorUpgrade) },
            { "LevelCreateItemOverclock", typeof(UILevelCreateItemOverClock) },
        };
        UITabMenu menu = lobby.MainMenu;
        menu.TabElements = new UITabMenu.TabGroup[panels.Length];
        for (int i = 0; i < panels.Length; i++)
        {
            GameObject panel = Child(lobby.transform, "TabPanel" + i).gameObject;
            panel.SetActive(false);
            foreach (string name in panels[i])
            {
                FieldInfo field = typeof(SubScene_Lobby).GetField(name);
                Component placeholder = (Component)field.GetValue(lobby);
                Type type = subclasses.ContainsKey(name) ? subclasses[name] : placeholder.GetType();
                field.SetValue(lobby, Replace(placeholder, type, panel.transform));
            }
            UITabMenu.TabGroup tab = new UITabMenu.TabGroup();
            Button button = AddButton(menu.transform, "Tab" + i);
            button.onClick.AddListener(() => menu.OnActiveTab(button));
            tab.Button = button;
            tab.ActiveObjs = new[] { panel };
            tab.DeactiveObjs = new GameObject[0];
            tab.CameraInfo = new UITabMenu.CameraPlane();
            tab.OnActiveSoundName = string.Empty;
            menu.TabElements[i] = tab;
        }

        // A battle row's hold trigger repeats the row's own level-up button.
        lobby.LevelBattleItemCandy.HoldLevelUp.LevelUPButton = lobby.LevelBattleItemCandy.LevelUp;

        // The quest row's help button (shown for the beast-space quest) is a button.
        lobby.QuestItem.HelpButton.AddComponent<Button>();

        // The equipment tab stays locked below account level 5.
        UILockButton equipLock = Part<UILockButton>(menu.transform, "EquipLock");
        equipLock.UnlockFactor = EquipUnlockLevel;
        equipLock.HideObjOnLock = new[] { menu.TabElements[3].Button.gameObject };
        lobby.LockButtons.Add(equipLock);

        // The tutorial's creator button is the creator itself; its touch pads are the raycasters of
        // the lobby and battle canvases and of the main menu.
        UnityEngine.Object.DestroyImmediate(lobby.Tutorial.BeastCreator.gameObject);
        lobby.Tutorial.BeastCreator = lobby.BeastCreator.gameObject.AddComponent<Button>();
        lobby.Tutorial.TouchPads = new[]
        {
            lobby.Canvas.gameObject.AddComponent<GraphicRaycaster>(),
            UnityEngine.Object.FindObjectOfType<SubScene_Battle>().Canvas.gameObject.AddComponent<GraphicRaycaster>(),
            menu.gameObject.AddComponent<GraphicRaycaster>(),
        };

        // The level-up window lists up to eight newly opened features.
        UILevelAccountWindowSub features = lobby.AccountLevelUp.SubWindow;
        features.InfoText = new Text[8];
        for (int i = 0; i < features.InfoText.Length; i++)
        {
            features.InfoText[i] = Child(features.transform, "Info" + i).gameObject.AddComponent<Text>();
        }

        // The book row is built while the lobby loads, so it sits in no hidden panel; its sample row
        // only copies and hides, its own per-frame check switched off.
        lobby.BookBeastElement.enabled = false;

        // The meat row's sample is a meat item; the row copies it for its right-hand item.
        StandIn.AddSceneComponent<UIShopGamePartMeatItem>(lobby.ShopMeatElement.ItemSample);

        Transform equipPanel = lobby.EquipTrashSlot.transform.parent;
        lobby.EquipMicrowaveSlots = new[] { Part<UIEquipMicrowaveSlot>(equipPanel, "Microwave1"), Part<UIEquipMicrowaveSlot>(equipPanel, "Microwave2") };

        foreach (eBeastRole role in Enum.GetValues(typeof(eBeastRole)))
        {
            lobby.EquipRoleColors.Add(new SubScene_Lobby.RoleColor { Role = role, Color = Color.white });
        }
    }

    /// <summary>
    /// The scene's row, under the given parent, in place of a placeholder: a type (the placeholder's,
    /// or the subclass the scene holds there) with parts of its own.
    /// </summary>
    private static Component Replace(Component placeholder, Type type, Transform parent)
    {
        Component own = StandIn.AddSceneComponent(Child(parent, placeholder.name).gameObject, type);
        UnityEngine.Object.DestroyImmediate(placeholder.gameObject);
        return own;
    }

    /// <summary>
    /// A new child object carrying T as the scene holds it.
    /// </summary>
    private static T Part<T>(Transform parent, string name) where T : Component
    {
        return StandIn.AddSceneComponent<T>(Child(parent, name).gameObject);
    }

    private static Transform Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    private static Button AddButton(Transform parent, string name)
    {
        GameObject go = Child(parent, name).gameObject;
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }
}
