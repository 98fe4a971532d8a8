/*
 * Creates trap instances from prefabs assigned in the inspector. Awake indexes the floor traps by
 * level and by id and the special traps by id, keeping the first prefab when ids repeat. Every
 * creation path ends in the six-argument CreateNewFloorTrap. That method clones the template,
 * records the clone in debugTrapsCreated and calls SetUp on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TrapsManager : MonoBehaviour {
	public BaseFloorTrap[] floorTraps;
	public Trap[] specialTraps;

	public int maxTrapLevel = 4;

	Dictionary<int, List<BaseFloorTrap>> floorTrapsByTrapLevel;
	Dictionary<Trap.Id, Trap> trapsById;
	Dictionary<Trap.Id, Trap> specialTrapsById;

	public List<GameObject> debugTrapsCreated;

	void Awake() {
		debugTrapsCreated = new List<GameObject> ();

		floorTrapsByTrapLevel = new Dictionary<int, List<BaseFloorTrap>> ();
		trapsById = new Dictionary<Trap.Id, Trap> ();
		specialTrapsById = new Dictionary<Trap.Id, Trap> ();
		foreach (BaseFloorTrap bft in floorTraps) {
			if (!floorTrapsByTrapLevel.ContainsKey (bft.trapLevel)) {
				floorTrapsByTrapLevel.Add (bft.trapLevel, new List<BaseFloorTrap> ());
			}
			floorTrapsByTrapLevel [bft.trapLevel].Add (bft);
			if (bft.id.Equals(Trap.Id.None)) {
				Debug.LogError("Trap prefab " + bft + "has 'None' id.");
			}
			if (!trapsById.ContainsKey (bft.id)) {
				trapsById.Add (bft.id, bft);
			}
		}

		foreach (Trap trap in specialTraps) {
			if (!specialTrapsById.ContainsKey(trap.id)) {
				specialTrapsById.Add(trap.id, trap);
			}
		}
	}

	public Trap GetSpecialTrapTemplateById(Trap.Id id) {
		// Throws KeyNotFoundException for an id that is not among the special traps.
		return specialTrapsById [id];
	}

	public Trap CreateNewFloorTrap (Tile location, int trapLevel, float deviation) {
		if (location != null && !location.HasTrap()) { // Little reduntant but just in case
			// The level is drawn around trapLevel, clamped to 0..maxTrapLevel and rounded. If no
			// prefab has that level the loop steps down, so a draw of 3.4 with only levels 0 to 2
			// present yields level 2.
			int floorTrapLevelToUse = Mathf.RoundToInt(Mathf.Clamp(RandomFromDistribution.RandomNormalDistribution(trapLevel, deviation), 0, maxTrapLevel));
			while (!floorTrapsByTrapLevel.ContainsKey(floorTrapLevelToUse)) {
				// Reaching -1 means no level at or below the drawn one has prefabs, so nothing is
				// created.
				if (floorTrapLevelToUse < 0) {
					Debug.LogError("CreateNewFloorTrap: This should not happen");
					return null;
				}
				floorTrapLevelToUse--;
			}
			List<BaseFloorTrap> floorTrapsWithLevel = floorTrapsByTrapLevel[floorTrapLevelToUse];
			BaseFloorTrap bft = floorTrapsWithLevel[UnityEngine.Random.Range(0, floorTrapsWithLevel.Count)];
			// Randomly placed traps start active and known to no entity.
			return CreateNewFloorTrap (location, bft, new HashSet<int>());
		}

		return null;
	}
	public Trap CreateNewFloorTrap (Tile location, Trap.Id id, HashSet<int> entityIdsThatKnowAboutTrap, bool active) {
		Trap trap = null;
		// Floor trap ids take priority over special ones. An id found in neither dictionary throws
		// KeyNotFoundException, and a null known set is replaced by an empty one.
		if (trapsById.ContainsKey(id)) {
			trap = trapsById[id];
		} else {
			trap = specialTrapsById[id];
		}

		return CreateNewFloorTrap (location, trap, entityIdsThatKnowAboutTrap == null ? new HashSet<int>() : entityIdsThatKnowAboutTrap, active);
	}
	private Trap CreateNewFloorTrap(Tile location, Trap trapTemplate, HashSet<int> entityIdsThatKnowAboutTrap) {
		return CreateNewFloorTrap(location, trapTemplate, entityIdsThatKnowAboutTrap, true);
	}
	public Trap CreateNewFloorTrap (Tile location, Trap trapTemplate, HashSet<int> entityIdsThatKnowAboutTrap, bool isActive) {
		return CreateNewFloorTrap (location, trapTemplate, entityIdsThatKnowAboutTrap, isActive, null, false);
	}
	public Trap CreateNewFloorTrap (Tile location, Trap trapTemplate, HashSet<int> entityIdsThatKnowAboutTrap, bool isActive, Entity actor, bool destroyOnActivation) {
		GameObject trapObj = Instantiate (trapTemplate.gameObject);
		Trap trap = trapObj.GetComponent<Trap> ();

		debugTrapsCreated.Add (trapObj);

		trap.SetUp (location, isActive, entityIdsThatKnowAboutTrap, actor, destroyOnActivation);

		return trap;
	}
}
