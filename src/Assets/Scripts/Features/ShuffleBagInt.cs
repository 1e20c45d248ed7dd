using UnityEngine;
using System.Collections.Generic;

// A bag of int values drawn at random without replacement; when every value has been drawn the bag is refilled.
// Add(value, count) puts count copies of value in the bag, so the count is the value's weight.
public class ShuffleBagInt {
	private List<int> data = new List<int>();
	private int itemsLeft;	// data[0 .. itemsLeft-1] are not yet drawn in this round
	
	public void Add (int value, int count) {
		for (int i = 0; i < count; i++) {
			data.Add(value);
		}
		itemsLeft = data.Count;
	}
	
	public void Clear () {
		data.Clear();
		itemsLeft = 0;
	}
	
	// The next value.
	public int Next () {
		if (itemsLeft <= 0) {
			itemsLeft = data.Count;
		}
		
		int index = Random.Range(0, itemsLeft);
		int value = data[index];
		itemsLeft--;
		data[index] = data[itemsLeft];
		data[itemsLeft] = value;
		
		return value;
	}
}
