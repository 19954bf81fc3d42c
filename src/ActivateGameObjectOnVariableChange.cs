/*
 * Switches on a list of objects in staggered order once an observed integer variable is reported
 * as positive. ReactionToTrigger arms a timer, and Update then activates each entry whose delay
 * has passed, stopping once every listed object is active.
 */
using UnityEngine;
public class ActivateGameObjectsOnVariableChange : VariableChangeReaction
{
    [SerializeField]
    public GameObjectToActivate[] objectsToActivate;
    public bool gameObjectsForceInactiveOnStart = true;

    private float timer = 0;
    bool isActivating = false;
    protected override void Init()
    {
        if (gameObjectsForceInactiveOnStart)
        {
            foreach (var o in objectsToActivate)
            {
                o.objectToActivate.SetActive(false);
            }
        }
    }
    void Update()
    {
        if (isActivating)
        {
            // Seconds since the trigger started.
            timer += Time.deltaTime;
            foreach (var o in objectsToActivate)
            {
                // Entries that are already active are set again each frame; an entry with delay
                // 1.5 turns on in the first frame where the timer reaches 1.5 s.
                if (timer >= o.delay)
                {
                    Debug.Log("Activating object: " + o.objectToActivate.name);
                    o.objectToActivate.SetActive(true);
                }
            }
            // Check if all are active
            foreach (var o in objectsToActivate)
            {
                if (o.objectToActivate.activeSelf == false)
                    return;
            }
            isActivating = false;
            Debug.Log("Done activating objects.");
        }
    }

    protected override void ReactionToTrigger(string varName, object value)
    {
        // The check compares the exact runtime type, so a boxed long or float is rejected rather
        // than converted.
        if (value.GetType() != typeof(int))
        {
            Debug.LogError("Value passed is of type: " + value.GetType() + " instead of type integer as expected.");
            return;
        }
        int intValue = (int)value;

        if (varName == variableToObserve)
        {
            if (intValue > 0)
            {
                isActivating = true;
                // Resetting the timer makes every delay count from this trigger.
                timer = 0;
            }
        }
    }
}
[System.Serializable]
public struct GameObjectToActivate
{
    public GameObject objectToActivate;
    public float delay;
    public GameObjectToActivate(GameObject objectToActivate, float delay = 0)
    {
        this.objectToActivate = objectToActivate;
        this.delay = delay;
    }
}
