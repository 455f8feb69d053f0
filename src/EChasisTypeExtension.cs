/*
 * Adds ContainsMask to three flag-style enums; each casts both values to int and uses one shared
 * test.
 */
using UnityEngine;

public static class EChasisTypeExtension {
    public static bool ContainsMask(this EChasisType current, EChasisType compare) {
        return ContainsMask((int)current, (int)compare);
    }

    public static bool ContainsMask(this CoinStructure.SupportedType current, CoinStructure.SupportedType compare) {
        return ContainsMask((int)current, (int)compare);
    }

    public static bool ContainsMask(this CoinStructure.SupportedSpread current, CoinStructure.SupportedSpread compare) {
        return ContainsMask((int)current, (int)compare);
    }

    /// <summary>
    /// Any shared bit is enough, not all of them: current 5 (0101) and compare 6 (0110) give 5
    /// &amp; 6 = 4, which is not zero, so the result is true.
    /// </summary>
    private static bool ContainsMask(int current, int compare) {
        return !((compare & current) == 0);
    }
}
