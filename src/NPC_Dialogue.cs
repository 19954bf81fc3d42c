/*
 * Starts the dialogue knot named in its field through DialogueManager.
 */
using UnityEngine;

public class NPC_Dialogue : MonoBehaviour
{
    public string knot;

    public void StartDialogue()
    {
        DialogueManager.Instance.StartDialogue(knot);
    }
}
