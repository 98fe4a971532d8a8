/*
 * Keeps a pool of soul projectile effects flying across the current level toward exits that go
 * deeper, and only in the Prelude campaign. Start switches the component off for any other
 * campaign. Each Update tops the pool up to a target count and destroys the tracked effects when
 * the level id changes. CreateSoul launches one effect from a random tile toward the nearest
 * deeper exit and registers DecSoulAmount as its callback, which lowers the count and drops the
 * effect from the set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoulsManager : MonoBehaviour {

    public int amountOfSoulsAtAllTime = 12;

    private int currentAmountOfSouls;
    private string cLevelId;

    private HashSet<GameObject> currentSouls;


	// Use this for initialization
	void Start () {
        this.currentAmountOfSouls = 0;
        // The "none" value makes the first Update treat the loaded level as a change.
        cLevelId = "none";
        if(GameManager.instance.campaign != Campaign.Prelude) {
            this.gameObject.SetActive(false);
        } else {
            currentSouls = new HashSet<GameObject>();
        }
    }

    void Update() {
        if(!GameManager.instance.inEditorMode) {
            Level l = GameManager.instance.GetCurrentLevel();
            if(!l.levelId.Equals(cLevelId)) {
                cLevelId = l.levelId;
                if(currentSouls != null) {
                    foreach(GameObject go in currentSouls) {
                        GameObject.Destroy(go);
                    }
                    currentSouls.Clear();
                }
            }

            // The target grows with depth. With the default 12 and dungeonDepth 5, 12 + 2.5 =
            // 14.5, and Mathf.RoundToInt rounds halves to even, which gives 14.
            int totalSouls = Mathf.RoundToInt(amountOfSoulsAtAllTime + (l.GetCorrespondingLevelMetaInfo().dungeonDepth * 0.5f));
            // CreateSoul adds nothing when no deeper exit exists, so this check keeps the while
            // loop from spinning forever.
            if(this.currentAmountOfSouls < totalSouls && l.GetTilesWithExitGoingDeeper().Count > 0) {
                while(this.currentAmountOfSouls < totalSouls) {
                    CreateSoul(l);
                }
            }
        }
    }

    public void CreateSoul(Level currentLevel) {
        Tile from = currentLevel.GetRandomTile();
        List<Tile> posibleMoveTile = currentLevel.GetTilesWithExitGoingDeeper();
        if(posibleMoveTile.Count > 0) {
            Tile to = null;
            // Linear search for the exit with the smallest StdDistance from the start tile. On a
            // tie the earlier tile in the list is kept.
            foreach(Tile t in posibleMoveTile) {
                if(to == null) {
                    to = t;
                } else if(Tile.StdDistance(from, t) < Tile.StdDistance(from, to)) {
                    to = t;
                }
            }
            this.currentAmountOfSouls++;
            currentSouls.Add(GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.PRELUDE_SOUL, from, to.gameObject, DecSoulAmount));
        }
    }

    public void DecSoulAmount(GameObject fxGameObject) {
        this.currentAmountOfSouls--;
        if(currentSouls != null) {
            currentSouls.Remove(fxGameObject);
        }
    }
}
