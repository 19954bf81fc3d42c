using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scenes as the example builds them. The engine's state is global, so every test starts
/// from a clean save, no pending combat or encounters, and fixed random numbers.
/// </summary>
public abstract class GameTest
{
    protected static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    static GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Scenes.Register();
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        CombatManager.combatSetup = null;
        CombatOnTrigger.Encounters = null;
        UnityEngine.Random.InitState(7);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static void Press(string button)
    {
        Input.PressButton(button);
        Engine.Frame();
    }

    protected static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
    }

    protected static void Click(string name)
    {
        UnityEngine.EventSystems.EventSystem.current.Click(Go(name));
        Engine.Frame();
    }

    protected static void Wait(float seconds) => Engine.RunSeconds(seconds);

    protected static GameObject Go(string name) => Engine.Find(name);

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Every visible text, one per line, as the example's screen command shows them.</summary>
    protected static string Screen => string.Join("\n", Engine.Objects.Select(g => g.GetComponent<Text>())
        .Where(t => t != null && t.enabled && t.gameObject.activeInHierarchy && t.text != "").Select(t => t.text));

    /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i * Time.deltaTime < seconds, "timed out");
            Engine.Frame();
        }
    }
}
