/*
 * Builds two lists, one from DialogueManager's card inventory and one from its deck, each time the
 * panel is enabled, with one entry per card name and its count. Each entry's button gets a Submit
 * trigger that moves one copy between inventory and deck, and a PointerClick trigger that shows
 * the card in largeCardView. After a move both lists are torn down and rebuilt, and selection goes
 * to the first button of the list acted on. The deck and inventory are saved when the panel is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_CardInventory : MonoBehaviour
{
    public GameObject cardContentView;
    public GameObject deckContentView;

    CardInventory inventory; // cards
    Deck deck;  // cards in deck

    public UI_CardInventoryEntry uiCardInventoryEntryPrefab;

    public GameObject firstButtonFallback;

    public UI_Card largeCardView;

    void OnEnable()
    {
        inventory = DialogueManager.Instance.cardInventory;
        deck = DialogueManager.Instance.deck;

        EmptyCardInventory();
        ShowCardInventory();

        EmptyDeck();
        ShowDeck();
    }

    void EmptyCardInventory()
    {
        // Destroy only takes effect at the end of the frame, so the child is also detached at
        // once; otherwise childCount would not drop and the loop would not end.
        while (cardContentView.transform.childCount > 0)
        {
            Destroy(cardContentView.transform.GetChild(0).gameObject);
            cardContentView.transform.GetChild(0).SetParent(null);
        }
    }

    void ShowCardInventory()
    {
        foreach (string cardName in inventory.inventory.Keys)
        {
            UI_CardInventoryEntry entry = Instantiate<UI_CardInventoryEntry>(uiCardInventoryEntryPrefab, cardContentView.transform);

            // Each entry gets its own card clone, captured by the click handler so the large view
            // shows that card's data.
            CardData card = FriendlyCards.CardCloneByName(cardName);

            UnityEngine.UI.Button btn = entry.GetComponentInChildren<UnityEngine.UI.Button>();
			EventTrigger eventTrigger = btn.GetComponent<EventTrigger>();

			EventTrigger.Entry addCardTrigger = new EventTrigger.Entry();
			addCardTrigger.eventID = EventTriggerType.Submit;
			// The lambda captures this iteration's cardName, so each entry moves its own card.
			addCardTrigger.callback.AddListener((data) => { AddCardToDeck(cardName); });

			EventTrigger.Entry viewCardTrigger = new EventTrigger.Entry();
			viewCardTrigger.eventID = EventTriggerType.PointerClick;
			viewCardTrigger.callback.AddListener((data) => {ViewCard(card); });


			eventTrigger.triggers.Add(viewCardTrigger);
			eventTrigger.triggers.Add(addCardTrigger);

            entry.AssignCard(card, inventory.inventory[cardName]);
        }
    }

    void EmptyDeck()
    {
        while (deckContentView.transform.childCount > 0)
        {
            Destroy(deckContentView.transform.GetChild(0).gameObject);
            deckContentView.transform.GetChild(0).SetParent(null);
        }
    }

    void ShowDeck()
    {
        Dictionary<string, int> cardsInDeck = deck.GetCardsInDeckDictionary();

        foreach (string cardName in cardsInDeck.Keys)
        {
            UI_CardInventoryEntry entry = Instantiate<UI_CardInventoryEntry>(uiCardInventoryEntryPrefab, deckContentView.transform);

            CardData card = FriendlyCards.CardCloneByName(cardName);

            UnityEngine.UI.Button btn = entry.GetComponentInChildren<UnityEngine.UI.Button>();
			EventTrigger eventTrigger = btn.GetComponent<EventTrigger>();

			EventTrigger.Entry removeCardTrigger = new EventTrigger.Entry();
			removeCardTrigger.eventID = EventTriggerType.Submit;
			removeCardTrigger.callback.AddListener((data) => { RemoveCardFromDeck(cardName); });
            eventTrigger.triggers.Add(removeCardTrigger);

            EventTrigger.Entry viewCardTrigger = new EventTrigger.Entry();
			viewCardTrigger.eventID = EventTriggerType.PointerClick;
			viewCardTrigger.callback.AddListener((data) => {ViewCard(card); });
			eventTrigger.triggers.Add(viewCardTrigger);

            entry.AssignCard(card, cardsInDeck[cardName]);
        }
    }

    void ViewCard(CardData card)
    {
        largeCardView.AssignCard(card);
    }

    public void RemoveCardFromDeck(string cardName)
    {
        // The card returns to the inventory only if the deck removal reports success.
        if (deck.RemoveCardFromDeck(cardName))
            inventory.AddToInventory(cardName);

        EmptyCardInventory();
        EmptyDeck();

        ShowCardInventory();
        ShowDeck();

        GameObject firstButton = deckContentView;
        // Selection goes to the first deck entry's button, or to firstButtonFallback once the deck
        // is empty.
        if (deckContentView.transform.childCount > 0)
            firstButton = deckContentView.transform.GetChild(0).GetComponentInChildren<UnityEngine.UI.Button>().gameObject;
        else        
            firstButton = firstButtonFallback;

        StartCoroutine(SelectFirstObjectCR(firstButton));
    }

    public void AddCardToDeck(string cardName)
    {
        // A positive count moves one copy from inventory to deck, and -1 marks an unlimited card
        // that is added without being used up. A count of 0 adds nothing, but the lists are still
        // rebuilt.
        if (inventory.inventory[cardName] > 0)
        {
            deck.AddCardToDeck(cardName);
            inventory.RemoveFromInventory(cardName);
        }
        else if (inventory.inventory[cardName] == -1)
        {
            deck.AddCardToDeck(cardName);
        }
        
        EmptyCardInventory();
        EmptyDeck();

        ShowCardInventory();
        ShowDeck();

        GameObject firstButton = cardContentView;

        if (cardContentView.transform.childCount > 0)
            firstButton = cardContentView.transform.GetChild(0).GetComponentInChildren<UnityEngine.UI.Button>().gameObject;
        else
            firstButton = firstButtonFallback;

        StartCoroutine(SelectFirstObjectCR(firstButton));
    }

    void OnDisable()
    {
        deck.SaveFriendlyDeck();
        inventory.SaveInventory();
    }

    /// <summary>
    /// Clears the selection and waits one frame before selecting, so the entries destroyed during
    /// the rebuild are gone when the new button is selected.
    /// </summary>
    IEnumerator SelectFirstObjectCR(GameObject firstButton)
    {
        EventSystem.current.SetSelectedGameObject(null);

        yield return null;

        EventSystem.current.SetSelectedGameObject(firstButton);
    }
}
