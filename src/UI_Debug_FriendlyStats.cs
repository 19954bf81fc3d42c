/*
 * Each frame rebuilds a rich-text block listing every friendly's name in bold followed by attack,
 * defense, magic, magic defense and speed, and writes it to the Text on this object; while the
 * friendly list is null the previous text stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Debug_FriendlyStats : MonoBehaviour
{
	Text friendlyStatsLabel;

    // Start is called before the first frame update
    void Start()
    {
        friendlyStatsLabel = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
		if (CombatManager.instance.friendlies == null)
			return;

		string friendlyStats = string.Empty;
		foreach(CombatActor actor in CombatManager.instance.friendlies)
		{
			friendlyStats += "<B>" + actor.name + ":</B>"
						  + " Atk: " + actor.AttackDamage
						  + " Def: " + actor.Defense
						  + " Mag: " + actor.Magic
						  + " MDef: " + actor.MagicDefense
						  + " Spd: " + actor.Speed
						  + "\n\n";
		}

		friendlyStatsLabel.text = friendlyStats;
    }
}
