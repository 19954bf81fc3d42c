/*
 * Wraps the NavMeshAgent on this object so other scripts can set or read its destination and stop
 * or resume it, while Update eases the Animator's Speed parameter toward targetSpeed.
 */
using UnityEngine;
using UnityEngine.AI;

public class AI_MoveToLocation : MonoBehaviour
{
    public Vector3 Destination
    {
        get { return m_navMeshAgent.destination; }
    }

    public float targetSpeed = 0;
    NavMeshAgent m_navMeshAgent;
    Animator m_animator;
    const float SPEED_DAMPING = 12f;
    const string ANIMATOR_PARAMETER_SPEED_FLOAT_NAME = "Speed";

    void Awake()
    {
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        m_animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Each frame closes a fraction deltaTime*12 of the gap; at 60 fps that is about 20% per
        // frame, so the blend settles within a fraction of a second.
        m_animator.SetFloat(ANIMATOR_PARAMETER_SPEED_FLOAT_NAME,
            Mathf.Lerp( m_animator.GetFloat(ANIMATOR_PARAMETER_SPEED_FLOAT_NAME), targetSpeed, Time.deltaTime * SPEED_DAMPING));
    }

    public void SetDestination(Vector3 destination)
    {
        m_navMeshAgent.destination = destination;
    }

    public void Stop()
    {
        m_navMeshAgent.Stop();
    }

    public void Resume()
    {
        m_navMeshAgent.Resume();

    }
}
