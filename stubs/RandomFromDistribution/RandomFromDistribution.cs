// Stand-in for the Random From Distributions asset: normal samples (Box-Muller) and weighted index choices on UnityEngine.Random.
using System;
using System.Collections.Generic;

public static class RandomFromDistribution
{
    public static float RandomNormalDistribution(float mean, float stdDev)
    {
        float u1 = 1f - UnityEngine.Random.value;
        float u2 = UnityEngine.Random.value;
        return mean + stdDev * MathF.Sqrt(-2f * MathF.Log(u1)) * MathF.Cos(2f * MathF.PI * u2);
    }

    /// <summary>
    /// An index drawn with chances proportional to the weights, which need not add up to 1.
    /// </summary>
    public static int RandomChoiceFollowingDistribution(List<float> probabilities)
    {
        float total = 0f;
        foreach (float probability in probabilities)
            total += probability;
        float roll = UnityEngine.Random.value * total;
        for (int i = 0; i < probabilities.Count; i++)
        {
            roll -= probabilities[i];
            if (roll < 0f)
                return i;
        }
        return probabilities.Count - 1;
    }
}
