/*
 * Spawns one EnemyVisuals clone per CombatManager enemy in Start and lays the clones in a row
 * centered on this object. It keeps a map from actor to visuals for lookups such as target
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour {
    public static EnemyController instance;

    public EnemyVisuals enemyPrefab;
    public float spacing = 2f;

    public Dictionary<CombatActor, EnemyVisuals> enemyVisualsDictionary = new Dictionary<CombatActor, EnemyVisuals>();

    void Awake() {
        instance = this;
    }

    void Start() {
        List<CombatActor> enemies = CombatManager.instance.enemies;
        for (int i = 0; i < enemies.Count; i++) {
            EnemyVisuals visuals = Instantiate(enemyPrefab, transform);
            visuals.gameObject.name = enemies[i].name;
            visuals.enemy = enemies[i];
            // The offset (i - (n-1)/2) * spacing centers the row: three enemies with spacing 2 sit
            // at -2, 0 and 2.
            visuals.transform.localPosition = Vector3.right * ((i - (enemies.Count - 1) / 2f) * spacing);
            enemyVisualsDictionary.Add(enemies[i], visuals);
        }
    }

    public EnemyVisuals GetVisualsForEnemy(CombatActor enemy) {
        return enemyVisualsDictionary[enemy];
    }
}
