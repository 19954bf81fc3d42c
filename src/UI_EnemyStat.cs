/*
 * Shows one enemy's hand and library card counts and hit points each frame and moves itself to the
 * screen spot given by that enemy's visual. It does nothing until both the enemy and its visual
 * exist, and hides itself once the enemy dies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EnemyStat : MonoBehaviour {
    public CombatActor enemy;

    public Text cardsInHandLabel;
    public Text hitpointsLabel;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
        if(enemy == null) {
            return;
        }

        if (!EnemyController.instance.enemyVisualsDictionary.ContainsKey(enemy) || EnemyController.instance.enemyVisualsDictionary[enemy] == null) {
            return;
        }

        // Deactivating stops later Update calls, but this frame still writes the labels and
        // position.
        if (!enemy.isAlive) {
            gameObject.SetActive(false);
        }

        cardsInHandLabel.text = enemy.hand.Count + " cards/" + enemy.library.Count;
        hitpointsLabel.text = enemy.RemainingHitPoints + "/" + enemy.MaxHitPoints;
        GetComponent<RectTransform>().anchoredPosition = EnemyController.instance.enemyVisualsDictionary[enemy].uiAnchoredPosition();
    }
}
