using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A die with a number of faces; arrays of dice are rolled and summed, e.g. Dice.d6.X(3) is 3d6.
/// </summary>
public class Dice
{
    public static readonly Dice d1 = new Dice(1);
    public static readonly Dice d2 = new Dice(2);
    public static readonly Dice d3 = new Dice(3);
    public static readonly Dice d4 = new Dice(4);
    public static readonly Dice d5 = new Dice(5);
    public static readonly Dice d6 = new Dice(6);
    public static readonly Dice d8 = new Dice(8);
    public static readonly Dice d10 = new Dice(10);
    public static readonly Dice d12 = new Dice(12);
    public static readonly Dice d15 = new Dice(15);
    public static readonly Dice d20 = new Dice(20);
    public static readonly Dice d50 = new Dice(50);
    public static readonly Dice d100 = new Dice(100);

    public int faces;

    public Dice(int faces)
    {
        this.faces = faces;
    }

    /// <summary>
    /// n copies of this die; n = 0 gives an empty array.
    /// </summary>
    public Dice[] X(int n = 1)
    {
        Dice[] dices = new Dice[n];
        for (int i = 0; i < n; i++)
        {
            dices[i] = this;
        }
        return dices;
    }

    /// <summary>
    /// Uniform from 1 to faces.
    /// </summary>
    public int Roll()
    {
        return Random.Range(1, faces + 1);
    }

    /// <summary>
    /// Sum of one roll of each die; null counts as no dice.
    /// </summary>
    public static int RollSeveral(Dice[] dices)
    {
        int total = 0;
        if (dices != null)
        {
            foreach (Dice dice in dices)
            {
                total += dice.Roll();
            }
        }
        return total;
    }

    public static int RollSeveral(Dice[] dices, int times)
    {
        int total = 0;
        for (int i = 0; i < times; i++)
        {
            total += RollSeveral(dices);
        }
        return total;
    }

    /// <summary>
    /// Expected sum, (faces + 1) / 2 for each die; null counts as no dice.
    /// </summary>
    public static float GetAverage(Dice[] dices)
    {
        return dices == null ? 0f : dices.Sum(dice => (dice.faces + 1) / 2f);
    }

    public static int GetMinValuePosible(Dice[] dices)
    {
        return dices.Length;
    }

    public static int GetMaxValuePosible(Dice[] dices)
    {
        return dices.Sum(dice => dice.faces);
    }

    /// <summary>
    /// Dice notation with equal dice grouped in order of appearance, e.g. "3d6 + 1d4".
    /// </summary>
    public static string TranslateDices(Dice[] dices)
    {
        return string.Join(" + ", dices.GroupBy(dice => dice.faces).Select(group => group.Count() + "d" + group.Key));
    }

    /// <summary>
    /// One copy of the dice for every numLevelsPerIncrease levels, or null when that gives none.
    /// </summary>
    public static Dice[] GetAdditionalPerLevelRolls(int level, int numLevelsPerIncrease, Dice[] dices)
    {
        int times = numLevelsPerIncrease > 0 ? level / numLevelsPerIncrease : 0;
        if (times <= 0 || dices == null || dices.Length == 0)
        {
            return null;
        }
        List<Dice> result = new List<Dice>();
        for (int i = 0; i < times; i++)
        {
            result.AddRange(dices);
        }
        return result.ToArray();
    }

    public static Dice[] GetAdditionalPerLevelRolls(int level, int numLevelsPerIncrease, Dice die)
    {
        return die == null ? null : GetAdditionalPerLevelRolls(level, numLevelsPerIncrease, die.X(1));
    }
}
