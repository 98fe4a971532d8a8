using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What each prefab the code instantiates holds, as templates outside the scene, looked up by the name of the
/// field that holds it. Art and sound are blank placeholders; the rest of each template's fields are filled
/// as the wiring fills a scene's, a component field with a child of its own.
/// </summary>
public static class Prefabs
{
    /// <summary>The layer of what blocks sight and movement, and the mask the entities look through.</summary>
    public const int BlockingLayer = 9;

    /// <summary>
    /// Built templates by field name. A cached template that has since been destroyed compares
    /// equal to null, so Get builds it again.
    /// </summary>
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    /// <summary>
    /// Keys are field names as declared in the game's behaviours; a field whose name is not listed
    /// here is never filled. The static constructor adds the reward rows.
    /// </summary>
    static readonly Dictionary<string, Func<GameObject>> byField = new Dictionary<string, Func<GameObject>>
    {
        ["playerPrefab"] = () => Entity<Player, PlayerBodyRenderer>("Player"),
        ["entityPrefab"] = () => Entity<NPC, BaseBodyRenderer>("NPC"),
        ["hpBarPrefab"] = HpBar,
        ["body"] = () => Body<BaseBodyRenderer>(Template("Body"), null).gameObject,
        ["uiDynamicWorldTextPrefab"] = () => Row("WorldText", typeof(CanvasGroup), typeof(UIDynamicWorldText)),
        ["specialPrefab"] = () => Template("SpecialIcon", typeof(SpriteRenderer)),
        ["levelPrefab"] = () => Template("Level", typeof(Level)),
        ["tilePrefab"] = () => TileTemplate(typeof(Tile)),
        ["worldMapTilePrefab"] = () => TileTemplate(typeof(WorldMapTile)),
        ["roomPrefab"] = () => Template("Room", typeof(DungeonRoom)),
        ["specialDoorPrefab"] = () => DoorTemplate(Door.DoorGraphics.Special),
        ["itemBagPrefab"] = ItemBagTemplate,
        ["singleItemHolderPrefab"] = () => Row("ItemOnFloor", typeof(ItemToolTip)),
        ["fogRendererObjectPrefab"] = () => Template("Fog", typeof(SpriteRenderer)),
        ["tilePathFXPrefab"] = () => Template("PathStep", typeof(ParticleSystem)),
        ["temporalAudioSourcePrefab"] = () => Template("TemporalAudio", typeof(AudioSource), typeof(TemporalAudioSource)),
        ["IsNotDestructibleInGamePrefab"] = () => Template("IsNotDestructibleInGame", typeof(SpriteRenderer)),
        ["logEntryPrefab"] = LogEntry,
        ["textItemPrefab"] = () => Row("ConsoleLine", typeof(Text)),
        ["TextInfoSlotPrefab"] = TextRow,
        ["tutorialWindowPrefab"] = () => Row("Tutorial", typeof(UITutorialWindow)),
        ["uiAchievementPrefab"] = () => Row("Achievement", typeof(UIAchievement)),
        ["achievementDisplayPrefab"] = () => Row("AchievementRow", typeof(UIAchievementDisplay)),
        ["actionButtonPrefab"] = () => Row("ActionSlot", typeof(Button), typeof(CanvasGroup), typeof(UIActionBarSlot)),
        ["loadGameEntryPrefab"] = () => Row("SavedGame", typeof(Button), typeof(LoadGameEntry)),
        ["contextualTileMenuPrefab"] = () => Row("TileMenu", typeof(ContextualTileMenu)),
        ["contextualTileMenuOptionPrefab"] = () => Row("TileMenuOption", typeof(Button), typeof(ContextualTileMenuOption)),
        ["uiWorldMapEventPrefab"] = () => Row("WorldEvent", typeof(UIWorldEvent)),
        ["uiWorldMapEventChoicePrefab"] = () => Row("WorldEventChoice", typeof(UIWorldMapChoice)),
        ["impactPrefab"] = () => Row("Impact", typeof(UIWorldMapEventImpact)),
        ["rollIconPrefab"] = () => Row("Roll", typeof(UIWorldMapEventImpact)),
        ["levelUpEffectPrefab"] = () => Template("LevelUpFX", typeof(ParticleSystem)),
        ["fxTargetGOPrefab"] = () => Template("FXTarget"),
        ["draggableImagePrefab"] = () => Row("Dragged", typeof(Image)),
        ["uiItemHolderPrefab"] = () => ButtonRow("ItemRow", typeof(UIItemHolder)),
        ["uiMerchantItemHolderPrefab"] = () => ButtonRow("MerchantRow", typeof(UIMerchantItemHolder)),
        ["uiPickedItemItemHolderPrefab"] = () => ButtonRow("PickUpRow", typeof(UIPickUpItemHolder)),
        ["uiTalentGOPrefab"] = () => Row("TalentRow", typeof(Button), typeof(UITalent)),
        ["uiSpellGOPrefab"] = () => Row("SpellRow", typeof(Button), typeof(UISpell)),
        ["uiQuestGOPrefab"] = () => Row("QuestRow", typeof(Button), typeof(UIQuest)),
        ["uiQuestRequirementGOPrefab"] = () => Row("RequirementRow", typeof(UIQuestRequirement)),
        ["uiItemAdditionalInfoSlotPrefab"] = () => Row("InfoRow", typeof(UIItemAdditionalInfoSlot)),
        ["uiResistancePrefab"] = () => Row("ResistanceRow", typeof(UIResistance)),
        ["legendaryItemOptionPrefab"] = () => ButtonRow("LegendaryOption", typeof(UIAltarOfPowerArtefactOption)),
        ["legendaryOwnedItemOptionPrefab"] = () => ButtonRow("OwnedLegendaryOption", typeof(UIAltarOfPowerOwnedArtefactOption)),
        ["uiSpeedRunRecordPrefab"] = RecordRow,
        ["helpTopicPrefab"] = () => Row("HelpTopic", typeof(Button), typeof(UIInputActionHelpTopic)),
        ["uiSoulEnhancementPrefab"] = () => Row("SoulEnhancementRow", typeof(Button), typeof(UISoulEnhancement)),
        ["uiSupporterPrefab"] = () => Row("SupporterRow", typeof(UISupporter)),
        ["inputDetailPrefab"] = () => DetailRow(typeof(InputField)),
        ["dropdownDetailPrefab"] = () => DetailRow(typeof(Dropdown)),
        ["toggleDetailPrefab"] = () => DetailRow(typeof(Toggle)),
    };

