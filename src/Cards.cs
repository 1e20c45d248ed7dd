using UnityEngine;

// The collectible cards, a deck of playing cards found in the levels; saved with the profile's progress.
public static class Cards {

	private static readonly string[] suits = { "Spades", "Hearts", "Diamonds", "Clubs" };
	private static readonly string[] values = { "Ace", "2", "3", "4", "5", "6", "7", "8", "9", "10", "Jack", "Queen", "King" };

	// Which cards are collected, index = card number (suit by suit, ace to king).
	private static bool[] isCollectedCard = new bool[suits.Length * values.Length];

	public static bool[] GetAllCards() {
		return isCollectedCard;
	}

	public static string GetCardName(int cardNumber) {
		return values[cardNumber % values.Length] + " of " + suits[cardNumber / values.Length];
	}
}
