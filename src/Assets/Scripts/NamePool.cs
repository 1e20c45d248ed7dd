/*
 * Hands out soldier names in round-robin order from space-separated text, and init must run first.
 * Example: with 5 names and counter 7, getName returns names[2].
 */
using UnityEngine;

public static class NamePool {
	static string[] names;
	static int counter;
	
	public static void init () {
		counter = SoldierStorage.GetRectruitedSoldierCount();
		names = TextManager.GetText("SOLDIER_NAMES").Split(" "[0]);
	}
	
	public static string getName () {
		return names[counter++%names.Length];
	}
	
	public static string getName (int index) {
		return names[index%names.Length];
	}
	
	public static int getCount (){
		return counter;
	}
}
