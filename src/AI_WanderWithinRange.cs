/*
 * Makes an agent wander at random inside a box around its starting point, using the
 * AI_MoveToLocation on the same object. Update picks a new point either when a countdown runs out
 * or when the agent comes within 0.5 units of its destination. Each new point starts a coroutine
 * that halts the agent for a random pause, after which it walks on at speed 0.5. The countdown
 * covers the pause plus a time allowance, so a point that is never reached is given up.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

[RequireComponent(typeof(AI_MoveToLocation))]
public class AI_WanderWithinRange : MonoBehaviour
{

    NavMeshAgent m_navMeshAgent;
    Animator m_animator;
    AI_MoveToLocation m_AI_MoveToLocation;

    Vector3 originalLocation;

    const float SPEED_DAMPING = 12f;

    public Vector3 bounds = Vector3.zero;

    float newTargetLocationTimer = 0;

    public float maxTimeForTargetLocation = 3f;
    public float averageWalkDelay = 4f;

    // Use this for initialization
    void Start()
    {
        // Recorded once so the wander box stays fixed while the agent moves.
        originalLocation = transform.position;
        m_AI_MoveToLocation = GetComponent<AI_MoveToLocation>();
    }

    // Update is called once per frame
    void Update()
    {
        newTargetLocationTimer -= Time.deltaTime;

        // New target location
        if (newTargetLocationTimer < 0)
        {
            m_AI_MoveToLocation.SetDestination(NewTargetLocation());

            // With the default of 4 s, the pause falls between 2 and 6 s.
            float walkDelay = Random.Range(averageWalkDelay * 0.5f, averageWalkDelay * 1.5f);
            StartCoroutine(WalkDelay(walkDelay));

            // The timeout counts from the end of the pause.
            newTargetLocationTimer = walkDelay + maxTimeForTargetLocation;
        }

        // We haven't reached the destination yet so return.
        if (Vector3.Distance(transform.position, m_AI_MoveToLocation.Destination) > 0.5f)
            return;
      
        m_AI_MoveToLocation.SetDestination(NewTargetLocation());
        float pause = Random.Range(1f, 4f);
        StartCoroutine(WalkDelay(pause));

        // With the default of 3 s, the next timeout falls between 2.25 and 3.75 s after the pause.
        newTargetLocationTimer = pause + Random.Range(maxTimeForTargetLocation * 0.75f, maxTimeForTargetLocation * 1.25f);
    }

    Vector3 NewTargetLocation()
    {
        // Each axis is drawn from -bounds to +bounds, so the box is twice bounds wide; a zero
        // bounds axis keeps that coordinate at the starting value.
        Vector3 newLoc = new Vector3(Random.Range(-bounds.x, bounds.x), Random.Range(-bounds.y, bounds.y), Random.Range(-bounds.z, bounds.z));
        newLoc += originalLocation;
        return newLoc;
    }

    IEnumerator WalkDelay(float delay)
    {
        Stop();
        yield return new WaitForSeconds(delay);
        Resume();
    }

    private void Stop()
    {
        m_AI_MoveToLocation.Stop();
        m_AI_MoveToLocation.targetSpeed = 0;
    }

    private void Resume()
    {
        m_AI_MoveToLocation.Resume();
        m_AI_MoveToLocation.targetSpeed = 0.5f;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 100, 100);

        if (Application.isPlaying)
        {
            Gizmos.DrawWireCube(originalLocation, bounds * 2 + Vector3.one);
        }
        else
        {
            Gizmos.DrawWireCube(transform.position, bounds * 2 + Vector3.one);
        }
    }
}
