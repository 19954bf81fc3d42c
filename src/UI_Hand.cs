/*
 * Keeps one UI_Card per card drawn by the friendly actors, laid out left to right across this
 * rect. While enabled, it listens to each friendly's draw and remove events and to the combat
 * manager's actor-change event, creating and destroying card objects as cards arrive and leave.
 * After each draw and on each actor change it marks which cards the current actor can play.
 * EnableHandInteraction and DisableHandInteraction switch the card buttons on and off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Hand : MonoBehaviour {
    const int CARD_SPACING = 170;
    const int CARD_VERTICAL_OFFSET = 100;

    public UI_Card cardPrefab;

    public Transform zoomedCardLocation;

    /// <summary>
    /// Maps each card to its on-screen object, and the enumeration order of Values decides the
    /// slots in ReallocateCardsOverHandArea. It is recreated on every OnEnable, so cards shown
    /// before a disable are no longer tracked.
    /// </summary>
    Dictionary<CardData, UI_Card> cardDataGameObjectDictionary;
    
	// Use this for initialization
	void Start () {
        

    }

    void OnEnable() {
        // CombatManager.instance and its friendlies must exist when this object is enabled.
        // Friendlies added later are not subscribed.
        foreach (CombatActor combatActor in CombatManager.instance.friendlies) {
            combatActor.OnDrawCard += OnDrawCard;
            combatActor.OnRemoveCardFromHand += OnRemoveCardFromHand;
        }

        CombatManager.instance.OnCombatActorChanged += OnCombatActorChange;

        cardDataGameObjectDictionary = new Dictionary<CardData, UI_Card>();
    }

	void OnDisable() {
        foreach (CombatActor combatActor in CombatManager.instance.friendlies) {
            combatActor.OnDrawCard -= OnDrawCard;
            combatActor.OnRemoveCardFromHand -= OnRemoveCardFromHand;
        }

        CombatManager.instance.OnCombatActorChanged -= OnCombatActorChange;
    }

    void OnDrawCard(CardData card) {
        float rectHandWidthHalved = this.GetComponent<RectTransform>().sizeDelta.x / 2;
        UI_Card uiCard = Instantiate(cardPrefab);
        uiCard.transform.SetParent(transform, false);
        // The count is read before the new card is added. With a 1000-wide rect and two cards
        // already shown, local x is 2×170 − 500 = −160, and the next line lifts the card 100
        // units.
        uiCard.transform.localPosition = Vector3.right * ((cardDataGameObjectDictionary.Keys.Count * CARD_SPACING) - rectHandWidthHalved);
        uiCard.transform.localPosition += Vector3.up * CARD_VERTICAL_OFFSET;
        uiCard.betterLookPosition = zoomedCardLocation;
        uiCard.AssignCard(card);

        // A card that is already mapped has its old object destroyed and replaced, so each
        // CardData maps to at most one UI_Card.
        if (cardDataGameObjectDictionary.ContainsKey(card)) {
            if (cardDataGameObjectDictionary[card] != null) {
                Destroy(cardDataGameObjectDictionary[card].gameObject);
            }
            cardDataGameObjectDictionary[card] = uiCard;
        } else {
            cardDataGameObjectDictionary.Add(card, uiCard);
        }

        StartCoroutine(SelectFirstObjectCR(uiCard.gameObject));

        // Playability is rechecked for the whole hand against whoever is currently acting, not the
        // actor that drew.
        CheckCardPlayability(CombatManager.instance.currentActor);
    }

    void OnRemoveCardFromHand(CardData card) {
        // The indexer throws KeyNotFoundException for a card that was never shown here.
        UI_Card uiCard = cardDataGameObjectDictionary[card];
        Destroy(uiCard.gameObject);
        cardDataGameObjectDictionary.Remove(card);
        // The remaining cards are re-packed from slot 0 to close the gap, and focus moves to the
        // first one.
        ReallocateCardsOverHandArea();
    }

    IEnumerator SelectFirstObjectCR(GameObject firstButton) {
        // Selection is cleared, then set a frame later, so the event system applies it after the
        // newly created card has initialised.
        EventSystem.current.SetSelectedGameObject(null);

        yield return null;

        EventSystem.current.SetSelectedGameObject(firstButton);
    }

    void ReallocateCardsOverHandArea() {
        float rectHandWidthHalved = this.GetComponent<RectTransform>().sizeDelta.x / 2;

        int i = 0;
        foreach (UI_Card uiCard in cardDataGameObjectDictionary.Values) {
            // Only x is recomputed. Each card keeps its current y and z, so the vertical offset
            // from OnDrawCard is preserved.
            uiCard.SetLocalPositionInHand(new Vector3(i * CARD_SPACING - rectHandWidthHalved, uiCard.transform.localPosition.y, uiCard.transform.localPosition.z));
            if (i == 0) {
                StartCoroutine(SelectFirstObjectCR(uiCard.gameObject));
            }
            i++;
        }
    }

    public void EnableHandInteraction() {
        // Every card's first child Button becomes interactable and the first card gets focus. An
        // empty hand changes nothing.
        int i = 0;
        foreach (UI_Card uiCard in cardDataGameObjectDictionary.Values) {
            if (i == 0) {
                StartCoroutine(SelectFirstObjectCR(uiCard.gameObject));
            }

           
            uiCard.GetComponentInChildren<Button>().interactable = true;

            i++;
        }
    }

    public void DisableHandInteraction() {
        foreach (UI_Card uiCard in cardDataGameObjectDictionary.Values) {
            uiCard.GetComponentInChildren<Button>().interactable = false;
        }
    }

    void OnCombatActorChange(CombatActor actor) {
        CheckCardPlayability(actor);
    }

    void CheckCardPlayability(CombatActor actor) {
        // An actor missing from friendlies, including null, clears every card's playable
        // indicator.
        if (!CombatManager.instance.friendlies.Contains(actor) || actor == null) {
            foreach (CardData card in cardDataGameObjectDictionary.Keys) {
                UI_Card uiCard = cardDataGameObjectDictionary[card];
                uiCard.SetPlayableIndicator(false);
            }
            return;
        }

        foreach (CardData card in cardDataGameObjectDictionary.Keys) {
            UI_Card uiCard = cardDataGameObjectDictionary[card];
            uiCard.SetPlayableIndicator(actor.CanPlayCard(card));
        }

    }

    /// <summary>
    /// Forgets all card mappings but leaves their objects in the scene.
    /// </summary>
    void OnShuffleDeck(CombatActor actor) {
        cardDataGameObjectDictionary.Clear();
    }
}
