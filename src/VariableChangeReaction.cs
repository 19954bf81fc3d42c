using UnityEngine;

/// <summary>
/// Base of the scripts that react each time a story variable is set.
/// </summary>
public abstract class VariableChangeReaction : MonoBehaviour
{
    public string variableToObserve;

    protected abstract void Init();
    protected abstract void ReactionToTrigger(string varName, object value);

    private void Start()
    {
        Init();
        DialogueManager.Instance.ObserveVariable(variableToObserve, ReactionToTrigger);
    }
}
