/*
 * Plays an enemy's animations in response to its CombatActor's events and converts its world
 * position into canvas coordinates for UI placement. Start caches the Animator and subscribes the
 * three handlers, and OnDisable removes them so the actor stops calling into a disabled object.
 * Spells also spawn a short-lived effect.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnemyVisuals : MonoBehaviour
{
    public CombatActor enemy;
    public Button button;

    private Animator m_animator;

    private const string ANIMATOR_PARAMETER_DIE_TRIGGER_NAME = "Die";
    private const string ANIMATOR_PARAMETER_TAKEDAMAGE_TRIGGER_NAME = "TakeDamage";
    private const string ANIMATOR_PARAMETER_PHYSICALATTACK_TRIGGER_NAME = "PhysicalAttack";
    private const string ANIMATOR_PARAMETER_CAST_TRIGGER_NAME = "Cast";
    public GameObject castFXPrefab;

    private RectTransform canvasRect;

    private void OnDisable()
    {
        enemy.OnPlayCard -= OnPlayCard;
        enemy.OnDamage -= OnTakeDamage;
        enemy.OnDeath -= OnDeath;
    }

    // Start is called before the first frame update
    private void Start()
    {
        m_animator = GetComponent<Animator>();

        enemy.OnPlayCard += OnPlayCard;
        enemy.OnDamage += OnTakeDamage;
        enemy.OnDeath += OnDeath;
    }

    private void OnPlayCard( CombatActor combatActor, CardData card )
    {
        switch( card.cardType )
        {
            case CardData.CardType.PhysicalAttack:
                m_animator.SetTrigger( ANIMATOR_PARAMETER_PHYSICALATTACK_TRIGGER_NAME );
                break;
            case CardData.CardType.Spell:
                m_animator.SetTrigger( ANIMATOR_PARAMETER_CAST_TRIGGER_NAME );
                // The effect is parented to the enemy, placed at its pivot and removed after five
                // seconds.
                GameObject castFX = Instantiate( castFXPrefab, transform );
                castFX.transform.position = transform.position;
                Destroy( castFX, 5f );
                break;
        }
    }

    private void OnTakeDamage( int damageTaken )
    {
        m_animator.SetTrigger( ANIMATOR_PARAMETER_TAKEDAMAGE_TRIGGER_NAME );
    }

    private void OnDeath()
    {
        m_animator.SetTrigger( ANIMATOR_PARAMETER_DIE_TRIGGER_NAME );
        // The object stays for three seconds after the Die trigger, leaving time for that
        // animation to play.
        Destroy( gameObject, 3 );
    }

    public Vector2 uiAnchoredPosition()
    {
        return uiAnchoredPosition( Vector3.zero );
    }

    public Vector2 uiAnchoredPosition( Vector3 offset )
    {
        if( canvasRect == null )
        {
            // The first Canvas found is cached, so the lookup runs only once.
            canvasRect = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
        }
        // Viewport coordinates run from 0 to 1, and scaling by the canvas size minus half of it
        // centres them. For example, viewport (0.75, 0.5) on an 800x600 canvas gives (200, 0).
        Vector2 ViewportPosition=Camera.main.WorldToViewportPoint( transform.position + offset);
        Vector2 WorldObject_ScreenPosition=new Vector2(
        ((ViewportPosition.x*canvasRect.sizeDelta.x)-(canvasRect.sizeDelta.x*0.5f)),
        ((ViewportPosition.y*canvasRect.sizeDelta.y)-(canvasRect.sizeDelta.y*0.5f)));

        return WorldObject_ScreenPosition;
    }
}
