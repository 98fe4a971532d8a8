/*
 * Holds one input snapshot, a set of pressed keys plus a mouse value, and serves as the dictionary
 * key for action lookup. Equality and hashing ignore key order, so a binding matches however the
 * keys were gathered. GetInput prefers input reported by the active action bar and otherwise
 * refills one pooled instance from the keyboard and mouse.
 */
using System.Collections.Generic;


public class InputValue
{
    public HashSet<KeyValue> keysPressed;

    public MouseValue mouseValue;

    public InputValue(HashSet<KeyValue> keysPressed, MouseValue mouseValue)
    {
        this.keysPressed = keysPressed;
        this.mouseValue = mouseValue;
    }

    public InputValue(MouseValue mouseValue)
    {
        keysPressed = new HashSet<KeyValue>();
        this.mouseValue = mouseValue;
    }

    /// <summary>
    /// Builds a key binding with MouseValue.NoClick, so it matches only input whose mouse value
    /// equals NoClick.
    /// </summary>
    public InputValue(params KeyValue[] keysPressed)
    {
        this.keysPressed = new HashSet<KeyValue>(keysPressed);
        this.mouseValue = MouseValue.NoClick;
    }

    public InputValue Copy()
    {
        // A new set, so changing the copy's keys leaves this instance's keys untouched.
        HashSet<KeyValue> keys = new HashSet<KeyValue>(keysPressed);
        return new InputValue(keys, mouseValue);
    }

    /// <summary>
    /// Every GetInput call that falls through to keyboard and mouse returns this same instance, so
    /// a held result is overwritten by the next call; keep a Copy to preserve it.
    /// </summary>
    static InputValue ivPoolObject;

    /// <summary>
    /// Returns the current input, reusing a pooled object.
    /// </summary>
    public static InputValue GetInput()
    {
        InputValue temporary = GameManager.instance.GetCurrentlyActiveActionBar().GetInputValuePressed();
        if (temporary != null)
            return temporary;

        var keys = KeyValue.GetKeysPressed();
        var mouse = MouseValue.GetMouseInput();

        if (ivPoolObject == null)
            ivPoolObject = new InputValue(keys, mouse);
        else
        {
            ivPoolObject.keysPressed = keys;
            ivPoolObject.mouseValue = mouse;
        }
        return ivPoolObject;
    }

    public override bool Equals(object obj)
    {
        //Check for null and compare run-time types.
        InputValue iv = obj as InputValue;
        return iv != null && iv.keysPressed.SetEquals(keysPressed) && mouseValue.Equals(iv.mouseValue);
    }

    public override int GetHashCode()
    {
        int result = 0;
        foreach (var k in keysPressed)
        {
            // Summing the key hashes makes the result independent of enumeration order, which
            // keeps it consistent with SetEquals: {X, Y} and {Y, X} hash alike.
            result += k.GetHashCode();
        }


        return 31 * result + mouseValue.GetHashCode();
    }

    public string KeysAsString()
    {
        string retVal = string.Empty;
        // Each key becomes 'Key' followed by a plus separator; the trailing separator is removed
        // afterwards. Keys X and Y give 'X' + 'Y', while a single key Cancel gives 'Cancel' and
        // then loses its quotes to become Cancel. An empty set gives an empty string, and key
        // order follows the HashSet's enumeration.
        foreach (KeyValue k in keysPressed)
        {
            retVal = retVal + "'" + k.ToString();
            retVal += "' + ";
        }

        if (retVal.Length > 0)
            retVal = retVal.Remove(retVal.Length - " + ".Length);

        if (keysPressed.Count == 1)
            retVal = retVal.Trim('\'');

        return retVal;
    }

    public static string GetKeyBindingsTranslated(InputValue inputValue)
    {
        return inputValue.KeysAsString();
    }
}
