/*
 * Implements card effects as static functions that take the acting CombatActor and the played
 * CardData. Single-target effects act on card.target, which must already be set. The all-target
 * versions walk CombatManager.instance's enemy or friendly list and skip dead actors. Damage picks
 * the caster stat from the card type and scales it by a factor, while heals scale the receiver's
 * own maximum hit points.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CardActions {
	// Physical cards hit with the caster's AttackDamage, spells with its Magic.
	static int Damage(CombatActor actor, CardData card, float factor) {
		if(card.cardType == CardData.CardType.PhysicalAttack) {
			// The cast truncates toward zero: AttackDamage 7 with factor 0.5 gives 3.5, so 3
			// damage is dealt.
			return (int)(actor.AttackDamage * factor);
		}
		return (int)(actor.Magic * factor);
	}

	public static void AttackTarget(CombatActor actor, CardData card) {
		card.target.TakeDamage(Damage(actor, card, 1), card.cardType);
	}

	public static void AttackPlayer(CombatActor actor, CardData card) {
		card.target.TakeDamage(Damage(actor, card, 1), card.cardType);
	}

	public static void AddEffectOverTimeToEnemy(CombatActor actor, CardData card) {
		card.target.AddEffectOverTime(actor, card);
	}

	public static void AddEffectOverTimeToPlayer(CombatActor actor, CardData card) {
		card.target.AddEffectOverTime(actor, card);
	}

	public static void DoDamageToSpecificEnemy(CombatActor actor, CardData card) {
		card.target.TakeDamage(Damage(actor, card, 1), card.cardType);
	}

	public static void DoDamageToSpecificPlayer(CombatActor actor, CardData card) {
		card.target.TakeDamage(Damage(actor, card, 1), card.cardType);
	}

	public static void DoDamageToAllEnemies(CombatActor actor, CardData card, float factor) {
		foreach(CombatActor enemy in CombatManager.instance.enemies) {
			if(enemy.isAlive) {
				// Damage is recomputed for each living enemy, but it depends only on the caster
				// and card, so every enemy gets the same amount.
				enemy.TakeDamage(Damage(actor, card, factor), card.cardType);
			}
		}
	}

	public static void DoDamageToAllFriendlies(CombatActor actor, CardData card, float factor) {
		foreach(CombatActor friendly in CombatManager.instance.friendlies) {
			if(friendly.isAlive) {
				friendly.TakeDamage(Damage(actor, card, factor), card.cardType);
			}
		}
	}

	public static void Heal(CombatActor actor, CardData card, float factor) {
		// Heals a share of the target's own maximum rather than using a caster stat. Factor 0.25
		// on 40 maximum hit points heals 10.
		card.target.Heal((int)(card.target.MaxHitPoints * factor));
	}

	public static void HealAll(CombatActor actor, CardData card, float factor) {
		foreach(CombatActor friendly in CombatManager.instance.friendlies) {
			if(friendly.isAlive) {
				friendly.Heal((int)(friendly.MaxHitPoints * factor));
			}
		}
	}

	// The stat cards also put themselves on the actor as an effect over time. When it runs out,
	// OnEndEffectOverTime calls them again with the inverse factor; AddEffectOverTime then only
	// extends the ending effect, which PerformEffectsOverTime removes right after.
	public static void IncreaseOwnDefense(CombatActor actor, CardData card, float factor) {
		// A multiplier can be undone by its inverse: 1.5 followed by 1/1.5 returns to the starting
		// defense.
		actor.Defense *= factor;
		actor.AddEffectOverTime(actor, card);
	}

	public static void DecreaseEnemyDefense(CombatActor actor, CardData card, float factor) {
		card.target.Defense *= factor;
		card.target.AddEffectOverTime(actor, card);
	}

	public static void DecreaseFriendlyDefense(CombatActor actor, CardData card, float factor) {
		card.target.Defense *= factor;
		card.target.AddEffectOverTime(actor, card);
	}

	public static void Skip(CombatActor actor, CardData card) {
	}

	public static CombatActor GetRandomAliveEnemy() {
		return GetRandomAlive(CombatManager.instance.enemies);
	}

	public static CombatActor GetRandomAlivePlayer() {
		return GetRandomAlive(CombatManager.instance.friendlies);
	}

	static CombatActor GetRandomAlive(List<CombatActor> actors) {
		// Only living actors are candidates. Integer Random.Range excludes its upper bound, so it
		// yields an index from 0 to Count-1.
		List<CombatActor> alive = actors.FindAll(a => a.isAlive);
		return alive[Random.Range(0, alive.Count)];
	}
}
