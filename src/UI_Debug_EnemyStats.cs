using UnityEngine;
using UnityEngine.UI;

public class UI_Debug_EnemyStats : MonoBehaviour
{
	Text enemyStatsLabel;

    // Start is called before the first frame update
    void Start()
    {
        enemyStatsLabel = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
		if (CombatManager.instance.enemies == null)
			return;

		string enemyStats = string.Empty;
		foreach(CombatActor actor in CombatManager.instance.enemies)
		{
			enemyStats += "<B>" + actor.name + ":</B>"
						  + " Atk: " + actor.AttackDamage
						  + " Def: " + actor.Defense
						  + " Mag: " + actor.Magic
						  + " MDef: " + actor.MagicDefense
						  + " Spd: " + actor.Speed
						  + "\n\n";
		}

		enemyStatsLabel.text = enemyStats;
    }
}
