/*
 * Tracks which cards the player owns as name-to-count entries, where -1 means unlimited, and
 * converts the limited counts to and from a semicolon-separated string.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardInventory {
	public Dictionary<string, int> inventory = new Dictionary<string, int>(); // -1 means everything of that type, positive numbers show the number of that specific card type in the inventory
	
	public CardInventory() {
		inventory = new Dictionary<string, int>();
		foreach(CardData card in FriendlyCards.CardPrototypes) {
			if(card.maxInDeck == -1) {
				inventory.Add(card.name, -1);
			}
		}
	}
	
	/// <summary>
	/// Returns false only for an unknown name. A count of 1 drops the entry instead of leaving 0,
	/// so stored counts are always -1 or positive.
	/// </summary>
	public bool RemoveFromInventory(string cardName) {
		if(!inventory.ContainsKey(cardName)) {
			return false;
		}
		if(inventory[cardName] == -1) {
			return true;
		}
		if(inventory[cardName] == 1) {
			inventory.Remove(cardName);
		}
		else {
			inventory[cardName]--;
		}
		return true;
	}
	
	public void AddToInventory(string cardName) {
		if(!inventory.ContainsKey(cardName)) {
			inventory.Add(cardName, 1);
		}
		else {
			if(inventory[cardName] == -1) {
				return;
			}
			else if(inventory[cardName] > 0) {
				inventory[cardName]++;
			}
		}
	}
	
	/// <summary>
	/// Entries at -1 are written zero times and are re-added by the constructor; for example,
	/// {Poison: 2, Attack: -1} gives "Poison;Poison;".
	/// </summary>
	public string SaveInventory() {
		string s = string.Empty;
		foreach(string card in inventory.Keys) {
			for(int i = 0; i < inventory[card]; i++) {
				s += card + ";";
			}
		}
		return s;
	}
	
	public bool LoadInventory(string cardInventoryString) {
		string[] split = cardInventoryString.Split(new char[] { ';' });
		foreach(string s in split) {
			// Skips the empty segment after the final ';'.
			if(s != string.Empty) {
				Debug.Log("Loaded inventory card: " + s);
				AddToInventory(s);
			}
		}
		return true;
	}
}
