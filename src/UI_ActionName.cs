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
			enemy.OnEffectOverTime += (actor, eot) => {ShowCardName(actor, eot.card);};
			enemy.OnShuffleDeck += (actor) => {StartCoroutine(ShowText(actor.name + " shuffles library."));};
		}
		foreach (CombatActor friendly in CombatManager.instance.friendlies)
		{
			friendly.OnPlayCard += ShowCardName;
			friendly.OnEffectOverTime += (actor, eot) => {ShowCardName(actor, eot.card);};
			friendly.OnShuffleDeck += (actor) => { StartCoroutine(ShowText(actor.name + " shuffles library."));};
			friendly.OnNoCardsToPlay += (actor) => {StartCoroutine(ShowText(actor.name + " has no valid cards to play."));};
		}
    }

    void OnDisable()
    {
		foreach (CombatActor enemy in CombatManager.instance.enemies)
		{
			enemy.OnPlayCard -= ShowCardName;
			enemy.OnEffectOverTime -= (actor, eot) => {ShowCardName(actor, eot.card);};
			enemy.OnShuffleDeck -= (actor) => {StartCoroutine(ShowText(actor.name + " shuffles library."));};
		}
		foreach (CombatActor friendly in CombatManager.instance.friendlies)
		{
			friendly.OnPlayCard -= ShowCardName;
			friendly.OnEffectOverTime -= (actor, eot) => {ShowCardName(actor, eot.card);};
			friendly.OnShuffleDeck -= (actor) => { StartCoroutine(ShowText(actor.name + " shuffles library."));};
			friendly.OnNoCardsToPlay -= (actor) => {StartCoroutine(ShowText(actor.name + " has no valid cards to play."));};
		}
    }

	void ShowCardName(CombatActor actor, CardData card)
	{
		StartCoroutine(ShowText(card.name));
	}

	IEnumerator ShowText(string textToShow)
	{
		text.enabled = true;
		text.text = textToShow;

		yield return new WaitForSeconds(1f);

		text.enabled = false;
	}

}
