// Stand-in for the Unity engine's Random and Space (UnityEngine).
namespace UnityEngine;

public static partial class Random
{
    static System.Random rng = new System.Random();
    public static void InitState(int seed) { rng = new System.Random(seed); }
    // [0, 1], both ends included as in the engine.
    public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
    public static float Range(float min, float max) => min + (max - min) * value;
    public static int Range(int min, int max)
    {
        if (min == max) return min;
        return max > min ? (int)(min + rng.NextInt64((long)max - min)) : (int)(min - rng.NextInt64((long)min - max));
    }
}

public enum Space { World = 0, Self = 1 }
