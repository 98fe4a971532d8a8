/*
 * Serialized description of a level transition. InstantiateLevelChange looks up the source and
 * target levels in the current campaign's world info and has the level generator create the
 * LevelChange. FillLevelChange then copies the flags and locations onto it, and subclasses can
 * override either virtual step.
 */
using UnityEngine;

[System.Serializable]
public class JsonLevelChange
{
    public string sourceLevelId;
    public string targetLevelId;

    public Coordinates location;

    public Coordinates targetLocation;

    public bool wasVisetedByPlayer;

    public bool drawOnTopOfPlayer;

    public LevelChange.LvlChangeType renderType;

    public bool ignoreLevelChangeTargetLocation;

    public virtual LevelChange InstantiateLevelChange(Tile location)
    {
        LevelChange levelChange = null;
        var sourceLevelInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(sourceLevelId);

        var targetLevelInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(targetLevelId);

        // Only the target is checked; a missing target logs an error and returns null, so callers
        // must handle null.
        if(targetLevelInfo != null)
        {
            levelChange = GameManager.instance.levelManager.levelGenerator.CreateLevelChange(sourceLevelInfo, targetLevelInfo,
                location, renderType, targetLocation, drawOnTopOfPlayer);
            FillLevelChange(levelChange, location);
        }
        else
        {
            Debug.LogError("Could not find level " + targetLevelId);
        }

        return levelChange;
    }

    protected virtual void FillLevelChange(LevelChange levelChange, Tile location)
    {
        if (ignoreLevelChangeTargetLocation)
        {
            levelChange.SetIgnoreLevelChangeTargetLocation();
        }

        levelChange.wasVisetedByPlayer = wasVisetedByPlayer;
        levelChange.drawOnTopOfPlayer = drawOnTopOfPlayer;
        // The tile comes from the parameter, while targetLocation comes from the serialized field.
        levelChange.tile = location;
        levelChange.targetLocation = targetLocation;
    }
}
