/*
 * Shows one inventory or deck entry as a card face plus a count label. A count of 0 dims the card,
 * -1 shows Inf, and counts above 1 are printed. A count of exactly 1 shows no label, so 3 reads
 * "3" and 1 reads nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CardInventoryEntry : MonoBehaviour
{
    public UI_Card ui_card;    
    public Text inventoryCountText;

    public void AssignCard(CardData card, int inventoryCount)
    {
        if (ui_card == null)
        {
            ui_card = GetComponentInChildren<UI_Card>();
        }            
        ui_card.AssignCard(card);

        inventoryCountText.enabled = false;
        ui_card.SetPlayableIndicator(true);
        if (inventoryCount == 0)
        {
            ui_card.SetPlayableIndicator(false);
        }

        if (inventoryCount == -1)
        {
            inventoryCountText.enabled = true;
            inventoryCountText.text = "Inf";
        }
        
        if (inventoryCount > 1)
        {
            inventoryCountText.enabled = true;
            inventoryCountText.text = inventoryCount.ToString();
        }
    }
}
