/*
 * Describes a fight: enemies cloned by name through Enemies.EnemyCloneByName, a music name, and
 * the scene to return to, which is Town unless changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatSetup {
	public List<CombatActor> enemies = new List<CombatActor>();
	public string bgMusic;
	public string sceneToLoad = "Town";

	public CombatSetup() {
	}

	public CombatSetup(string[] enemyNames) {
		foreach(string enemyName in enemyNames) {
			enemies.Add(Enemies.EnemyCloneByName(enemyName));
		}
	}

	public void RandomEncounter(string[] enemyNames, int min, int max) {
		enemies.Clear();
		// The integer max is exclusive, so max + 1 makes the count run from min through max.
		int count = Random.Range(min, max + 1);
		for(int i = 0; i < count; i++) {
			enemies.Add(Enemies.EnemyCloneByName(enemyNames[Random.Range(0, enemyNames.Length)]));
		}
	}
}
