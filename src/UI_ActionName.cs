/*
 * Shows a short message on this object's Text for one second whenever a combat actor plays a card,
 * triggers an effect over time or shuffles its deck. For friendlies only, it also shows a message
 * when the actor has no card it can play. Handlers are subscribed in Start to the actors then in
 * the combat lists, and removed from the same lists in OnDisable. Each event starts its own
 * ShowText coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ActionName : MonoBehaviour
{
	Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
		text.enabled = false;

		foreach (CombatActor enemy in CombatManager.instance.enemies)
		{
			enemy.OnPlayCard += ShowCardName;
			enemy.OnEffectOverTime += ShowEffectName;
			enemy.OnShuffleDeck += ShowShuffle;
		}
		foreach (CombatActor friendly in CombatManager.instance.friendlies)
		{
			friendly.OnPlayCard += ShowCardName;
			friendly.OnEffectOverTime += ShowEffectName;
			friendly.OnShuffleDeck += ShowShuffle;
			friendly.OnNoCardsToPlay += ShowNoCardsToPlay;
		}
    }

    void OnDisable()
    {
		foreach (CombatActor enemy in CombatManager.instance.enemies)
		{
			enemy.OnPlayCard -= ShowCardName;
			enemy.OnEffectOverTime -= ShowEffectName;
			enemy.OnShuffleDeck -= ShowShuffle;
		}
		foreach (CombatActor friendly in CombatManager.instance.friendlies)
		{
			friendly.OnPlayCard -= ShowCardName;
			friendly.OnEffectOverTime -= ShowEffectName;
			friendly.OnShuffleDeck -= ShowShuffle;
			friendly.OnNoCardsToPlay -= ShowNoCardsToPlay;
		}
    }

	void ShowCardName(CombatActor actor, CardData card)
	{
		StartCoroutine(ShowText(card.name));
	}

	void ShowEffectName(CombatActor actor, EffectOverTime eot) {ShowCardName(actor, eot.card);}
	void ShowShuffle(CombatActor actor) {StartCoroutine(ShowText(actor.name + " shuffles library."));}
	void ShowNoCardsToPlay(CombatActor actor) {StartCoroutine(ShowText(actor.name + " has no valid cards to play."));}

	/// <summary>
	/// Shows the given string, waits one second of scaled game time, then hides the label.
	/// </summary>
	IEnumerator ShowText(string textToShow)
	{
		text.enabled = true;
		text.text = textToShow;

		yield return new WaitForSeconds(1f);

		text.enabled = false;
	}

}
