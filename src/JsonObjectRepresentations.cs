/*
 * Plain data holders: seven attribute scores, and enemy-specific fields such as summoner links,
 * the champion template and the last stealthed tile, layered on top of JsonEntity.
 */
using UnityEngine;

public class JsonAttributes
{
    public int strenght;
    public int constitution;
    public int agility;
    public int intelligence;
    public int magic;
    public int perception;
    public int luck;
}

public class JsonEnemy : JsonEntity
{
    public string renderResourcePath;
    public NPCTemplate.Id npcTemplateId;
    public bool isEditorTemplate;
    public bool hasLastStealthedTile;

    public int lastStealthedTileX;
    public int lastStealthedTileY;

    public float summonerSpellPowerInfluence;
    public int summonerUniqueId;
    public bool summonsDieOnSummmonerDeath;
    public ChampionTemplate championTemplate;

    public int friendlyDamageAcomulatedByPlayer;
}
