/*
 * Random helpers that produce normally distributed floats by the polar method, plus small
 * geometric and integer utilities. NextGaussian yields samples in pairs and keeps the spare in
 * static fields, so successive calls from anywhere alternate between generating and returning the
 * cached value.
 */
using UnityEngine;
using System;

public class ExtendedMath
{
    private static bool hasAlternativeSample = false;
    private static float alternativeSample;

    public ExtendedMath()
    {
    }

    /// <summary>
    /// Marsaglia polar method: draws points in the square until one falls strictly inside the unit
    /// circle and not at the origin, then scales both coordinates into two independent standard
    /// normal samples.
    /// </summary>
    private static float NextGaussian()
    {
        if (hasAlternativeSample)
        {
            hasAlternativeSample = false;
            return alternativeSample;
        }

        float v1, v2, stSample;
        do
        {
            v1 = UnityEngine.Random.Range(-1f, 1f);
            v2 = UnityEngine.Random.Range(-1f, 1f);
            stSample = v1 * v1 + v2 * v2;
        }
        while (stSample >= 1 || stSample == 0);
        stSample = Mathf.Sqrt((-2.0f * Mathf.Log(stSample)) / stSample);
        // The second sample is cached and returned on the next call without drawing.
        alternativeSample = v2 * stSample;
        hasAlternativeSample = true;
        return v1 * stSample;
    }

    public static float RandomGausian(float mean, float standartDeviation)
    {
        return mean + (NextGaussian() * standartDeviation);
    }

    /// <summary>
    /// Redraws until the sample lies within [min, max]; min must not exceed max, and a narrow range
    /// far from the mean may take many draws.
    /// </summary>
    public static float RandomGausian(float mean, float standartDeviation, float min, float max)
    {
        float x;
        do
        {
            x = RandomGausian(mean, standartDeviation);
        } while (x < min || x > max);
        return x;
    }

    /// <summary>
    /// Returns the signed angle in degrees from the positive x axis to the direction from v1 to v2,
    /// in [-180, 180]; e.g. v1 (0,0), v2 (0,-1) gives 90, flipped to -90 because diff.y is
    /// negative.
    /// </summary>
    public static float GetAngleBetween(Vector2 v1, Vector2 v2)
    {
        Vector3 diff = v2 - v1;
        float degrees = Vector2.Angle(new Vector2(1, 0), diff);
        if (diff.y < 0)
        {
            degrees *= -1;
        }

        return degrees;
    }

    /// <summary>
    /// Scales the given array in place and returns the same array; null yields null.
    /// </summary>
    public static int[] MultiplyIntVector(int[] vector, int scalar)
    {
        if (vector == null)
        {
            return null;
        }

        for (int i = 0; i < vector.Length; i++)
        {
            vector[i] *= scalar;
        }

        return vector;
    }

    /// <summary>
    /// Adding |a*b| makes the dividend non-negative for b of 1 or more, so the result lies in [0,
    /// b): a = -3, b = 5 gives (15 - 3) % 5 = 2.
    /// </summary>
    public static int Modulo(int a, int b)
    {
        return (System.Math.Abs(a * b) + a) % b;
    }
}
