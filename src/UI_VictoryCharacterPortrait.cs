/*
 * Shows a character's name, level, experience, next-level threshold, attributes, portrait and
 * element icon. It turns on a level-up label when the same character is shown again at a different
 * level. Portraits and element icons are loaded once from Resources into static dictionaries
 * shared by every instance and keyed by sprite name, so element sprites must be named after
 * CardData.Element values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_VictoryCharacterPortrait : MonoBehaviour {
    public const string CHARACTER_PORTRAIT_PATH = "CharacterPortraits";
    public const string ELEMENT_ICON_PATH = "ElementIcons";

    /// <summary>
    /// These are static and filled on the first ShowStats call, so every instance shares one copy
    /// and loads it only once.
    /// </summary>
    public static Dictionary<string, Sprite> actorCharacterPortraitDictionary;
    public static Dictionary<CardData.Element, Sprite> elementIconDictionary;

    public Text nameLabel;
    public Text levelLabel;
    public Text experienceLabel;
    public Text experienceToNextLevelLabel;
    public Text levelupLabel;

    public Image characterPortrait;

    public Image elementIcon;

    public Text attributesLabel;

    /// <summary>
    /// A value of −1 means no earlier level is known for the current character, so no level-up is
    /// shown.
    /// </summary>
    int oldLevel = -1;

    CombatActor character;

    public void ShowStats(CombatActor character) {
        if (actorCharacterPortraitDictionary == null) {
            LoadCharacterPortraits();
        }

        if (elementIconDictionary == null) {
            LoadCardElementIcons();
        }

        // Switching to a different actor resets the remembered level, so the first showing of each
        // actor never flags a level-up.
        if (this.character == null || this.character != character) {
            this.character = character;
            this.oldLevel = -1;
        }

        nameLabel.text = character.name;
        levelLabel.text = "Level: "+character.character.level;
        experienceLabel.text = "Exp: " + character.character.experience;
        experienceToNextLevelLabel.text = "Next level: " + character.character.nextLevelAtExperience;

        if (levelupLabel != null) {
            // For example, if a character is shown at level 3 and then again at level 4, oldLevel
            // is 3 and the label turns on. Showing it again at level 4 turns the label back off.
            if (oldLevel != character.character.level && oldLevel != -1) {
                levelupLabel.enabled = true;
            } else {
                levelupLabel.enabled = false;
            }
        }

        // A character with no matching portrait sprite keeps whatever sprite the Image already
        // had.
        if (actorCharacterPortraitDictionary.ContainsKey(character.name)) {
            characterPortrait.sprite = actorCharacterPortraitDictionary[character.name];
        }

        if(elementIcon != null && elementIconDictionary.ContainsKey(character.Element)) {
            elementIcon.sprite = elementIconDictionary[character.Element];
        }

        if(attributesLabel != null) {
            attributesLabel.text = character.character.AttributesToString();
        }

        oldLevel = character.character.level;
    }

    void LoadCharacterPortraits() {
        actorCharacterPortraitDictionary = new Dictionary<string, Sprite>();
        Sprite[] sprites = Resources.LoadAll<Sprite>(CHARACTER_PORTRAIT_PATH);
        foreach (Sprite sprite in sprites) {
            // Add throws ArgumentException if two sprites in the folder share a name.
            actorCharacterPortraitDictionary.Add(sprite.name, sprite);
        }
    }

    void LoadCardElementIcons() {
        elementIconDictionary = new Dictionary<CardData.Element, Sprite>();

        Sprite[] sprites = Resources.LoadAll<Sprite>(ELEMENT_ICON_PATH);
        foreach (Sprite sprite in sprites) {
            // Enum.Parse throws ArgumentException for a sprite whose name is not a
            // CardData.Element value.
            elementIconDictionary.Add((CardData.Element)System.Enum.Parse(typeof(CardData.Element), sprite.name), sprite);
        }
    }
    
    void Load() {
        actorCharacterPortraitDictionary = new Dictionary<string, Sprite>();
        Sprite[] sprites = Resources.LoadAll<Sprite>(CHARACTER_PORTRAIT_PATH);
        foreach(Sprite sprite in sprites) {
            actorCharacterPortraitDictionary.Add(sprite.name, sprite);
        }
    }
}
