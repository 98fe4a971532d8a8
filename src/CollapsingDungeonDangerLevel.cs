/// <summary>
/// Runs a collapse event in two phases. On a tick with nothing pending, a roll against
/// chanceOfCollapseOnTick may pick a random share of wall-free tiles, play warnings on them and
/// stop the player's continuous action. On the next tick those tiles collapse and any entity on
/// them takes blunt damage, after which the pending list is cleared. Entities therefore get exactly
/// one tick to leave a warned tile.
/// </summary>
public class CollapsingDungeonDangerLevel : BaseEventfullLevelConfiguration {

    /// <summary>
    /// Passed to armor mitigation so boulder hits are treated as blunt damage.
    /// </summary>
    public static readonly System.Collections.Generic.HashSet<WeaponType.DamageType> BOULDER_DAMAGE_TYPE = new System.Collections.Generic.HashSet<WeaponType.DamageType>(new WeaponType.DamageType[] {
        WeaponType.DamageType.BLUNT
    });

    /// <variables> ____________________________________________________________________________________________________ </variables> ///

    private float chanceOfCollapseOnTick;
    private float avgCollapsing;
    private float collapsingVariation;

    /// <summary>
    /// Null means no collapse is pending; a list is only held between the warning tick and the
    /// collapse tick.
    /// </summary>
    private System.Collections.Generic.List<Tile> tilesCollapsing;

    /// <constructors constructors="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </constructors> ///

    public CollapsingDungeonDangerLevel() : base(Type.CollapsingDungeon) {

    }

    public CollapsingDungeonDangerLevel WithCollapsingConfiguration(float chanceOfCollapse, float avgCollapsing, float collapsingVariation) {
        this.chanceOfCollapseOnTick = chanceOfCollapse;
        this.avgCollapsing = avgCollapsing;
        this.collapsingVariation = collapsingVariation;
        return this;
    }

    /// <logic logic="minimumBerserkerArmor"> ____________________________________________________________________________________________________ </logic> ///

    public override void TickTime(Level level) {
        if (tilesCollapsing != null) {
            GameManager.instance.audioManager.PlayRandomSFXAt(GameManager.instance.audioManager.dungeonCollapsingAudio, GameManager.instance.player.tile, 0.6f);
            SmartCamera.Shake(2f, 0.2f);
            foreach (Tile tileToCollapse in tilesCollapsing) {
                tileToCollapse.PlayCollapseAnimation(UnityEngine.Random.Range(0f, 0.8f));
                if (tileToCollapse.HasEntity()) {
                    int unused;
                    // The count passed to the dice is 1 + floor(dangerLevel × 0.65); for example,
                    // danger 5 gives 1 + floor(3.25) = 4.
                    int damageDealt = Dice.RollSeveral(Dice.d4.X(1 + UnityEngine.Mathf.FloorToInt(level.GetCorrespondingLevelMetaInfo().dungeonDangerLevel * 0.65f)));
                    // Block and armor reduce the roll before hit points are lowered; the out value
                    // is discarded.
                    damageDealt = tileToCollapse.entity.MitigateWithBlockAndArmor(damageDealt, out unused, BOULDER_DAMAGE_TYPE, null, null);
                    tileToCollapse.entity.ReduceHitPoints(null, DamageType.Physical, damageDealt, 0, false, WeaponType.DamageType.BLUNT);
                }
            }
            // Clearing the list lets a later tick roll for a new warning.
            tilesCollapsing = null;
        } else {
            if (UnityEngine.Random.value < chanceOfCollapseOnTick) {
                GameManager.instance.audioManager.PlayRandomSFXAt(GameManager.instance.audioManager.dungeonCollapsingAudio, GameManager.instance.player.tile, 0.3f);
                SmartCamera.Shake(2f, 0.1f);
                int free = level.GetWallFreeTiles().Count;
                // Example: avg 0.1 with variation 0.05 gives a share between 0.05 and 0.15, so 200
                // free tiles yield 10 to 30 collapsing tiles.
                float collapsingPercentage = UnityEngine.Random.Range((avgCollapsing - collapsingVariation), (avgCollapsing + collapsingVariation));
                int tilesToCollapse = UnityEngine.Mathf.RoundToInt(free * collapsingPercentage);
                tilesCollapsing = level.GetRandomFreeTilesWithoutWalls(tilesToCollapse);
                foreach (Tile tileToCollapse in tilesCollapsing) {
                    tileToCollapse.PlayCollapseWarningAnimation(UnityEngine.Random.Range(0f, 0.8f));
                }
                // The player's continuous action is stopped so the player can react to the warning
                // before the collapse tick.
                GameManager.instance.player.StopContinuesAction();
            }
        }
    }
}
