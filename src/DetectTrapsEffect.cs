/// <summary>
/// Makes an entity discover traps on the tiles it can see, checked on every tick. The fromItem flag
/// decides whether the tick also ages the effect through the base class. The flag is saved
/// alongside the base fields in the nested JSON class.
/// </summary>
public class DetectTrapsEffect : BaseTemporalModifier {
    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.DetectsTraps };

    private bool fromItem;

    public DetectTrapsEffect(int timeToLive, ModifierId modifierId, bool fromItem) : base(StatusEffect.Id.DetectsTraps, timeToLive, 1, modifierId) {
        this.fromItem = fromItem;
    }

    protected DetectTrapsEffect(JsonDetectTrapsEffect json) : base(json) {
        if (json != null) {
            this.fromItem = json.fromItem;
        }
    }

    public override void TickStacks(Entity entity) { //Remove old stacks.
        // Only item-granted effects call the base tick, so the others are not aged here.
        if (fromItem) {
            base.TickStacks(entity);
        }

        // Each trap is registered once per entity, so a later tick skips it. The message goes only
        // to players, and only for traps not yet triggered.
        foreach (Tile vT in entity.canView) {
            if (vT.HasTrap() && !vT.trap.WasDiscoveredBy(entity)) {
                vT.trap.AddEntityThatKnows(entity); //Mark this trap as discovered by this entity
                if(entity is Player && !vT.trap.WasTriggered()) {
                    entity.uiDynamicWorldTextGroup.GenericInform(Trap.I18N_DISCOVERED);
                }
            }
        }
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ITemporalModifier Instantiate() {
        return new DetectTrapsEffect(timeToLive, modifierId, fromItem);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonDetectTrapsEffect(this);
    }

    public class JsonDetectTrapsEffect : JsonBaseTemporalModifier {
        public bool fromItem;

        public JsonDetectTrapsEffect() { }

        public JsonDetectTrapsEffect(DetectTrapsEffect modifier) : base(modifier) {
            if (modifier != null) {
                this.fromItem = modifier.fromItem;
            }
        }

        public override BaseModifier BuildOriginal() {
            return new DetectTrapsEffect(this);
        }
    }
}
