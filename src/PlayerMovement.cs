/*
 * Turns the player toward axis input each frame and feeds its strength to the animator, then lets
 * Fire1 start dialogue with an NPC in front. Input is rotated 225 degrees about the vertical axis.
 * Only rotation and the Speed parameter are set here; the CharacterController supplies just its
 * radius.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Animator m_animator;
    private CharacterController m_characterController;

    private const float INTERACTION_DISTANCE = 1.5f;
    private const float INTERACTION_RADIUS = 0.5f;

    private const string ANIMATOR_PARAMETER_SPEED_FLOAT_NAME = "Speed";

    public bool interactive = true;

    private void Start()
    {
        m_animator = GetComponent<Animator>();
        m_characterController = GetComponent<CharacterController>();
    }

    private void Update()
    {
        // Speed is reset to zero first, so any early return below leaves the character idle.
        m_animator.SetFloat( ANIMATOR_PARAMETER_SPEED_FLOAT_NAME, 0 );

        if( DialogueManager.Instance.hasActiveDialogue )
            return;

        if( !interactive )
            return;

        Vector3 input = new Vector3( Input.GetAxis( "Horizontal" ), 0, Input.GetAxis( "Vertical" ) );
        input = Quaternion.Euler( 0, 225, 0 ) * input;

        float inputSpeed = input.magnitude;

        // Probes for ground two radii ahead. If nothing is found, it tries only the X or only the
        // Z part, probed four radii out, and stops if there is still no ground.
        var ray = Physics.Raycast( transform.position + input * m_characterController.radius * 2, Vector3.down );

        if( !ray )
        {
            if( Physics.Raycast( transform.position + new Vector3( input.x, 0, 0 ) * m_characterController.radius * 4, Vector3.down ) )
            {
                input = new Vector3( input.x, 0, 0 );
            }
            else
            if( Physics.Raycast( transform.position + new Vector3( 0, 0, input.z ) * m_characterController.radius * 4, Vector3.down ) )
            {
                input = new Vector3( 0, 0, input.z );
            }
            if( !Physics.Raycast( transform.position + input * m_characterController.radius * 2, Vector3.down ) )
            {
                return;
            }
            // Normalize input
            input = input.normalized * inputSpeed;
        }
        
        // Move player
        if( inputSpeed > 0.01f )
        {
            // Turns at most 1080 degrees per second. It is skipped for near-zero input, which has
            // no direction to look at.
            transform.rotation = Quaternion.RotateTowards( transform.rotation,
                Quaternion.LookRotation( input ), 360 * 3 * Time.deltaTime );
        }

        // Diagonal input can exceed length 1; for example, (1, 0, 1) has length of about 1.41 and
        // is clamped to 1.
        inputSpeed = Mathf.Clamp01( inputSpeed );

        m_animator.SetFloat( ANIMATOR_PARAMETER_SPEED_FLOAT_NAME, inputSpeed );

        if( Input.GetButtonDown( "Fire1" ) )
        {
            RaycastHit hit;
            if( Physics.SphereCast( transform.position + Vector3.up, INTERACTION_RADIUS, transform.forward, out hit, INTERACTION_DISTANCE ) )
            {
                Debug.Log( "Hit: " + hit.collider.name );
                NPC_Dialogue npc = hit.collider.GetComponent<NPC_Dialogue>();
                if( npc != null )
                {
                    npc.StartDialogue();
                }
                else
                {
                    DialogueManager.Instance.windowShouldClose = false;
                }
            }
            else
            {
                DialogueManager.Instance.windowShouldClose = false;
            }
        }
    }
}
