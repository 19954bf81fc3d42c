/*
 * Builds the enemy prototypes on first use, indexes them by name, and hands out clones, so each
 * fight gets an actor at full hit points.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Enemies {
	private static List<CombatActor> _enemyPrototypes;
	public static List<CombatActor> EnemyPrototypes{ get{
			if(_enemyPrototypes == null) {
				FillEnemyPrototypes();
			}
			return _enemyPrototypes;
		} }
	/// <summary>
	/// This is public and rebuilds both the list and the name dictionary on every call.
	/// </summary>
	public static void FillEnemyPrototypes() {
		_enemyPrototypes = new List<CombatActor>();
		
		CombatActor slime = new CombatActor("Slime", 5, CardData.Element.None);
		// Set after construction through the property, which writes the private field because no
		// character is attached. Fire lets the Slime pass CanPlayCard for its Fire cards.
		slime.Element = CardData.Element.Fire;
		slime.experienceOnDefeat = 10;
		slime.goldOnDefeat = 10;
		slime.Defense = 2;
		slime.AttackDamage = 6;
		
		Deck deck = new Deck();
		deck.AddEnemyCardClonesByName("Attack", 5);
		deck.AddEnemyCardClonesByName("Fire", 2);
		
		slime.AssignDeck(deck);
		
		_enemyPrototypes.Add(slime);
		
		
		
		// Cactus Monster and Carnivorous Plant have identical stats and decks and differ only by
		// name.
		CombatActor cactus = new CombatActor("Cactus Monster", 10, CardData.Element.None);
		cactus.experienceOnDefeat = 20;
		cactus.goldOnDefeat = 20;
		cactus.Defense = 3;
		cactus.AttackDamage = 7;
		cactus.Speed = 4;
		
		deck = new Deck();
		deck.AddEnemyCardClonesByName("Attack", 5);
		deck.AddEnemyCardClonesByName("Poison", 2);
		
		cactus.AssignDeck(deck);
		
		_enemyPrototypes.Add(cactus);
		
		
		
		
		CombatActor plant = new CombatActor("Carnivorous Plant", 10, CardData.Element.None);
		plant.experienceOnDefeat = 20;
		plant.goldOnDefeat = 20;
		plant.Defense = 3;
		plant.AttackDamage = 7;
		plant.Speed = 4;
		
		deck = new Deck();
		deck.AddEnemyCardClonesByName("Attack", 5);
		deck.AddEnemyCardClonesByName("Poison", 2);
		
		plant.AssignDeck(deck);
		
		_enemyPrototypes.Add(plant);
		
		
		
		
		CombatActor golem = new CombatActor("Forest Golem", 50, CardData.Element.None);
		// Earth lets the Golem play the Earth-element Earthquake card.
		golem.Element = CardData.Element.Earth;
		golem.experienceOnDefeat = 200;
		golem.goldOnDefeat = 100;
		golem.Defense = 9;
		golem.MagicDefense = 8;
		golem.AttackDamage = 20;
		golem.Speed = 2;
		
		deck = new Deck();
		deck.AddEnemyCardClonesByName("Attack", 5);
		deck.AddEnemyCardClonesByName("Shatter armor", 2);
		deck.AddEnemyCardClonesByName("Earthquake", 1);
		
		golem.AssignDeck(deck);
		
		_enemyPrototypes.Add(golem);
		
		
		AssignEnemiesToDictionary();
	}
	
	private static Dictionary<string, CombatActor> _enemyByNameDictionary;
	/// <summary>
	/// Dictionary.Add throws on a repeated name, so prototype names must be unique.
	/// </summary>
	private static void AssignEnemiesToDictionary() {
		_enemyByNameDictionary = new Dictionary<string, CombatActor>();
		foreach(CombatActor actor in _enemyPrototypes) {
			_enemyByNameDictionary.Add(actor.name, actor);
		}
	}
	/// <summary>
	/// Fills the prototypes if needed; an unknown name logs an error and returns null.
	/// </summary>
	public static CombatActor EnemyCloneByName(string enemyPrototypeName) {
		if(_enemyByNameDictionary == null) {
			FillEnemyPrototypes();
		}
		if(_enemyByNameDictionary.ContainsKey(enemyPrototypeName)) {
			return _enemyByNameDictionary[enemyPrototypeName].Clone();
		}
		Debug.LogError("No enemy prototype with name: " + enemyPrototypeName + " in Enemies.");
		return null;
	}
}
