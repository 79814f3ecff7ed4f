// The host's part of the zone scenes: each zone that ZoneTypes.GetZone names, with the scripts, panels and prefabs its scene holds.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    /// <summary>Builds the zone scene of that name; false when no zone script's _zoneID maps to it.</summary>
    static bool ZoneScene(string scene)
    {
        Type zoneType = typeof(Zone).Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(Zone))
            && t.GetField("_zoneID") is FieldInfo f && ZoneTypes.GetZone((int)f.GetValue(null)) == scene);
        if (zoneType == null) return false;
        GameObject flyAway = Prefab<FlyAwayMessageScript>("FlyAwayMessage");
        flyAway.GetComponent<FlyAwayMessageScript>().source = Instead(flyAway.GetComponent<FlyAwayMessageScript>().source);

        CameraScript camera = Add<CameraScript>("Main Camera");
        // Hero.LoadPlayer points the camera at the hero.
        camera.target = Instead(camera.target);
        Canvas();
        Add<SelectScript>("SelectScript");
        Add<TestMode>("TestMode");
        ActivePlayers players = Add<ActivePlayers>("ActivePlayers");
        players.playerPrefab = Instead(players.playerPrefab, Resident("Player", typeof(Player), flyAway));
        Add<ActiveNPCs>("ActiveNPCs");
        NPCTypes npcs = Add<NPCTypes>("NPCTypes");
        foreach (FieldInfo f in typeof(NPCTypes).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(npcs, Instead((GameObject)f.GetValue(npcs), NPCPrefab(f.Name, flyAway)));
        SpellTypes spells = Add<SpellTypes>("SpellTypes");
        foreach (FieldInfo f in typeof(SpellTypes).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(spells, Instead((GameObject)f.GetValue(spells), Effect(f.Name, EffectType(f.Name))));
        // Each effect prefab tells the spell bar and the hit messages its spell's name.
        foreach (int id in Enumerable.Range(1, 10010))
            if (spells.GetSpellEffect(id)?.GetComponent<SpellInfoScript>() is SpellInfoScript info && Spell.Get(id) is Spell spell)
            {
                info.spellID = id;
                info.spellBarText = info.name = spell.name;
            }

        GameObject manager = new GameObject("ZoneManager");
        Zone zone = (Zone)manager.AddComponent(zoneType);
        zone.zoneID = (int)zoneType.GetField("_zoneID").GetValue(null);
        manager.AddComponent<ZoneManager>().zoneScript = zone;
        ZoneObjects(zone, npcs);

        SceneLoader loader = Add<SceneLoader>("SceneLoader");
        GameObject hero = Resident("Hero", typeof(Hero), flyAway);
        hero.AddComponent<PlayerMobility>().speed = 5f;
        hero.AddComponent<Rigidbody2D>();
        // Nothing is selected until the player picks a target.
        hero.GetComponent<Hero>().selectedGameObject = Instead(hero.GetComponent<Hero>().selectedGameObject);
        // SceneLoader's clone of the hero is shown at once.
        hero.SetActive(true);
        loader.hero = Instead(loader.hero, hero);
        return true;
    }

    /// <summary>The zone script's own objects: its ships, its waves, what its triggers reveal.</summary>
    static void ZoneObjects(Zone zone, NPCTypes npcs)
    {
        foreach (FieldInfo f in zone.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            object value = f.GetValue(zone);
            if (f.FieldType == typeof(Ship)) f.SetValue(zone, new GameObject(f.Name).AddComponent<Ship>());
            // Glenda's spyglass stands on her deck, where the server's Windward Bound looks for it; its quest marker shows until the attack begins.
            else if (f.FieldType == typeof(NPC))
            {
                NPC npc = Object.Instantiate((GameObject)typeof(NPCTypes).GetField(f.Name).GetValue(npcs), new Vector3(0f, 2f, 0f), Quaternion.identity).GetComponent<NPC>();
                npc.forceShowHasQuest = true;
                npc.gameObject.SetActive(true);
                f.SetValue(zone, npc);
            }
            // The zone's own music, silent until it fades in.
            else if (zone is WindwardBound windward && f.Name == "music")
            {
                windward.music.clip = Resources.Load<AudioClip>(f.Name);
                windward.music.volume = 0f;
                windward.maxVolume = 0.5f;
                windward.fade = 0.25f;
            }
            else if (f.Name == "wavePrefab")
            {
                GameObject wave = Prefab<WaveScript>("Wave");
                wave.AddComponent<SpriteRenderer>();
                wave.AddComponent<BoxCollider2D>().isTrigger = true;
                wave.AddComponent<Rigidbody2D>();
                f.SetValue(zone, Instead((GameObject)value, wave));
            }
            // Filled in by the captain when she appears.
            else if (f.Name == "captainLilandra") f.SetValue(zone, Instead((GameObject)value));
            // The spot where Lady Dubois' treasure (map 1) is dug up, shown by trigger 4 once the map is whole.
            else if (f.Name == "ladyDuboisTreasure")
            {
                GameObject spot = (GameObject)value;
                spot.transform.position = new Vector3(-4f, 2f, 0f);
                spot.AddComponent<BoxCollider2D>().isTrigger = true;
                TreasureLandscapeScript dig = spot.AddComponent<TreasureLandscapeScript>();
                dig.treasureID = 1;
                dig.interactionUI.SetActive(false);
                spot.SetActive(false);
            }
            // Shown by the zone's triggers.
            else if (f.Name is "windwardBoundEntrance" or "smuggledCargo" or "windwardBoundWaypointBeacon") ((GameObject)value).SetActive(false);
        }
        // The zone's transports, with the prompt each one's trigger shows.
        if (zone is SmugglersCove cove)
        {
            Transport(new GameObject("CoastDock"), 1, "Sail out to Smugglers' Cove Coast", 0f, -4f);
            Transport(cove.quickTripHomeEntrance.gameObject, 3, "Take the quick trip home to Adari Home", 0f, 4f);
            // The Sand Dungeon's entrance, a leveled instance: the leader gets the instance manager, a member the join prompt.
            GameObject dungeon = new GameObject("SandDungeonEntrance");
            Transport(dungeon, 5, "Sand Dungeon", -5f, 0f);
            dungeon.GetComponent<TransportUITrigger>().instance = dungeon.GetComponent<TransportUITrigger>().leveledInstance = true;
        }
        // The Sand Dungeon is played in copies: the instanced zone's id, under which the server numbers each copy (30001, 30002...).
        else if (zone is SandDungeon sand)
        {
            sand.instanced = sand.leveled = true;
            sand.instancedZoneID = 30000;
        }
        else if (zone is SmugglersCoveCoast coast)
        {
            Transport(new GameObject("CoveDock"), 2, "Sail back to Smugglers' Cove", 0f, -4f);
            Transport(coast.windwardBoundEntrance, 4, "Sail on to Windward Bound", 0f, 4f);
        }
        // Glenda's gangplank at the docks: the hero who boards her fires the zone's trigger 1.
        else if (zone is CapitalCityDocks)
        {
            GameObject gangplank = new GameObject("GlendaGangplank");
            gangplank.transform.position = new Vector3(0f, 4f, 0f);
            gangplank.AddComponent<BoxCollider2D>().isTrigger = true;
            ZoneWorldTriggerScript board = gangplank.AddComponent<ZoneWorldTriggerScript>();
            board.triggerforHero = true;
            board.triggerID = 1;
        }
    }

    /// <summary>A transport: a trigger collider the hero walks into, with a sprite for the prompt's distance check.</summary>
    static void Transport(GameObject o, int id, string prompt, float x, float y)
    {
        o.transform.position = new Vector3(x, y, 0f);
        o.AddComponent<SpriteRenderer>();
        (o.GetComponent<BoxCollider2D>() ?? o.AddComponent<BoxCollider2D>()).isTrigger = true;
        TransportUITrigger trigger = o.AddComponent<TransportUITrigger>();
        trigger.transportId = id;
        trigger.toZone = prompt;
    }

    /// <summary>The canvas with UI and each panel carrying its script; windows start closed, the HUD shows.</summary>
    static void Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        UI ui = canvas.AddComponent<UI>();
        ui.canvas = Instead(ui.canvas, canvas);
        ui.waypointBeacon = Instead(ui.waypointBeacon);
        ui.waypointBeaconPrefab = Prefab<SpriteRenderer>(ui.waypointBeaconPrefab);
        ui.slideInAlertPrefab = Prefab<SlideInAlertUIScript>(ui.slideInAlertPrefab);
        ui.partyInvitePrompt = Prefab<PartyInvitationPromptScript>(ui.partyInvitePrompt);
        Child<HeroStatsPanelScript>(canvas, "HeroStatsPanel");
        SpellBar(ui, "mouse", ui.mouseSpellBar.AddComponent<SpellBarMouseUIScript>());
        SpellBar(ui, "touch", ui.touchSpellBar.AddComponent<SpellBarTouchUIScript>());

        Panel<MainMenuUIScript>(ui.mainMenu);
        SpellBarAssignmentUIScript assignment = Panel<SpellBarAssignmentUIScript>(ui.spellAssignmentMapper);
        // Each slot's button is named for its slot and opens the spell chooser for it.
        for (int n = 1; n <= 6; n++)
        {
            Button slot = Child<Button>(ui.spellAssignmentMapper, n.ToString());
            slot.onClick.AddListener(() => assignment.SelectFromSpellChooser(slot));
        }
        SpellChooseUIScript spellChooser = Panel<SpellChooseUIScript>(ui.spellChoserPanel);
        SpellNames(spellChooser);
        // The school toggles are one group, All on at first; each one filters the list.
        ToggleGroup schools = ui.spellChoserPanel.AddComponent<ToggleGroup>();
        Toggle[] toggles = typeof(SpellChooseUIScript).GetFields().Where(f => f.FieldType == typeof(Toggle)).Select(f => (Toggle)f.GetValue(spellChooser)).ToArray();
        foreach (Toggle t in toggles) t.group = schools;
        spellChooser.allToggle.isOn = true;
        foreach (Toggle t in toggles) t.onValueChanged.AddListener(_ => spellChooser.Filter(t));
        SkillPointsPanelScript skills = Panel<SkillPointsPanelScript>(ui.skillPointsPanel);
        SpellNames(skills);
        foreach (FieldInfo f in typeof(SkillPointsPanelScript).GetFields().Where(f => f.FieldType == typeof(SkillPointsSelectScript)))
        {
            SkillPointsSelectScript school = Child<SkillPointsSelectScript>(ui.skillPointsPanel, f.Name);
            // The school's label: "closeCombat" reads "Close Combat".
            school.spellClassString = string.Concat(f.Name.Select((ch, i) => i == 0 ? char.ToUpper(ch).ToString() : char.IsUpper(ch) ? " " + ch : ch.ToString()));
            f.SetValue(skills, school);
        }
        Panel<TargetStatsPanelScript>(ui.targetPanel);
        Panel<DeveloperToolsUIScript>(ui.developerMenu);
        Panel<TransportUIScript>(ui.transportPanel);
        PlayerSearchScript search = Panel<PlayerSearchScript>(ui.playersPanel);
        search.searchResult = Prefab<PlayerSearchResultScript>(search.searchResult);
        PartyManagerScript manager = Panel<PartyManagerScript>(ui.partyManager);
        GameObject[] rows = { manager.partyMember1, manager.partyMember2, manager.partyMember3, manager.partyMember4, manager.partyLeaderPanel };
        for (int i = 0; i < rows.Length; i++) rows[i].AddComponent<PartyManagerMemberScript>().partyMemberNumber = i;
        InstanceManagerUIScript instances = Panel<InstanceManagerUIScript>(ui.instanceManager);
        foreach (GameObject session in new[] { instances.session1, instances.session2, instances.session3 }) session.AddComponent<InstanceManagerSessionUIScript>();
        Panel<InstancePartyMemberEnterScript>(ui.instancePartyMemberJoin);
        Panel<InstanceDifficultyUIScript>(ui.instanceDifficultyUI);
        CurrentZoneScript currentZone = Panel<CurrentZoneScript>(ui.currentInstancePanel);
        currentZone.zoneGoal = Prefab<ZoneGoalScript>(currentZone.zoneGoal);
        Panel<DeathPanelScript>(ui.deathPanel);
        OptionsPanelUIScript options = Panel<OptionsPanelUIScript>(ui.optionsPanel);
        options.touchSBSizeSlider.minValue = 0.2f;
        options.zoomSlider.minValue = 5f;
        options.zoomSlider.maxValue = 20f;
        options.resolutionDropdown.captionText = Child<Text>(options.resolutionDropdown.gameObject, "Label");
        options.qualityDropdown.captionText = Child<Text>(options.qualityDropdown.gameObject, "Label");
        Options(options);
        // In game the panel also reaches the names, the camera and the touch spell bar, whose slider is the panel's.
        options.npcNameToggle.onValueChanged.AddListener(_ => options.ToggleNPCNames());
        options.enemyNameToggle.onValueChanged.AddListener(_ => options.ToggleEnemyNames());
        options.playerNameToggle.onValueChanged.AddListener(_ => options.TogglePlayerNames());
        options.zoomSlider.onValueChanged.AddListener(_ => CameraScript.current.SetZoomFromSlider(options.zoomSlider));
        ui.touchSBSizeSlider = Instead(ui.touchSBSizeSlider, options.touchSBSizeSlider);
        options.touchSBSizeSlider.onValueChanged.AddListener(_ => ui.SetTouchSBFromSlider());
        InventoryPanelScript inventory = Panel<InventoryPanelScript>(ui.inventoryPanel);
        inventory.intemPanel = Prefab<ItemEntryUIScript>(inventory.intemPanel);
        Panel<CharacterScreenUIScript>(ui.characterPanel);
        ItemChooserUIScript chooser = Panel<ItemChooserUIScript>(ui.itemChooser);
        chooser.intemPanel = Prefab<ItemEntryUIScript>(chooser.intemPanel);
        StoreUISCript store = Panel<StoreUISCript>(ui.storePanel);
        store.intemPanel = Prefab<ItemEntryUIScript>(store.intemPanel);
        BankPanelUIScript bank = Panel<BankPanelUIScript>(ui.bankPanel);
        bank.intemPanel = Prefab<ItemEntryUIScript>(bank.intemPanel);
        ConversationUIScript conversation = Panel<ConversationUIScript>(ui.conversationPanel);
        conversation.followUpPrefab = Prefab<FollowUpButtonScript>(conversation.followUpPrefab);
        QuestUIScript quests = Panel<QuestUIScript>(ui.questPanel);
        quests.questButtonPrefab = Prefab<QuestButtonUIScript>(quests.questButtonPrefab);
        quests.questButtonPrefab.AddComponent<Button>();
        quests.goalButtonPrefab = Prefab<QuestGoalButtonUIScript>(quests.goalButtonPrefab);
        quests.goalButtonPrefab.AddComponent<Button>();
        IntroScreenUIScript intro = Panel<IntroScreenUIScript>(ui.introScreenPanel);
        intro.gameObject.AddComponent<AudioSource>();
        // Begin shows once the story has scrolled by, and closes the screen.
        intro.beginButton.gameObject.SetActive(false);
        intro.beginButton.onClick.AddListener(intro.Close);
        Panel<TreasureDigUIScript>(ui.treasureDigPanel);
        TreasureUIScript treasure = Panel<TreasureUIScript>(ui.treasurePanel);
        treasure.treasureButtonPrefab = Prefab<TreasureButtonUIScript>(treasure.treasureButtonPrefab);
        treasure.treasureButtonPrefab.AddComponent<Button>();

        Party party = Child<Party>(canvas, "Party");
        foreach (GameObject panel in new[] { party.leaderPanel, party.memberPanel0, party.memberPanel1, party.memberPanel2, party.memberPanel3 })
            Panel<PartyMemberStatsUIScript>(panel);
        foreach (GameObject preview in new[] { party.leaderPreviewPrefab, party.preview0Prefab, party.preview1Prefab, party.preview2Prefab, party.preview3Prefab })
            Panel<PartyMemberPreviewUIScript>(preview);
        // Everything on a canvas is laid out by RectTransforms.
        foreach (Transform t in canvas.GetComponentsInChildren<Transform>(true).Concat(prefabs.GetComponentsInChildren<Transform>(true))) t.gameObject.AddComponent<RectTransform>();
        canvas.SetActive(true);
    }

    /// <summary>Each spell entry of a list carries its spell's name, as the scene's entries do.</summary>
    static void SpellNames(MonoBehaviour panel)
    {
        foreach (FieldInfo f in panel.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject)))
            if (typeof(Spell).Assembly.GetType(char.ToUpper(f.Name[0]) + f.Name.Substring(1)) is Type t && t.IsSubclassOf(typeof(Spell)))
                Child<Text>((GameObject)f.GetValue(panel), "name").text = ((Spell)Activator.CreateInstance(t)).name;
    }

    /// <summary>The options panel's controls as its prefab wires them: each pair of toggles is a group, and each control calls the panel.</summary>
    static void Options(OptionsPanelUIScript options)
    {
        foreach (Toggle[] pair in new[] { new[] { options.touchToggle, options.keyboardMouseToggle }, new[] { options.fullscreenToggle, options.windowedToggle } })
        {
            ToggleGroup group = pair[0].gameObject.AddComponent<ToggleGroup>();
            foreach (Toggle t in pair) t.group = group;
        }
        // Mouse and keyboard, full screen and every name are on until the player changes them.
        foreach (Toggle t in new[] { options.keyboardMouseToggle, options.fullscreenToggle, options.npcNameToggle, options.enemyNameToggle, options.playerNameToggle }) t.isOn = true;
        options.touchToggle.onValueChanged.AddListener(_ => options.ToggleControls());
        options.fullscreenToggle.onValueChanged.AddListener(_ => options.ToggleFullScreen());
        options.resolutionDropdown.onValueChanged.AddListener(_ => options.SelectResolution(options.resolutionDropdown.captionText));
        options.qualityDropdown.onValueChanged.AddListener(_ => options.SelectGraphicsQuality(options.qualityDropdown.captionText));
    }

    /// <summary>One spell bar's six buttons: the same objects for UI's fields and the bar's, each bound to its slot.</summary>
    static void SpellBar(UI ui, string kind, MonoBehaviour bar)
    {
        for (int n = 1; n <= 6; n++)
        {
            GameObject button = (GameObject)bar.GetType().GetField("button" + n).GetValue(bar);
            button.AddComponent<SpellButtonUIScript>().spellButton = n;
            FieldInfo f = typeof(UI).GetField(kind + "SpellBarButton" + n);
            f.SetValue(ui, Instead((GameObject)f.GetValue(ui), button));
            ((GameObject)typeof(UI).GetField(kind + "SpellBarButton" + n + "HotKeyIcon").GetValue(ui)).AddComponent<Image>();
        }
    }

    /// <summary>A hero, player or NPC: body sprite and animator with one sprite per part animator, voice, collider, hidden markers.</summary>
    static GameObject Resident(string name, Type type, GameObject flyAway)
    {
        GameObject o = Prefab(name);
        // Players and NPCs are set up before they are shown (ActivePlayers, ActiveNPCs).
        o.SetActive(false);
        o.AddComponent<SpriteRenderer>();
        Animator body = o.AddComponent<Animator>();
        AudioSource voice = o.AddComponent<AudioSource>();
        o.AddComponent<BoxCollider2D>();
        Inhabitant inhabitant = (Inhabitant)o.AddComponent(type);
        inhabitant.anim = Instead(inhabitant.anim, body);
        inhabitant.audioSource = Instead(inhabitant.audioSource, voice);
        inhabitant.flyAwayMessagePrefab = Instead(inhabitant.flyAwayMessagePrefab, flyAway);
        inhabitant.nameText.transform.SetParent(inhabitant.namePanel.transform, false);
        inhabitant.speechBubbleText.transform.SetParent(inhabitant.speechBubble.transform, false);
        inhabitant.dreadImage.transform.SetParent(inhabitant.dreadIndicator.transform, false);
        foreach (Animator part in o.GetComponentsInChildren<Animator>(true).Where(a => a != body)) part.gameObject.AddComponent<SpriteRenderer>();
        // Sorting layers are named "Major.Sub"; the scripts move the major part and keep the sub.
        foreach (SpriteRenderer r in o.GetComponentsInChildren<SpriteRenderer>(true)) r.sortingLayerName = "Midground.PlayerFore";
        foreach (FieldInfo f in type.GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name != "namePanel" && f.Name != "facingArrow"))
            if (f.GetValue(inhabitant) is GameObject marker && marker.transform.parent == o.transform) marker.SetActive(false);
        return o;
    }

    /// <summary>The NPC prefab behind one NPCTypes field: its own class where it has one, and what it is to the hero.</summary>
    static GameObject NPCPrefab(string name, GameObject flyAway)
    {
        Type type = name switch
        {
            "interactiveCrate1" => typeof(Crate),
            "treasureMapPiece1" or "spyGlass" => typeof(NonAnimatedItem),
            "liHead" => typeof(LiiHead),
            "liAssassin" => typeof(LiiAssassin),
            "windwardPirateCannon" => typeof(WindwardBoundCannon),
            _ => typeof(NPC).Assembly.GetType(char.ToUpper(name[0]) + name.Substring(1).TrimEnd("0123456789".ToCharArray())) is Type t && t.IsSubclassOf(typeof(NPC)) ? t : typeof(NPC)
        };
        GameObject o = Resident(name, type, flyAway);
        NPC npc = o.GetComponent<NPC>();
        npc.npcInteractionUI.AddComponent<NPCInteractionUIScript>();
        npc.isWorldObject = npc is NonAnimatedItem;
        npc.isEnemy = !npc.isWorldObject && (type != typeof(NPC) || name.StartsWith("pirate") || name is "roguePirateShip" or "sirenOfTheSea");
        npc.isNPC = !npc.isWorldObject && !npc.isEnemy;
        if (npc is Crate) o.GetComponent<BoxCollider2D>().isTrigger = true;
        // The towns' merchant and banker: their interaction panels' Store and Bank buttons.
        if (name == "adariMale2") o.AddComponent<VendorScript>();
        if (name == "adariFemale2") o.AddComponent<BankTellerScript>();
        return o;
    }

    /// <summary>The effect class a SpellTypes field's prefab carries: the field's name with "Effect", but for two.</summary>
    static Type EffectType(string field) => field switch
    {
        "slash" => typeof(SwordSlashEffect),
        "hitPhoenix" => typeof(PhoenixHitEffect),
        _ => typeof(SpellEffect).Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(SpellEffect)) && string.Equals(t.Name.Replace("_", ""), field + "Effect", StringComparison.OrdinalIgnoreCase))
    };

    /// <summary>A spell's effect prefab: sprite, animator, spell-bar icon and info, and its effect script (passive spells have none).</summary>
    static GameObject Effect(string name, Type type)
    {
        GameObject o = Prefab(name);
        o.AddComponent<SpriteRenderer>().sortingLayerName = "Midground.Spell";
        Animator animator = o.AddComponent<Animator>();
        o.AddComponent<Image>();
        o.AddComponent<SpellInfoScript>();
        if (type == null) return o;
        SpellEffect effect = (SpellEffect)o.AddComponent(type);
        effect.animator = Instead(effect.animator, animator);
        effect.source = Instead(effect.source);
        effect.target = Instead(effect.target);
        Type hit = type.Assembly.GetType(type.Name.Replace("Effect", "HitEffect"));
        effect.hitEffect = Instead(effect.hitEffect, hit == null ? null : Effect(name + "Hit", hit));
        return o;
    }

    /// <summary>A window that starts closed, carrying its script.</summary>
    static T Panel<T>(GameObject panel) where T : Component
    {
        panel.SetActive(false);
        return panel.AddComponent<T>();
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent.transform, false);
        return o.AddComponent<T>();
    }

    static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject o = Prefab(name);
        o.AddComponent<T>();
        return o;
    }

    /// <summary>A prefab in place of the blank object the engine put in that field.</summary>
    static GameObject Prefab<T>(GameObject blank) where T : Component => Instead(blank, Prefab<T>(blank.name));

    /// <summary>Drops the blank object the engine filled a field with, for what the scene holds there (nothing, at first, for what the game fills in).</summary>
    static T Instead<T>(T blank, T value = null) where T : Object
    {
        Object.DestroyImmediate(blank is Component c ? c.gameObject : blank);
        return value;
    }
}
