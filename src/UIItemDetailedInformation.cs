/*
 * Fills an item tooltip panel with the item's name, its weight and lines of text sorted into three
 * containers, and reuses line slots through a hidden pool. SetUp first returns every slot in the
 * three containers to the pool and resets the texts. The item then adds its own lines through the
 * Add methods, and SetUp writes the weight. AddInformation takes a pooled slot if one exists and
 * otherwise instantiates the prefab, so the pool grows to the largest number of lines shown at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIItemDetailedInformation : MonoBehaviour
{
    private static readonly string I18N_WEIGHT_PREFIX = "weights";
    public static readonly string I18N_WEIGHT_UNIT_PLURAL = "weight.unit";
    private static readonly string I18N_WEIGHT_UNIT_SINGULAR = "weight.unit.singular";


    public Text itemName;

    public Text oldFallBack;
    public Text itemCategory;
    public Text itemSubCategory;
    public Text weight;

    public UIItemAdditionalInfoSlot uiItemAdditionalInfoSlotPrefab;
    public Transform pooledUIItemAdditionalInfoSlotsContainer;

    public Transform regularInfoContainer;
    public Transform additionalModifiersContainer;

    public Transform specialRegualarAndModSizedContainer;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetUp(Item item)
    {
        Clear(regularInfoContainer);
        Clear(additionalModifiersContainer);
        Clear(specialRegualarAndModSizedContainer);

        itemName.text = item.GetTranslatedName();
        
        itemName.color = Formulas.GetItemTextColor(item);
        itemCategory.text = string.Empty;
        itemSubCategory.text = string.Empty;
        oldFallBack.text = string.Empty;
        weight.text = string.Empty;

        if (item != null)
        { //do new style
            ((IShowsItemDetailedInformation)item).ShowItemDetailedInformation(this);

            float weightFloat = item.GetWeight();
            string plurality = I18N_WEIGHT_UNIT_PLURAL;
            // Weights within 0.01 of one count as singular, so 1.004 reads as "1" with the
            // singular unit while 2.5 uses the plural key.
            if (weightFloat > 0.99f && weightFloat < 1.01f)
            {
                plurality = I18N_WEIGHT_UNIT_SINGULAR;
            }
            // The "0.##" format keeps at most two decimals and drops trailing zeros, so 3.0 prints
            // "3" and 2.5 prints "2.5".
            weight.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_WEIGHT_PREFIX) + weightFloat.ToString("0.##") + SmartLocalization.LanguageManager.Instance.GetTextValue(plurality);
        }
        else
        {
            oldFallBack.text = item.GetTranslatedDescription();
        }
    }

    /// <summary>
    /// Empties the panel without needing an item and returns all slots to the pool.
    /// </summary>
    public void ClearTexts()
    {
        Clear(regularInfoContainer);
        Clear(additionalModifiersContainer);
        Clear(specialRegualarAndModSizedContainer);

        itemName.text = string.Empty;
        itemCategory.text = string.Empty;
        itemSubCategory.text = string.Empty;
        oldFallBack.text = string.Empty;
        weight.text = string.Empty;
    }

    public void AddRegularInformation(string information)
    {
        AddRegularInformation(information, Color.white);
    }

    public void AddRegularInformation(string information, Color textColor)
    {
        AddInformation(regularInfoContainer, information, textColor);
    }

    public void AddToAdditionalModifier(string information)
    {
        AddToAdditionalModifier(information, ColorUtils.ItemModifierGreen);
    }

    public void AddToAdditionalModifier(string information, Color textColor)
    {
        AddInformation(additionalModifiersContainer, information, textColor);
    }

    public void AddToSpecialRegualarAndModSizedContainer(string information)
    {
        AddToSpecialRegualarAndModSizedContainer(information, Color.white);
    }
    public void AddToSpecialRegualarAndModSizedContainer(string information, Color textColor)
    {
        AddInformation(specialRegualarAndModSizedContainer, information, textColor);
    }

    public void AddInformation(Transform container, string information, Color textColor)
    {
        GameObject uiItemAdditionalInfoSlot;
        // Reuses the first pooled slot and reactivates it, because Clear deactivates each slot it
        // pools.
        if (pooledUIItemAdditionalInfoSlotsContainer.childCount > 0)
        {
            uiItemAdditionalInfoSlot = pooledUIItemAdditionalInfoSlotsContainer.GetChild(0).gameObject;
            uiItemAdditionalInfoSlot.SetActive(true);
        }
        else
        {
            uiItemAdditionalInfoSlot = Instantiate(uiItemAdditionalInfoSlotPrefab).gameObject;
        }
        uiItemAdditionalInfoSlot.transform.SetParent(container);
        // Reparenting keeps world scale by default, which can change local scale under a scaled
        // canvas; resetting it keeps each slot at scale one.
        uiItemAdditionalInfoSlot.transform.localScale = Vector3.one;
        uiItemAdditionalInfoSlot.GetComponent<UIItemAdditionalInfoSlot>().SetupText(information, textColor);
    }

    private void Clear(Transform uiItemAdditionalInfoSlotsContainer)
    {
        // Children are copied to a list first because moving each one to the pool removes it from
        // this container, which would shift the indices and childCount the loop reads.
        List<Transform> ll = new List<Transform>();
        for (int i = 0; i < uiItemAdditionalInfoSlotsContainer.childCount; i++)
        {
            Transform c = uiItemAdditionalInfoSlotsContainer.GetChild(i);
            ll.Add(c);
        }
        for (int i = 0; i < ll.Count; i++)
        {
            Transform c = ll[i];
            c.SetParent(pooledUIItemAdditionalInfoSlotsContainer);
            // Text and height are reset before deactivating, so a reused slot starts at its base
            // height.
            c.gameObject.GetComponent<UIItemAdditionalInfoSlot>().Clear();
            c.gameObject.SetActive(false);
        }
    }
}
