/*
 * Plays one random card from an enemy's hand whenever the combat manager names that enemy as the
 * current actor and it has not yet acted.
 */
using UnityEngine;

public class AI_PlayRandomCard : MonoBehaviour {

    CombatActor enemy;

    void Start()
    {
        enemy = GetComponent<EnemyVisuals>().enemy;
    }

    void Update ()
    {
        if (CombatManager.instance.currentActor == enemy && !enemy.hasActed)
        {
            PlayRandomCard();
        }
	}

    CardData PlayRandomCard()
    {
        Debug.Log("Enemy hand count: " + enemy.hand.Count);
        // The int overload of Random.Range excludes the upper bound, so any index from 0 to
        // Count-1 can be picked; the hand must not be empty.
        CardData cardToPlay = enemy.hand[Random.Range(0, enemy.hand.Count)];

        switch (cardToPlay.requiredTargetType)
        {
            case CardData.TargetType.Enemy:
                cardToPlay.target = CardActions.GetRandomAliveEnemy();
                break;
            case CardData.TargetType.Friendly:
                cardToPlay.target = CardActions.GetRandomAlivePlayer();
                break;
        }
        enemy.PlayCard(cardToPlay);
        return cardToPlay;
    }
}
