/*
 * Shows one friendly combat actor's name, hit points and portrait, and highlights the panel while
 * that actor is the active one. The labels and portrait stay hidden until AssignCombatActor
 * supplies an actor. After that, Update refreshes the text each frame, and the combat manager's
 * actor-change event sets the CanvasGroup alpha to full or half.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UI_Friendly : MonoBehaviour {
    const float ACTIVE_COMBAT_ACTOR_INDICATION_SCALE_INCREASE_FACTOR = 1.25f;


    public CombatActor actor;
    public Text actorNameLabel, hitPointsLabel;
    public Image characterPortrait;

    void Awake() {
        hitPointsLabel.enabled = false;
        characterPortrait.enabled = false;
        actorNameLabel.enabled = false;
    }
	// Use this for initialization
	void Start () {
        CombatManager.instance.OnCombatActorChanged += OnCombatActorChanged;

	}
	
	// Update is called once per frame
	void Update () {
        if(actor == null) {
            return;
        }


        // The bold tags only render as bold if rich text is enabled on the Text component.
        actorNameLabel.text = "<B>"+actor.name+"</B>";
        hitPointsLabel.text = actor.RemainingHitPoints + " / " + actor.MaxHitPoints;
	}

    public void AssignCombatActor(CombatActor actor, Sprite portrait) {
        this.actor = actor;

        gameObject.name = actor.name;
        characterPortrait.sprite = portrait;
        actorNameLabel.enabled = true;
        hitPointsLabel.enabled = true;
        characterPortrait.enabled = true;

        // The panel starts dimmed, and only an actor-change event naming this actor raises it to
        // full alpha.
        GetComponent<CanvasGroup>().alpha = 0.5f;
    }

    void OnCombatActorChanged(CombatActor activeActor) {
        // A panel with no assigned actor ignores the event and keeps its alpha.
        if(actor == null) {
            return;
        }

        if (activeActor == actor) {
            GetComponent<CanvasGroup>().alpha = 1;
        } else {
            GetComponent<CanvasGroup>().alpha = 0.5f;
        }
    }
}
