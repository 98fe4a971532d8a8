/*
 * Builds one UIResistance row for each resistable damage type except Physical, and does this only
 * once. It then fills each row with the player's resistance for that type as a percentage.
 * UpdateResistanceValues builds the rows itself if needed, so it works before Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class UIResistances : MonoBehaviour
{
    public GameObject uiResistancePrefab;
    public GameObject container;

    private List<UIResistance> resistancesShown;

    private void Start()
    {
        CheckStaticStructure();
    }

    public void CheckStaticStructure()
    {
        // The null check makes the rows be built only once.
        if (resistancesShown == null)
        {
            resistancesShown = new List<UIResistance>();

            var resistableDamageTypeIds = DamageType.GetAllResistableTypeIds();
            resistableDamageTypeIds.Remove(DamageType.Id.Physical);
            foreach (var dmgTypeId in resistableDamageTypeIds)
            {
                var newResistance = Instantiate(uiResistancePrefab, container.transform);
                var uiResistance = newResistance.GetComponent<UIResistance>();
                // Set right after Instantiate, before the row's Start runs and reads it for its
                // label.
                uiResistance.damageType = DamageType.GetById(dmgTypeId);
                resistancesShown.Add(uiResistance);
            }
        }
    }

    public void UpdateResistanceValues()
    {
        CheckStaticStructure();

        foreach (var uiResistance in resistancesShown)
        {
            // Each row's value is worked out from the player and that row's damage type.
            var resistance = Formulas.GetDamageTypeResistance(GameManager.instance.player, uiResistance.damageType);
            uiResistance.SetValue(TranslateUtils.FormatAsPercentage(resistance));
        }
    }
}
