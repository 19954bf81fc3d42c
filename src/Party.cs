/*
 * Holds party gold and the characters by name. Hero (Fire) and Mage (Water) are both potential and
 * current members from construction, and the save restores gold and experience under these names.
 */
using System.Collections.Generic;

public class Party
{
    public List<string> currentPartyMembers = new List<string>();
    public Dictionary<string, StatsBasedCharacter> potentialPartyMembers = new Dictionary<string, StatsBasedCharacter>();
    public int gold = 0;

    public Party()
    {
        potentialPartyMembers.Add("Hero", new StatsBasedCharacter { element = CardData.Element.Fire });
        potentialPartyMembers.Add("Mage", new StatsBasedCharacter { element = CardData.Element.Water });
        currentPartyMembers.Add("Hero");
        currentPartyMembers.Add("Mage");
    }
}
