/*
 * Serializable data for one action bar: its index and which usable is mapped to each slot
 * position.
 */
using System.Collections.Generic;

[System.Serializable]
public class JsonActionBar
{
    public int actionBarIndex;
    public List<JsonActionBarSlot> jsonActionBarSlots;
}

[System.Serializable]
public class JsonActionBarSlot
{
    public int position;
    public int usableMappedId;
}
