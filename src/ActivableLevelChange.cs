/*
 * A level-change portal that opens only once enough levers are on. Levers report through
 * LeverWasActivated, which records each lever tile's state and then swaps between the activated
 * object and the normal renderer. TryToChangeLevel defers to the base transition only while the
 * count of active levers meets openingCounterObjective; otherwise it shows a closed-portal
 * message. The nested JSON type carries the objective so it survives save and load.
 */
using SmartLocalization;
using UnityEngine;

public class ActivableLevelChange : LevelChange, IActivableByLever {
    private static readonly string I18N_PORTAL_CLOSED = "final.portal.closed";

    public int openingCounterObjective;
    protected int openingCounter;
    /// <summary>
    /// Holds the last reported state for each lever tile; a tile that reports again overwrites its
    /// entry, so each lever counts once.
    /// </summary>
    protected System.Collections.Generic.Dictionary<Tile, bool> leversActive;
    public GameObject activatedGO;

    public class JsonActivableLevelChange : JsonLevelChange {
        public int openingCounterObjective;

        public override LevelChange InstantiateLevelChange(Tile location) {
            return base.InstantiateLevelChange(location);
        }

        protected override void FillLevelChange(LevelChange levelChange, Tile location) {
            base.FillLevelChange(levelChange, location);
            ((ActivableLevelChange)levelChange).openingCounterObjective = openingCounterObjective;
        }
    }


    private void Awake() {
        leversActive = new System.Collections.Generic.Dictionary<Tile, bool>();
        wasVisetedByPlayer = false;
        boxCollider = GetComponent<BoxCollider2D>();
    }

    public void LeverWasActivated(Tile leverLocation, bool leverStateIsActive) {
        if (!leversActive.ContainsKey(leverLocation)) {
            leversActive.Add(leverLocation, leverStateIsActive);
        } else {
            leversActive[leverLocation] = leverStateIsActive;
        }

        // The visuals are recomputed after every report. With an objective of 2, lever A on and
        // lever B off gives 1 of 2, so Deactivate runs; when B turns on the count is 2 and
        // Activate runs.
        if (IsActive()) {
            Activate();
        } else {
            Deactivate();
        }
    }

    public bool IsActive() {
        int totalActive = 0;
        foreach (bool leverIsActive in leversActive.Values) {
            if (leverIsActive) totalActive++;
        }
        // With an objective of 0 this is true even before any lever has reported.
        return totalActive >= openingCounterObjective;
    }

    protected void Activate() {
        activatedGO.SetActive(true);
        specificRenderer.SetActive(false);
    }

    protected void Deactivate() {
        activatedGO.SetActive(false);
        specificRenderer.SetActive(true);
    }

    public override bool TryToChangeLevel(Player p) {
        if (IsActive()) {
            return base.TryToChangeLevel(p);
        } else {
            p.uiDynamicWorldTextGroup.GenericInform(I18N_PORTAL_CLOSED);
            return false;
        }

    }


    public override JsonLevelChange GetJson() {
        // The subtype is created here so that the as-cast in FillJson yields a non-null object.
        var json = new JsonActivableLevelChange();
        FillJson(json);
        return json;
    }

    protected override void FillJson(JsonLevelChange jsonLevelChange) {
        base.FillJson(jsonLevelChange);
        (jsonLevelChange as JsonActivableLevelChange).openingCounterObjective = openingCounterObjective;
    }
}