    /// <summary>The quest-reward rows share one shape: an icon, which says what is rewarded, and a line.</summary>
    static Prefabs()
    {
        // Runs after all the static field initializers, so byField already holds the entries
        // above. Each lambda captures its own foreach variable, so agilityRewardPrefab labels its
        // icon from "agility" and xpRewardPrefab reads "XP".
        foreach (string reward in new[] { "strength", "agility", "constitution", "spellPower", "intelligence", "perception", "fate", "xp", "giveAnotherExploreTileQuest" })
            byField[reward + "RewardPrefab"] = () =>
            {
                GameObject row = Row("RewardRow", typeof(UIAttributeRewardItem));
                Ui.Label(row, "Icon", reward == "xp" ? "XP" : Wiring.Words(reward));
                return row;
            };
        byField["itemRewardPrefab"] = () => Row("ItemRewardRow", typeof(UIItemReward));
    }

    /// <summary>Sets every null prefab field of the game's behaviours under root to its template.</summary>
    public static void Fill(GameObject root)
    {
        // Only game behaviours are filled: components that are not MonoBehaviours, and Unity's own
        // from the GameObject assembly, are skipped. Fields are read one declared type at a time
        // up to MonoBehaviour, because DeclaredOnly with NonPublic is how the private fields of
        // base classes are reached.
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(GameObject).Assembly) continue;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A field is set only when its name has a builder and it holds no live object;
                    // an object already destroyed compares equal to null, so it is replaced too.
                    // Get runs before the field's type is checked.
                    if (!byField.ContainsKey(f.Name) || f.GetValue(c) is UnityEngine.Object o && o != null) continue;
                    GameObject template = Get(f.Name);
                    // A GameObject field gets the template itself, and a component-typed field
                    // gets that component from the template's root. A field of any other type is
                    // left as it was.
                    if (f.FieldType == typeof(GameObject)) f.SetValue(c, template);
                    else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, template.GetComponent(f.FieldType));
                }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name with no builder; Fill only asks for listed names.
    /// </summary>
    public static GameObject Get(string field)
    {
        if (!made.TryGetValue(field, out GameObject go) || go == null)
        {
            // The template is cached before Finish, so a nested Fill that asks for the same field
            // name gets this object back instead of building another.
            made[field] = go = byField[field]();
            Finish(go);
        }
        return go;
    }

    /// <summary>A template's remaining fields filled, and the prefabs it holds set.</summary>
    static void Finish(GameObject go)
    {
        // Wiring.Fill runs first, and Fill then sets the prefab fields that are still null after
        // it.
        Wiring.Fill(go, true);
        Fill(go);
    }

    static GameObject Template(string name, params Type[] components)
    {
        // Components are added in the order listed, each through Wiring.Add.
        GameObject go = Engine.CreateAsset(name);
        foreach (Type t in components) Wiring.Add(go, t);
        return go;
    }

    /// <summary>A UI template: laid out by a RectTransform, as everything on a canvas is.</summary>
    static GameObject Row(string name, params Type[] components) => Template(name, components.Prepend(typeof(RectTransform)).ToArray());

    /// <summary>A list row that is a button: its button and keyboard link fields are the row's own, as the row's code looks itself up through them.</summary>
    static GameObject ButtonRow(string name, Type row)
    {
        // Only public instance fields are looked at, since GetFields with no flags returns just
        // those. Each field of type Button or ButtonKeyboardNavegator is pointed at the component
        // of that type on the row itself.
        GameObject go = Row(name, typeof(Button), row);
        Component c = go.GetComponent(row);
        foreach (FieldInfo f in row.GetFields())
            if (f.FieldType == typeof(Button) || f.FieldType == typeof(ButtonKeyboardNavegator)) f.SetValue(c, go.GetComponent(f.FieldType));
        return go;
    }

    static GameObject Entity<TEntity, TBody>(string name) where TEntity : Entity where TBody : BaseBodyRenderer
    {
        GameObject go = Template(name, typeof(Rigidbody2D), typeof(BoxCollider2D));
        // Only the Player template gets the Player tag; every other entity is Untagged.
        go.tag = name == "Player" ? "Player" : "Untagged";
        TEntity entity = go.AddComponent<TEntity>();
        // blockingLayer is a mask with bit 9 set, so 1 << 9 gives 512.
        entity.blockingLayer = 1 << BlockingLayer;
        // The body is built on a child object and given the entity as its owner, and the entity
        // keeps the body as its bodyHandler, so each side can reach the other.
        TBody body = Body<TBody>(Wiring.Child(go, "Body"), entity);
        entity.bodyHandler = body;
        GameObject texts = Wiring.Child(go, "WorldTexts");
        entity.uiDynamicWorldTextGroup = texts.AddComponent<UIDynamicWorldTextGroup>();
        // The text group reports back to its own entity through informer.
        entity.uiDynamicWorldTextGroup.informer = entity;
        return go;
    }

    /// <summary>A body: its sprite (an object of its own, which a shapeshift hides), an anchor for each body part, and the entity it belongs to.</summary>
    static TBody Body<TBody>(GameObject bodyGO, Entity owner) where TBody : BaseBodyRenderer
    {
        // The body template built from byField passes a null owner, so that body belongs to no
        // entity until something sets one.
        TBody body = bodyGO.AddComponent<TBody>();
        body.bodyRenderer = Wiring.Child(bodyGO, "Sprite").AddComponent<SpriteRenderer>();
        body.owner = owner;
        // One child per BodyPart.Id value, named after the id and each with a SpriteRenderer of
        // its own, so every part can show its own sprite.
        body.bodyParts = Enum.GetValues<BodyPart.Id>().Select(id => new BaseBodyRenderer.BodyPartStruct { bodyPartId = id, bodyPartGO = Wiring.Child(bodyGO, id.ToString()) }).ToArray();
        foreach (var part in body.bodyParts) part.bodyPartGO.AddComponent<SpriteRenderer>();
        return body;
    }

    /// <summary>A board's row, whose timed-mode and Twitch marks start hidden and show for a record that has them.</summary>
    static GameObject RecordRow()
    {
        GameObject go = Row("RecordRow", typeof(UISpeedRunRecord));
        UISpeedRunRecord row = go.GetComponent<UISpeedRunRecord>();
        row.timedModeGO = Wiring.Child(go, "Timed Mode", false);
        // Each mark is a label under its hidden child, so it shows only when the row turns that
        // child on.
        Ui.Label(row.timedModeGO, "Mark", "(timed)");
        row.twitchGO = Wiring.Child(go, "Twitch", false);
        Ui.Label(row.twitchGO, "Mark", "(Twitch)");
        return go;
    }

    /// <summary>An item bag: its sprite, outline and collider (the mouse hovers it), and its tooltip, a hidden child listing what lies there.</summary>
    static GameObject ItemBagTemplate()
    {
        GameObject go = Template("ItemBag", typeof(SpriteRenderer), typeof(Outline), typeof(BoxCollider2D), typeof(ItemBag));
        // The tooltip component sits on its own hidden child, so showing the tooltip does not hide
        // the bag.
        go.GetComponent<ItemBag>().itemsTooltip = Wiring.Child(go, "Tooltip", false).AddComponent<ItemOnFloorTooltip>();
        return go;
    }

    static GameObject HpBar()
    {
        // The root holds nothing but the Bar child, which carries both the sprite and the
        // InGameHPBar.
        GameObject go = Template("HPBar");
        GameObject bar = Wiring.Child(go, "Bar");
        bar.AddComponent<SpriteRenderer>();
        bar.AddComponent<InGameHPBar>();
        return go;
    }

    /// <summary>A tile: its fog and explored renderers, its action animator and target square; a world-map tile also its
    /// sight-blocking terrain, exploration amount, spreading shadow and quest icon, hidden.</summary>
    static GameObject TileTemplate(Type tileType)
    {
        // The tile component is added by type, so one builder serves both Tile and WorldMapTile;
        // the root's SpriteRenderer is added first.
        GameObject go = Template(tileType.Name, typeof(SpriteRenderer));
        var tile = (Tile)go.AddComponent(tileType);
        GameObject animatorGO = Wiring.Child(go, "Action");
        animatorGO.AddComponent<SpriteRenderer>();
        tile.actionAnimator = animatorGO.AddComponent<Animator>();
        tile.unexploredRender = Wiring.Child(go, "Unexplored").AddComponent<SpriteRenderer>();
        tile.exploredRenderer = Wiring.Child(go, "Explored").AddComponent<SpriteRenderer>();
        tile.targetSquare = Wiring.Child(go, "Target", false);
        tile.targetSquare.AddComponent<SpriteRenderer>();
        if (tile is WorldMapTile mapTile)
        {
            mapTile.lightBlocker = Wiring.Child(go, "Light Blocker", false);
            // The light blocker goes on BlockingLayer so that it falls under the entities' mask;
            // its collider is what that layer's checks hit.
            mapTile.lightBlocker.layer = BlockingLayer;
            mapTile.lightBlocker.AddComponent<BoxCollider2D>();
            mapTile.explorationAmountGO = Wiring.Child(go, "Explored Amount", false);
            Wiring.Child(mapTile.explorationAmountGO, "Text").AddComponent<Text>();
            mapTile.shadowForming = Wiring.Child(go, "Shadow", false);
            mapTile.questIcon = Wiring.Child(go, "Quest", false).AddComponent<QuestIcon>();
            // The quest icon links back to the tile it belongs to.
            mapTile.questIcon.parent = mapTile;
        }
        return go;
    }

    /// <summary>
    /// Unlike the byField templates, this is not cached: each call builds and finishes a new floor,
    /// and the floor draws with the root's own SpriteRenderer.
    /// </summary>
    public static GameObject Floor(string name, FloorConfiguration.Id config, Temperature.Id temperature, bool obstruction = false)
    {
        GameObject go = Template(name, typeof(SpriteRenderer));
        TileFloor floor = go.AddComponent<TileFloor>();
        floor.floorRenderer = go.GetComponent<SpriteRenderer>();
        floor.floorConfigId = config;
        floor.floorTemperatureId = temperature;
        floor.floorIsAnObstruction = obstruction;
        Finish(go);
        return go;
    }

    /// <summary>An obstruction that blocks sight: a wall with its sprite pieces, a fence, or a simple one.</summary>
    public static GameObject Obstruction(Type type, bool blocksLight)
    {
        GameObject go = Template(type.Name, typeof(BoxCollider2D), typeof(SpriteRenderer));
        // Every obstruction goes on BlockingLayer. doesNotBlockLight stores the inverse of
        // blocksLight, so passing false makes a see-through obstruction.
        go.layer = BlockingLayer;
        var o = (Obstruction)go.AddComponent(type);
        o.doesNotBlockLight = !blocksLight;
        if (o is Wall wall)
        {
            GameObject piece = Template("WallPiece", typeof(SpriteRenderer));
            // The chained assignment gives all five container fields one and the same one-element
            // array holding one piece template.
            wall.topWallContainers = wall.rightWallContainers = wall.bottomWallContainers = wall.leftWallContainers = wall.columnWallContainers = new[] { piece };
            wall.dungeonBehind = Wiring.Child(go, "Behind", false);
        }
        else if (o is GrasslandObstacle obstacle) obstacle.obstructionOptions = new[] { Template("Tree", typeof(SpriteRenderer)) };
        else if (o is Fence fence)
        {
            GameObject piece = Template("FencePiece", typeof(SpriteRenderer));
            fence.horizontalContainers = fence.verticalContainers = new[] { piece };
            fence.dungeonBehind = Wiring.Child(go, "Behind", false);
        }
        Finish(go);
        return go;
    }

    public static GameObject DoorTemplate(Door.DoorGraphics graphics)
    {
        GameObject go = Template("Door" + graphics, typeof(BoxCollider2D), typeof(AudioSource), typeof(Outline));
        // The door root is on BlockingLayer; isSpecial is true only for Special graphics.
        go.layer = BlockingLayer;
        Door door = go.AddComponent<Door>();
        door.doorGraphics = graphics;
        door.isSpecial = graphics == Door.DoorGraphics.Special;
        door.idleRenderer = Wiring.Child(go, "Idle").AddComponent<SpriteRenderer>();
        // The animation child starts hidden, and the door keeps both its transform and its
        // Animator.
        GameObject anim = Wiring.Child(go, "Animation", false);
        door.animatorTransform = anim.transform;
        door.animator = anim.AddComponent<Animator>();
        Finish(go);
        return go;
    }

    public static GameObject LevelChangeTemplate(LevelChange.LvlChangeType type)
    {
        GameObject go = Template("Exit" + type);
        // Only FinalPortal gets ActivableLevelChange, and only that kind gets the hidden Open
        // child below.
        LevelChange exit = type == LevelChange.LvlChangeType.FinalPortal ? go.AddComponent<ActivableLevelChange>() : go.AddComponent<LevelChange>();
        exit.lvlChangeType = type;
        exit.goingDownRenderer = Wiring.Child(go, "Down");
        exit.goingUpRenderer = Wiring.Child(go, "Up");
        exit.goingDownRenderer.AddComponent<SpriteRenderer>();
        exit.goingUpRenderer.AddComponent<SpriteRenderer>();
        if (exit is ActivableLevelChange portal)
        {
            portal.activatedGO = Wiring.Child(go, "Open", false);
            portal.activatedGO.AddComponent<SpriteRenderer>();
        }
        Finish(go);
        return go;
    }

    /// <summary>A trap of the given kind: its level, trigger chance and effect are the trap's game data.</summary>
    public static T TrapTemplate<T>(Trap.Id id, int level, float triggerChance, TalentRepository.TalentId effect, SpellTemplate.Id spell = SpellTemplate.Id.None, int effectLevel = 1) where T : Trap
    {
        // The template is named after the trap id. castsSpell is true exactly when a spell other
        // than None is given.
        GameObject go = Template(id.ToString());
        T trap = go.AddComponent<T>();
        trap.id = id;
        trap.trapLevel = level;
        trap.triggerChance = triggerChance;
        trap.effectId = effect;
        trap.castsSpell = spell != SpellTemplate.Id.None;
        trap.spellId = spell;
        trap.effectLevel = effectLevel;
        // Each of the three visual fields is looked up by name on Trap and set to a hidden child
        // of the same name with a renderer. A renamed field makes GetField return null and
        // SetValue throw.
        foreach (string visual in new[] { "triggeredVisualGO", "activeVisualGO", "activatedVisualGO" })
        {
            GameObject v = Wiring.Child(go, visual, false);
            v.AddComponent<SpriteRenderer>();
            typeof(Trap).GetField(visual).SetValue(trap, v);
        }
        Finish(go);
        return trap;
    }

    /// <summary>An interactable with the animator its kind plays: a lever's, a plate's or a chest's states; one that reacts
    /// to what steps onto it (OnTriggerEnter2D) with a trigger collider over its tile.</summary>
    public static GameObject Interactable(TileInteractable.Id id, Type type, Action<TileInteractable> setUp = null)
    {
        GameObject go = Template(id.ToString(), typeof(AudioSource));
        var interactable = (TileInteractable)go.AddComponent(type);
        // A trigger collider is added only when GetMethod finds an instance OnTriggerEnter2D on
        // the type.
        if (type.GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null)
            go.AddComponent<BoxCollider2D>().isTrigger = true;
        GameObject animated = Wiring.Child(go, "Animated");
        Animator animator = animated.AddComponent<Animator>();
        animated.AddComponent<SpriteRenderer>();
        SpriteRenderer still = Wiring.Child(go, "Still").AddComponent<SpriteRenderer>();
        // Each of the three known kinds gets the animator, the still renderer and a controller.
        // Any other type keeps its bare animator and renderer. setUp runs after this and before
        // Finish.
        switch (interactable)
        {
            case Lever lever:
                lever.animator = animator;
                lever.noneAnimatorSpriteRenderer = still;
                // A lever starts at LeverUp, and StartsDown moves it straight to LeverDown.
                // PullLever enters PullingDown or PullingUp, and each of those leads after 0.4 to
                // the opposite rest state.
                animator.runtimeAnimatorController = Controller("LeverUp", new LeverInitialState(), ("LeverUp", "StartsDown", 0, "LeverDown"),
                    ("LeverUp", "PullLever", 0, "PullingDown"), ("PullingDown", null, 0.4f, "LeverDown"),
                    ("LeverDown", "PullLever", 0, "PullingUp"), ("PullingUp", null, 0.4f, "LeverUp"));
                break;
            case Chest chest:
                chest.animator = animator;
                chest.noneAnimatorSpriteRenderer = still;
                animator.runtimeAnimatorController = Controller("Idle", new ChestInitialState(), ("Idle", "ToggleState", 0, "Toggling"), ("Toggling", null, 0.4f, "Idle"));
                break;
            case PresurePlateTrigger plate:
                plate.animator = animator;
                plate.noneAnimatorSpriteRenderer = still;
                // The plate gets no state behaviour; it starts at PlateDown, and StartsUnpressed
                // moves it to PlateUp.
                animator.runtimeAnimatorController = Controller("PlateDown", null, ("PlateDown", "StartsUnpressed", 0, "PlateUp"),
                    ("PlateDown", "PlateSwitch", 0, "Rising"), ("Rising", null, 0.3f, "PlateUp"),
                    ("PlateUp", "PlateSwitch", 0, "Sinking"), ("Sinking", null, 0.3f, "PlateDown"));
                break;
        }
        setUp?.Invoke(interactable);
        Finish(go);
        return go;
    }

    /// <summary>
    /// Each tuple gives from, trigger, exit time and to, which are passed to a Transition as they
    /// are.
    /// </summary>
    public static RuntimeAnimatorController Controller(string idle, StateMachineBehaviour onIdle, params (string from, string trigger, float exit, string to)[] transitions)
    {
        var c = new RuntimeAnimatorController { defaultState = idle };
        foreach (var t in transitions) c.transitions.Add(new RuntimeAnimatorController.Transition(t.from, t.trigger, t.exit, t.to));
        if (onIdle != null)
            foreach (string state in transitions.Select(t => t.to).Append(idle).Where(s => !s.Contains("ing")).Distinct())
                c.behaviours[state] = new List<StateMachineBehaviour> { onIdle };
        return c;
    }

    /// <summary>A special effect of its kind: a projectile, a blast or a lightning line, else the plain one.</summary>
    public static BaseSpecialEffect Effect(BaseSpecialEffect.Id id, Type type)
    {
        GameObject go = Template(id.ToString(), typeof(SpriteRenderer), typeof(AudioSource));
        var fx = (BaseSpecialEffect)go.AddComponent(type);
        fx.id = id;
        // Every effect lives 0.5 and has a 0.5-long clip; its only renderer is the root's sprite.
        fx.maxTTL = 0.5f;
        fx.renderers = new Renderer[] { go.GetComponent<SpriteRenderer>() };
        fx.effect = go.AddComponent<Animation>();
        fx.effect.clip = new AnimationClip { length = 0.5f };
        if (fx is ProjectilHaloFX projectile)
        {
            projectile.speed = 15f;
            projectile.destroyOnHitInmediate = true;
        }
        // A lightning effect also gets its own LineRenderer on the root.
        if (fx is LightningEffect lightning) lightning.line = go.AddComponent<LineRenderer>();
        Finish(go);
        return fx;
    }

    static GameObject LogEntry()
    {
        GameObject go = Row("LogEntry", typeof(Text), typeof(LayoutElement));
        // The LayoutElement gives each log entry a minimum height of 20 in its layout.
        go.GetComponent<LayoutElement>().minHeight = 20;
        return go;
    }

    static GameObject TextRow()
    {
        GameObject go = Row("TextRow");
        Wiring.Child(go, "Text").AddComponent<Text>();
        return go;
    }

    static GameObject DetailRow(Type field)
    {
        GameObject go = Row("Detail");
        Wiring.Child(go, "Label").AddComponent<Text>();
        // The control sits on a child named after its type, for example "Toggle", beside the Label
        // child.
        Wiring.Add(Wiring.Child(go, field.Name), field);
        return go;
    }

    /// <summary>The method a row calls when its button is clicked, by the row's type (an inventory row takes the click itself).</summary>
    static readonly Dictionary<Type, string> rowClicks = new Dictionary<Type, string>
    {
        [typeof(LoadGameEntry)] = "Click", [typeof(UIActionBarSlot)] = "Click", [typeof(ContextualTileMenuOption)] = "Click",
        [typeof(UIMerchantItemHolder)] = "Click", [typeof(UIPickUpItemHolder)] = "SelectItem",
        [typeof(UITalent)] = "Click", [typeof(UISpell)] = "Click", [typeof(UIQuest)] = "Click", [typeof(UISoulEnhancement)] = "Click",
        [typeof(UIAltarOfPowerArtefactOption)] = "ClickOption", [typeof(UIAltarOfPowerOwnedArtefactOption)] = "ClickOption", [typeof(UIInputActionHelpTopic)] = "ChangeKeyBinding",
        [typeof(UIItemCategoryButton)] = "ShowItemCategory",
    };

    /// <summary>The buttons the instantiated windows hold, and the method each calls.</summary>
    static readonly Dictionary<Type, string[]> windowButtons = new Dictionary<Type, string[]>
    {
        [typeof(UITutorialWindow)] = new[] { "Close" }, [typeof(UIWorldEvent)] = new[] { "Close" },
        [typeof(UIWorldMapChoice)] = new[] { "Ok", "Close" },
    };

    /// <summary>
    /// The buttons of rows and popups call the object they belong to, as the prefab's click events do; Instantiate
    /// here copies no listeners, so each new one is wired when a command has run, before the next can click it. A
    /// merchant's row, which shows only the item's picture and count, gets its picture's name as a label.
    /// </summary>
    public static void WireInstances()
    {
        // Every active MonoBehaviour is visited after each command, but wired lets each object
        // through only once, so listeners are never added twice. FindObjectsOfType skips inactive
        // objects, so a hidden row is wired at the first settle after it shows.
        foreach (MonoBehaviour row in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (!wired.Add(row)) continue;
            if (rowClicks.TryGetValue(row.GetType(), out string click))
            {
                // A row without a Button gets one. The listener calls the named method on the row
                // itself, and CreateDelegate throws if that method does not exist or takes
                // parameters.
                Button button = row.GetComponent<Button>() ?? (Button)Wiring.Add(row.gameObject, typeof(Button));
                button.onClick.AddListener(new UnityEngine.Events.UnityAction((Action)Delegate.CreateDelegate(typeof(Action), row, click)));
            }
            // Each slot is renamed from its hotkey text, so a slot whose hotkey text is "1"
            // becomes "Slot 1".
            if (row is UIActionBarSlot slot) slot.name = "Slot " + slot.hotKeyText.text;
            if (row is LoadGameEntry entry)
            {
                // A saved-game entry is renamed after its character, and its backup button gets a
                // localized label and its click handler.
                entry.name = entry.characterName;
                Text label = entry.overrideWithBackupBtn.GetComponentInChildren<Text>(true);
                label.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ui.mainMenu.restoreBackup");
                label.gameObject.AddComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = "ui.mainMenu.restoreBackup";
                entry.overrideWithBackupBtn.onClick.AddListener(entry.OverrideWithBackup);
            }
            if (row is UIMerchantItemHolder stock && stock.itemImage.sprite != null)
                Ui.Label(row.gameObject, "Icon", stock.itemImage.sprite.name).transform.SetSiblingIndex(0);
            if (row is UITutorialWindow tutorial)
            {
                tutorial.manualBtn.GetComponentInChildren<Text>(true).text = "Manual";
                tutorial.manualBtn.onClick.AddListener(tutorial.OpenManual);
                tutorial.disableTutorial.GetComponentInChildren<Text>(true).text = "Disable Tutorial";
            }
            // Each listed method gets a button on the window, labelled with the words Wiring.Words
            // makes from the method name.
            if (windowButtons.TryGetValue(row.GetType(), out string[] methods))
                foreach (string method in methods)
                    Ui.Button(row.gameObject, Wiring.Words(method), new UnityEngine.Events.UnityAction((Action)Delegate.CreateDelegate(typeof(Action), row, method)));
        }
        // Destroyed objects compare equal to null and are dropped here, so the set does not keep
        // every closed window.
        wired.RemoveWhere(r => r == null);
    }

    /// <summary>
    /// Every object already wired, kept across calls so that later commands skip it.
    /// </summary>
    static readonly HashSet<MonoBehaviour> wired = new HashSet<MonoBehaviour>();
}
