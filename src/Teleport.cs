/*
 * Moves the player between scenes through named teleport points. It stores the origin, target and
 * scene as dialogue variables and saves before fading and loading. In the new scene, the teleport
 * whose object name matches the stored target places the player on itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Teleport : MonoBehaviour
{

    public string targetTeleportName;
    public string sceneToLoad;

    /// <summary>
    /// Set on the arrival point so a player spawned inside its trigger is not sent straight back;
    /// it is cleared when the player leaves.
    /// </summary>
    private bool teleportedHere = false;

    private void OnTriggerEnter( Collider other )
    {
        if(other.tag == "Player" && !teleportedHere)
        {
            Debug.Log( "setting originTeleport: " + DialogueManager.Instance.SetVariable( "originTeleport", gameObject.name ) );
            Debug.Log( "setting targetTeleport: " + DialogueManager.Instance.SetVariable( "targetTeleport", targetTeleportName ) );
            DialogueManager.Instance.SetVariable( "currentScene", sceneToLoad );
            DialogueManager.Instance.Save();
            CombatOnTrigger.ResetEncounters();
            StartCoroutine( ChangeScene( sceneToLoad ) );
        }
    }

    private IEnumerator ChangeScene( string sceneToLoad )
    {
        // The scene loads only after the fade coroutine finishes.
        yield return FindObjectOfType<UI_Fade>().Fade( 1f );
        SceneManager.LoadScene( sceneToLoad );
    }

    private void Start()
    {
        object myNameToBeTarget = null;
        DialogueManager.Instance.GetVariableValue( "targetTeleport", ref myNameToBeTarget );
        Debug.Log( "targetTeleport: " + ( string )myNameToBeTarget );
        if( ( string )myNameToBeTarget == gameObject.name )
        {
            GameObject player = GameObject.FindGameObjectWithTag( "Player" );
            player.transform.position = transform.position;
            teleportedHere = true;
        }
    }

    private void OnTriggerExit( Collider other )
    {
        if( other.tag == "Player" && teleportedHere )
        {
            teleportedHere = false;
        }
    }
}
