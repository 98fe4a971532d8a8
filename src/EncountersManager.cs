/*
 * Rolls for a random encounter when an actor is on a world-map tile and, when one is chosen, moves
 * the player into that encounter's level. EncounterCheck returns the chosen encounter or null.
 * LoadEncounter is then given that encounter to clear queues, save, switch scene, place the actor
 * and re-center the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class EncountersManager
{
    public static readonly float ROAD_ENCOUNTER_MODIFIER = 0.2f;
    public EncountersManager(){}

    public static Encounter EncounterCheck(Entity actor, WorldMapTile tile){
        WorldMetaInfo worldMetaInfo = GameManager.instance.GetWorldMetaInfo();
        float encounterChance = worldMetaInfo.GetEncounterChancesByTemperatureAndTerrain(tile.tileFloor.GetFloorTemperature(), tile.tileFloor.GetFloorConfiguration());
        // Fate lowers the chance and a road cuts it to a fifth: a base of 0.10 with fate influence
        // 0.25 gives 0.10 × 0.75 = 0.075, and 0.015 on a road.
        float encounterModifiedChances =  encounterChance * (1 - Formulas.GetFateInfluence(actor));
        if(tile.HasRoad()){
            encounterModifiedChances *= ROAD_ENCOUNTER_MODIFIER;
        }

        // Random.value lies in [0, 1], so a chance of 0 or less never triggers and a chance of 1
        // or more always does.
        if(Random.value < encounterModifiedChances){
            List<Encounter> possibleEncounters = EncountersRepository.GetPosibleEncounters(tile.tileFloor.GetFloorTemperature(), tile.tileFloor.GetFloorConfiguration());
            if(possibleEncounters != null && possibleEncounters.Count > 0){
                // Candidates come from the tile's temperature and terrain; the days since game
                // start are given to the generator as the level.
                Encounter selectedEncounter = WeightedRandomGenerator<Encounter>.Generate(possibleEncounters, GameManager.instance.GetTimeInDaysSinceGameStart());
                return selectedEncounter;
            }
        }
        // Null also results when the roll succeeds but no candidate encounter exists for the tile.
        return null;
    }

    public static Tile LoadEncounter(Player actor, Encounter encounter){
        // Pending moves and action results are cleared, so none of them run after the scene
        // change.
        actor.ClearMovementQueue(actor.GetUniqueId());
        actor.ClearActionResultsQueue();
        
        GameManager.instance.gameSaver.SaveGame(GameManager.instance.currentGameInfo); //save progress before leaving main map
        GameManager.instance.LoadScene(encounter.GetLevelTemplate().id, actor.tile, GameManager.instance.GetCurrentLevel().levelId, true);
        // After the load, the actor's transform is snapped to its tile coordinates before line of
        // sight and the camera are updated.
        actor.transform.position = new Vector3(actor.tile.x, actor.tile.y, 0f);
        actor.UpdateLoS();
        
        Camera.main.GetComponent<SmartCamera>().GoToTargetInmediate();
        Camera.main.GetComponent<SmartCamera>().Center();
        
        return actor.tile;
    }

    
}
