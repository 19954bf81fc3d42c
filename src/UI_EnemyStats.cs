/*
 * At Start, creates one UI_EnemyStat under this object for each enemy in the combat manager and
 * gives it that enemy to track.
 */
using UnityEngine;

public class UI_EnemyStats : MonoBehaviour {
    public UI_EnemyStat ui_enemyStatPrefab;

	// Use this for initialization
	void Start () {
        foreach (CombatActor enemy in CombatManager.instance.enemies) {
            UI_EnemyStat ui_enemyStat = Instantiate(ui_enemyStatPrefab, transform);
            ui_enemyStat.enemy = enemy;
        }
	}
}
