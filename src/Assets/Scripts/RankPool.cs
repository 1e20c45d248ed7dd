/*
 * Splits the localized SOLDIER_RANKS text into names at each space. init must run before getRank.
 */
using UnityEngine;

public static class RankPool{

    private static string[] ranks;

    public static void init() {
        ranks = TextManager.GetText("SOLDIER_RANKS").Split(' ');
    }

    public static string getRank(int index) {
        return ranks[index];
    }
}
