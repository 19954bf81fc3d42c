/*
 * Gives the player a fixed list of cards, by name, once an observed integer variable is reported
 * as positive. The cards go either into the deck or into the card inventory, both held by
 * DialogueManager.
 */
using UnityEngine;
public class AddCardsToInventoryOnVariableChange : VariableChangeReaction
{
    public bool addCardsToDeck; // if true, cards are added to deck, otherwise to inventory
    public string[] cardsToAdd;

    protected override void Init()
    {
    }
    protected override void ReactionToTrigger(string varName, object value)
    {
        // Only an exact int passes; any other value type is logged as an error and ignored.
        if (value.GetType() != typeof(int))
        {
            Debug.LogError("Value passed is of type: " + value.GetType() + " instead of type integer as expected.");
            return;
        }

        int intValue = (int)value;

        // Values for other variable names are ignored, as are zero and negative values.
        if (varName == variableToObserve)
        {
            if (intValue > 0)
            {
                // The inventory path calls SaveInventory right after adding, while the deck path
                // only calls AddCardToDeck.
                if (addCardsToDeck)
                {
                    foreach (var cardName in cardsToAdd)
                    {
                        DialogueManager.Instance.deck.AddCardToDeck(cardName);
                    }
                }
                else
                {
                    var inventory = DialogueManager.Instance.cardInventory;

                    foreach (var cardName in cardsToAdd)
                    {
                        inventory.AddToInventory(cardName);
                    }
                    inventory.SaveInventory();
                }
            }
        }

    }
}
