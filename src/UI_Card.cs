/*
 * Drives one card's visual. AssignCard fills its text, background and art from a CardData. The
 * select, deselect and better-look handlers animate scale and position through ZoomCard and
 * MoveCard, and dim the card by whether the current actor can play it. The home parent and local
 * position are captured in Start so a zoomed card can return to the hand. Art and backgrounds are
 * loaded once into static dictionaries shared by every card, and PlayCard hands the card to
 * CombatManager, first waiting for a target when one is needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Card : MonoBehaviour
{
    /// <summary>
    /// Static, so each Resources folder is read once and shared by all card instances; null means
    /// not loaded yet.
    /// </summary>
    public static Dictionary<string, Sprite> cardImageDictionary;
    public static Dictionary<string, Sprite> cardBGDictionary;
    const string CARDIMAGE_PATH = "CardImages";
    const string CARDBG_PATH = "CardBackgrounds";

    public Text cardNameText;
    public Text actionPointCostText;
    public Text cardText;
    public Text cardNumberText;
    public Text maxInDeckText;
    public Image cardImage;

    const float CARD_IN_HAND_SCALE = 0.3f;
    const float CARD_SELECTED_SCALE = 0.35f;
    const float CARD_ZOOM_TIME = 0.1f;

    CardData card;

    /// <summary>
    /// Only InHand and ZoomedIn are assigned here; OnBetterLookAtCard does nothing in the other
    /// states.
    /// </summary>
    enum CardState {InLibrary, InHand, ZoomedIn, InInventory}
    CardState cardState = CardState.InHand;

    Transform handTransform;
    Vector3 localPositionInHand;

    public Transform betterLookPosition;

    // Start is called before the first frame update
    void Start()
    {
		// Remembers the hand slot so the card can be moved back after being reparented to
		// betterLookPosition.
		handTransform = this.transform.parent;
        localPositionInHand = this.transform.localPosition;

        LoadCardImages();
    }

    void LoadCardImages()
    {
        if (cardImageDictionary != null)
            return;

        cardImageDictionary = new Dictionary<string, Sprite>();

        Sprite[] cardImages = Resources.LoadAll<Sprite>(CARDIMAGE_PATH);

        foreach(Sprite image in cardImages)
        {
            // Keys are sprite names, matched against card names in AssignCard; Add throws if two
            // sprites share a name.
            cardImageDictionary.Add(image.name, image);
        }
    }

    void LoadCardBackgrounds()
    {
        if (cardBGDictionary != null)
            return;

        cardBGDictionary = new Dictionary<string, Sprite>();

        Sprite[] cardBackgrounds = Resources.LoadAll<Sprite>(CARDBG_PATH);

        foreach (Sprite image in cardBackgrounds)
        {
            cardBGDictionary.Add(image.name, image);
        }
    }

    public void OnCardBecameSelected()
    {
        StartCoroutine(ZoomCard(CARD_SELECTED_SCALE, CARD_ZOOM_TIME));
    }

    public void OnCardBecameDeselected()
    {
        // A zoomed card goes back to its hand slot over half a second and its dimming is restored,
        // since the better look forced full opacity.
        if (cardState == CardState.ZoomedIn)
        {
            StartCoroutine(ZoomCard(CARD_IN_HAND_SCALE, 0.5f));
            StartCoroutine(MoveCard(handTransform, localPositionInHand, 0.5f));
            SetPlayableIndicator(CombatManager.instance.currentActor.CanPlayCard(card));
            cardState = CardState.InHand;
        }
        else
        {
            StartCoroutine(ZoomCard(CARD_IN_HAND_SCALE, CARD_ZOOM_TIME));
        }
    }

    public void OnBetterLookAtCard()
    {
        if (betterLookPosition == null)
            return;

        Debug.Log("Let's have a better look at the card. ");
        switch (cardState)
        {
            case CardState.InHand:
                // Scale 1.0 shows the card at full size at betterLookPosition, against 0.3 in
                // hand.
                StartCoroutine(ZoomCard(1.0f, 0.5f));
                StartCoroutine(MoveCard(betterLookPosition, 0.5f));
                SetPlayableIndicator(true);
                cardState = CardState.ZoomedIn;
                break;

            case CardState.ZoomedIn:
                StartCoroutine(ZoomCard(CARD_IN_HAND_SCALE, 0.5f));
                StartCoroutine(MoveCard(handTransform, localPositionInHand, 0.5f));
                SetPlayableIndicator(CombatManager.instance.currentActor.CanPlayCard(card));
                cardState = CardState.InHand;
    		    break;

            default:
                break;
        }
    }

    IEnumerator ZoomCard(float targetScale, float zoomTime = 0.5f)
    {
        float t = 0.0f;
        Vector3 originalScale = this.transform.localScale;

        // Lerps from the current scale, so a zoom started mid-animation continues from where it
        // is; with zoomTime 0.1 at 60 frames per second this takes about six frames. The final
        // assignment snaps to the exact target because the loop exits before t / zoomTime reaches
        // 1.
        while (t < zoomTime)
        {
            this.transform.localScale = Vector3.Lerp(originalScale, Vector3.one * targetScale, t / zoomTime);
            t += Time.deltaTime;
            yield return null;
        }

        this.transform.localScale = Vector3.one * targetScale;
    }

    IEnumerator MoveCard(Transform targetLocation, Vector3 localPositionOffset, float moveTime = 1f)
    {
        // Reparenting with worldPositionStays true keeps the card where it is on screen, so the
        // lerp starts from its current spot in the new parent's local space and ends at
        // localPositionOffset.
        this.transform.SetParent(targetLocation, true);
        Vector3 oldLocation = this.transform.localPosition;

        float t = 0f;

        while (t < moveTime)
        {
            this.transform.localPosition = Vector3.Lerp(oldLocation, localPositionOffset, t / moveTime);
            t += Time.deltaTime;
            yield return null;
        }

        this.transform.localPosition = localPositionOffset;
    }

    /// <summary>
    /// Moves to the target's own origin, as used for betterLookPosition.
    /// </summary>
    IEnumerator MoveCard(Transform targetLocation, float moveTime = 1f)
    {
        yield return MoveCard(targetLocation, Vector3.zero, moveTime);
    }

    public void AssignCard(CardData card)
    {
        cardNameText.text = card.name;
        actionPointCostText.text = "AP: " + card.actionPointCost;

        AssignCardBackground(card.element);

        if (cardImageDictionary == null)
        {
            LoadCardImages();
        }
        if (cardImageDictionary.ContainsKey(card.name))
        {
            cardImage.sprite = cardImageDictionary[card.name];
        }

        cardText.text = card.cardText;
        cardNumberText.text = "#" + card.cardNumber;

        // A maxInDeck of -1 means no limit and is shown as an infinity sign; any other value is
        // printed as is.
        if (card.maxInDeck == -1)
            maxInDeckText.text = "Max: ∞";
        else
            maxInDeckText.text = "Max: " + card.maxInDeck;
        


        // PlayCard, SelectTarget and the playable checks read this stored reference.
        this.card = card;
    }

    /// <summary>
    /// Does nothing unless there is a current actor, combat is active and that actor can play the
    /// card. Enemy or Friendly cards with no target yet go through SelectTarget; other cards are
    /// played at once.
    /// </summary>
    public void PlayCard()
    {
        if (CombatManager.instance.currentActor == null)
            return;

        if (!CombatManager.instance.combatActive)
            return;

        if (!CombatManager.instance.currentActor.CanPlayCard(card))
            return;

        // The card needs a target and it doesn't have one yet.
        if (card.target == null && card.requiredTargetType == CardData.TargetType.Enemy)
        {
            StartCoroutine(SelectTarget());
        }
        else if (card.target == null && card.requiredTargetType == CardData.TargetType.Friendly)
        {
            StartCoroutine(SelectTarget());
        }
        else
        {
            CombatManager.instance.PlayCard(CombatManager.instance.currentActor, card);
        }
    }

    public void SetLocalPositionInHand(Vector3 newOriginalPosition)
    {
        localPositionInHand = newOriginalPosition;
        StartCoroutine(MoveCard(handTransform, newOriginalPosition, 0.2f));
    }

    /// <summary>
    /// Asks SelectionManager to pick a target, polls once per frame until the card's target is set,
    /// then plays it for whoever is the current actor at that moment.
    /// </summary>
    IEnumerator SelectTarget()
    {
        SelectionManager.instance.SelectTargetForCard(card);

        while (card.target == null)
        {
            yield return null;
        }

        // card.target is filled in at this point; let's play the card!
        CombatManager.instance.PlayCard(CombatManager.instance.currentActor, card);
    }

    /// <summary>
    /// Half opacity through the CanvasGroup marks a card that cannot be played; full opacity
    /// otherwise.
    /// </summary>
    public void SetPlayableIndicator(bool value)
    {
        if (!value)
        {
            this.GetComponent<CanvasGroup>().alpha = 0.5f;
        }
        else
        {
            this.GetComponent<CanvasGroup>().alpha = 1f;
        }
    }

    void AssignCardBackground(CardData.Element element)
    {
        if (cardBGDictionary == null)
        {
            LoadCardBackgrounds();
        }

        // Only Fire and Water swap the background, using sprites named Card_Fire and Card_Water;
        // other elements keep the Image's existing sprite.
        switch (element)
        {
            case CardData.Element.Fire:
                this.GetComponent<Image>().sprite = cardBGDictionary["Card_Fire"];
                break;
            
            case CardData.Element.Water:
                this.GetComponent<Image>().sprite = cardBGDictionary["Card_Water"];
                break;

            default:
                break;
        }
    }
}
