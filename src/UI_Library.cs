using UnityEngine;
using UnityEngine.UI;

public class UI_Library : MonoBehaviour {

    public CombatActor libraryOwner;

    public Text libraryText;

	// Use this for initialization
	void Start () {
       libraryOwner = CombatManager.instance.friendlies[0];
	}
	
	// Update is called once per frame
	void Update () {
        if(libraryOwner == null) {
            return;
        }
        libraryText.text = libraryOwner.library.Count+" cards";
	}
}
