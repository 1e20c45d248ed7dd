using UnityEngine;

// Small helpers used all over the game.
public static class Functions {
	
	// A random index of an array of the given length (0 when the array is empty).
	public static int GetRandomIndexFromArray (int length) {
		return Random.Range(0, length);
	}
	
	// "1234567" -> "1 234 567": the digits of an amount in groups of three, separated by spaces.
	public static string GetSpaceToCPAmount (string amount) {
		string sign = string.Empty;
		string digits = amount;
		if (digits.StartsWith("-")) {
			sign = "-";
			digits = digits.Substring(1);
		}
		
		string result = string.Empty;
		int end = digits.Length;
		while (end > 3) {
			result = " " + digits.Substring(end - 3, 3) + result;
			end -= 3;
		}
		
		return sign + digits.Substring(0, end) + result;
	}
	
	// Signed angle (degrees) from dirA to dirB around axis.
	public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
		return FreeMovementMotor.AngleAroundAxis(dirA, dirB, axis);
	}
	
	// Shuffles the array in place and returns it.
	public static T[] Shuffle<T> (T[] array) {
		for (int i = array.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T temp = array[i];
			array[i] = array[j];
			array[j] = temp;
		}
		
		return array;
	}
	
	// A new array without the element at index.
	public static T[] RemoveAt<T> (T[] array, int index) {
		T[] result = new T[array.Length - 1];
		for (int i = 0, j = 0; i < array.Length; i++) {
			if (i != index) {
				result[j++] = array[i];
			}
		}
		
		return result;
	}
}
