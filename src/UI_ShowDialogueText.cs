/*
 * Shows dialogue lines and response buttons on a panel. Show splits an optional speaker name off
 * before the first colon, shows that speaker's registered portrait, and writes the line either at
 * once or a few characters per frame. Pressing Fire1 after the line is fully written hides the
 * panel and runs the callback passed to Show. ShowResponsOptions instead fills the panel with one
 * button per option, and each button reports its own index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_ShowDialogueText : MonoBehaviour {

    public GameObject dialoguePanel;
    public GameObject characterPortraitPanel;
    public Image characterPortraitImage;
    public Text text;
    public Button responsOptionPrefab;

    public bool typeWriter = false;
    public float charactersPerSecond = 60;

    /// <summary>
    /// Callback run by Hide. It is kept after running, so it stays set until a later Show replaces
    /// it.
    /// </summary>
    System.Action OnActionComplete;

    /// <summary>
    /// Awake's Hide sets this false. It becomes true once a line is fully written and false again
    /// on Hide, and Show is ignored while it is true.
    /// </summary>
    bool isShowing = true;
    List<Button> responsButtons;

    string charName = string.Empty;
    string charLine = string.Empty;

    Dictionary<string, Sprite> characterPortraits;

    void Awake() {
        characterPortraits = new Dictionary<string, Sprite>();
        responsButtons = new List<Button>();
        // Starts with the panel closed. No callback runs here because none has been set yet.
        Hide();
    }

    void Update() {
        
        // Fire1 has no effect while a line is being typed, because isShowing only turns true after
        // the last character.
        if(isShowing && Input.GetButtonDown("Fire1")) {
            Hide();
        }
    }

    void Hide() {
        dialoguePanel.SetActive(false);
        isShowing = false;

        if (OnActionComplete != null) {
            OnActionComplete();
        }
    }

    public void ShowResponsOptions(string[] options, System.Action<int> responsID) {
        ClearResponses();
        dialoguePanel.SetActive(true);

        RectTransform responsOptionRT = responsOptionPrefab.GetComponent<RectTransform>();
        // The prefab's own anchored position is the first button's spot, and each later button
        // sits one prefab height lower. With y = −20 and a height of 30, the third option is at
        // −20 − 2×30 = −80.
        float verticalAnchoredPos = responsOptionRT.anchoredPosition.y;
        float horizontalAnchoredPos = responsOptionRT.anchoredPosition.x;

        for (int i=0; i < options.Length; i++) {
            Button option = Instantiate(responsOptionPrefab, dialoguePanel.transform);
            option.GetComponent<RectTransform>().anchoredPosition = new Vector2(horizontalAnchoredPos, verticalAnchoredPos - (i * responsOptionRT.sizeDelta.y));
            option.GetComponentInChildren<Text>().text = options[i];
            option.gameObject.SetActive(true);

            // Each iteration gets its own copy of the index, because a lambda that captured i
            // would see the loop variable's final value.
            int new_i = i;

            option.onClick.AddListener(delegate { responsID(new_i); });

            responsButtons.Add(option);
        }
        text.text = string.Empty;

        // An empty options array makes this index throw ArgumentOutOfRangeException.
        StartCoroutine(SelectFirstObjectCR(responsButtons[0].gameObject));
    }

    IEnumerator SelectFirstObjectCR(GameObject firstButton) {
        EventSystem.current.SetSelectedGameObject(null);

        yield return null;

        EventSystem.current.SetSelectedGameObject(firstButton);
    }

    void ClearResponses() {
        foreach(Button responsButton in responsButtons) {
            Destroy(responsButton.gameObject);
        }

        responsButtons.Clear();
    }

    public void Show(string text, System.Action showCompleteAction) {
        if (isShowing) {
            return;
        }

        // Any response buttons are removed before the line is written.
        ClearResponses();

        OnActionComplete = showCompleteAction;

        dialoguePanel.SetActive(true);

        ParseString(text);

        ShowCharacterPortrait();

        if (typeWriter) {
            StartCoroutine(TypeWrite(charLine, charName));
        } else {
            if (charName.Length > 0) {
                this.text.text = "<B>"+charName+"</B>\n"+charLine;
            } else {
                this.text.text = charLine;
            }
            isShowing = true;
        }
    }

    IEnumerator TypeWrite(string text, string charName) {
        string showString = string.Empty;

        if(charName.Length > 0) {
            showString = "<B>"+charName+"</B>\n";
        }

        char[] charArray = text.ToCharArray();
        // The step size is fixed from the first frame's deltaTime. At 60 characters per second and
        // about 0.016 s per frame, floor(0.96) is raised to 1; at about 0.1 s per frame the step
        // is 6.
        int charactersPerFrame = Mathf.Max(Mathf.FloorToInt(charactersPerSecond * Time.deltaTime), 1);

        for(int i=0; i<text.Length; i+= charactersPerFrame) {

            for (int j = 0; j < charactersPerFrame; j++) {
                // Guards the last step, which can run past the end when the text length is not a
                // multiple of the step.
                if (i + j < charArray.Length) {
                    showString += charArray[i + j];
                }
                this.text.text = showString;
            }

            yield return null;
        }
        isShowing = true;
    }

    void ParseString(string text) {

        if (text.Contains(":")) {
            // A split limit of 2 keeps later colons in the line, so "Guard: Halt: now" gives name
            // "Guard" and line "Halt: now". The name is not trimmed, so a space before the colon
            // stays in it.
            string[] lineParts = text.Split(new char[] { ':' }, 2);
            charName = lineParts[0];
            charLine = lineParts[1].TrimStart(' ');
        } else {
            charName = string.Empty;
            charLine = text;
        }
    }

    void ShowCharacterPortrait() {
        // With no speaker, or a speaker who has no registered sprite, the portrait panel is
        // hidden.
        if(charName == string.Empty) {
            characterPortraitPanel.SetActive(false);
            return;
        }

        if (characterPortraits.ContainsKey(charName)) {
            characterPortraitImage.sprite = characterPortraits[charName];
            characterPortraitPanel.SetActive(true);
        } else {
            characterPortraitPanel.SetActive(false);
        }
    }

    public void RegisterCharacterPortrait(string characterName, Sprite portrait) {
        // Indexer assignment means registering the same name again replaces its sprite instead of
        // throwing.
        characterPortraits[characterName] = portrait;
    }
}
