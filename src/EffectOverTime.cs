/*
 * Pairs a cloned card with the actor that applied it and the turns left before CombatActor removes
 * it.
 */
using UnityEngine;

public class EffectOverTime {
	public CombatActor sourceActor;
	public CardData card;
	public int remainingTurns;

	public EffectOverTime(CombatActor sourceActor, CardData card, int remainingTurns) {
		this.sourceActor = sourceActor;
		this.card = card;
		this.remainingTurns = remainingTurns;
	}
}
