/*
 * Loads effect prefabs from the Resources SFX folder into two dictionaries, then subscribes to
 * every combat actor's card-play and effect-over-time events and spawns a matching visual effect
 * for each. The card's target type decides where the effect goes. Enemies get a 3D effect at their
 * model's world position. Friendlies get a 2D effect at their UI portrait, mapped through
 * SfxCamera2D and flattened to z 0. A prefab is found by card name plus a suffix, so a missing
 * prefab means no effect. Each spawned instance is parented to this manager and destroyed after 5
 * seconds, and OnDisable removes the subscriptions from the same actor lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFX_Manager : MonoBehaviour
{
	const string SFX_PREFAB_PATH = "SFX";
	public Camera SfxCamera2D;

	/// <summary>
	/// Keys are full prefab names, such as a prefab named Fireball_3D_IE; the spawn methods rebuild
	/// that key from the card name and a suffix, so a card shows an effect only if a prefab with
	/// exactly that name was loaded.
	/// </summary>
	public Dictionary<string, GameObject> immediateEffectSFXPrefab = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> effectOverTimePrefab = new Dictionary<string, GameObject>();
	
	// Start is called before the first frame update
	void Start()
    {
		// Both dictionaries are filled before any handler is subscribed, so every event can
		// already look up its prefab.
		LoadImmediateEffectPrefabs();
		LoadEffectOverTimePrefabs();

		// Only actors already in the combat lists when Start runs are subscribed; OnDisable walks
		// the same lists to unsubscribe.
		foreach (CombatActor actor in CombatManager.instance.enemies)
		{
			actor.OnPlayCard += OnImmediateEffect;
			actor.OnEffectOverTime += OnEffectOverTime;
		}
		foreach (CombatActor actor in CombatManager.instance.friendlies)
		{
			actor.OnPlayCard += OnImmediateEffect;
			actor.OnEffectOverTime += OnEffectOverTime;
		}
    }

    void OnDisable()
    {
		foreach (CombatActor actor in CombatManager.instance.enemies)
		{
			actor.OnPlayCard -= OnImmediateEffect;
			actor.OnEffectOverTime -= OnEffectOverTime;
		}
		foreach (CombatActor actor in CombatManager.instance.friendlies)
		{
			actor.OnPlayCard -= OnImmediateEffect;
			actor.OnEffectOverTime -= OnEffectOverTime;
		}
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// Picks where and in which space to show a played card's effect: enemies get a 3D effect in
	/// world space, friendlies a 2D effect at their portrait as seen by SfxCamera2D.
	/// </summary>
	void OnImmediateEffect(CombatActor actor, CardData card)
	{
		Vector3 positionInWorld = Vector3.zero;
		Vector3 screenPosition;

		switch (card.requiredTargetType)
		{
			// For Self the acting actor is the target, and membership in the enemy list decides
			// between its 3D model and its 2D portrait.
			case CardData.TargetType.Self:
				// Friendly?
				if (CombatManager.instance.enemies.Contains(actor))
				{
					// It's an enemy
					positionInWorld = EnemyController.instance.GetVisualsForEnemy(actor).transform.position;
					Spawn3DEffect_IE(card, positionInWorld);
				}
				else
				{
					screenPosition = UI_FriendlyStats.instance.GetCharacterPortraitPosition(actor.name);
					// ScreenToWorldPoint treats the z of the screen position as distance from the
					// camera; the result's z is then replaced by 0 so every 2D effect is placed at
					// z 0.
					positionInWorld = SfxCamera2D.ScreenToWorldPoint(screenPosition);
					Spawn2DEffect_IE(card, new Vector3(positionInWorld.x, positionInWorld.y, 0));
				}
				break;

			case CardData.TargetType.Enemy:
				positionInWorld = EnemyController.instance.GetVisualsForEnemy(card.target).transform.position;
				Spawn3DEffect_IE(card, positionInWorld);
				break;
			
			case CardData.TargetType.Friendly:
				Debug.Log("target:" + card.target.name);
				screenPosition = UI_FriendlyStats.instance.GetCharacterPortraitPosition(card.target.name);

				positionInWorld = SfxCamera2D.ScreenToWorldPoint(screenPosition);

				Spawn2DEffect_IE(card, new Vector3(positionInWorld.x, positionInWorld.y, 0));
				break;

			// An effect on all enemies spawns once at the EnemyController's own position rather
			// than once per enemy.
			case CardData.TargetType.AllEnemies:
				Spawn3DEffect_IE(card, EnemyController.instance.transform.position);
				break;

			case CardData.TargetType.AllFriendlies:
				// One 2D effect is placed at the midpoint of the friendly portraits instead of one
				// per portrait.
				screenPosition = UI_FriendlyStats.instance.GetMiddleOfCharacterPortraitsPosition();
				positionInWorld = SfxCamera2D.ScreenToWorldPoint(screenPosition);

				Spawn2DEffect_IE(card, new Vector3(positionInWorld.x, positionInWorld.y, 0));
				break;
		}
	}

	/// <summary>
	/// Returns without spawning when no prefab named card name plus _3D_IE was loaded. The instance
	/// is parented to this manager and removed after 5 seconds regardless of its own length.
	/// </summary>
	void Spawn3DEffect_IE(CardData card, Vector3 position)
	{
		if (!immediateEffectSFXPrefab.ContainsKey(card.name + "_3D_IE"))
		{
			return;
		}

		Debug.Log("Triggered immediate special effect: " + card.name);
		GameObject effect = Instantiate(immediateEffectSFXPrefab[card.name + "_3D_IE"], this.transform);
		effect.transform.position = position;

		Destroy(effect, 5);
	}

	void Spawn2DEffect_IE(CardData card, Vector3 position)
	{
		if (!immediateEffectSFXPrefab.ContainsKey(card.name + "_2D_IE"))
		{
			return;
		}

		Debug.Log("Triggered immediate special effect: " + card.name);
		GameObject effect = Instantiate(immediateEffectSFXPrefab[card.name + "_2D_IE"], this.transform);
		effect.transform.position = position;

		Destroy(effect, 5);
	}

	/// <summary>
	/// Same pattern as the immediate spawners, but it reads the over-time dictionary with the
	/// _3D_EOT suffix.
	/// </summary>
	void Spawn3DEffect_EOT(CardData card, Vector3 position)
	{
		if (!effectOverTimePrefab.ContainsKey(card.name + "_3D_EOT"))
		{
			return;
		}

		Debug.Log("Triggered EOT special effect: " + card.name);
		GameObject effect = Instantiate(effectOverTimePrefab[card.name + "_3D_EOT"], this.transform);
		effect.transform.position = position;

		Destroy(effect, 5);
	}

	void Spawn2DEffect_EOT(CardData card, Vector3 position)
	{
		if (!effectOverTimePrefab.ContainsKey(card.name + "_2D_EOT"))
		{
			return;
		}

		Debug.Log("Triggered EOT special effect: " + card.name);
		GameObject effect = Instantiate(effectOverTimePrefab[card.name + "_2D_EOT"], this.transform);
		effect.transform.position = position;

		Destroy(effect, 5);
	}

	/// <summary>
	/// Mirrors OnImmediateEffect for an effect over time: the target type and target come from the
	/// card stored in the effect, while Self resolves to the actor raising the event.
	/// </summary>
	void OnEffectOverTime(CombatActor actor, EffectOverTime eot)
	{
		Vector3 positionInWorld = Vector3.zero;
		Vector3 screenPosition;

		switch (eot.card.requiredTargetType)
		{
			case CardData.TargetType.Self:
				// Friendly?
				if (CombatManager.instance.enemies.Contains(actor))
				{
					// It's an enemy
					positionInWorld = EnemyController.instance.GetVisualsForEnemy(actor).transform.position;
					Spawn3DEffect_EOT(eot.card, positionInWorld);
				}
				else
				{
					screenPosition = UI_FriendlyStats.instance.GetCharacterPortraitPosition(actor.name);
					positionInWorld = SfxCamera2D.ScreenToWorldPoint(screenPosition);
					Spawn2DEffect_EOT(eot.card, new Vector3(positionInWorld.x, positionInWorld.y, 0));
				}
				break;

			case CardData.TargetType.Enemy:
				positionInWorld = EnemyController.instance.GetVisualsForEnemy(eot.card.target).transform.position;
				Spawn3DEffect_EOT(eot.card, positionInWorld);
				break;
			
			case CardData.TargetType.Friendly:
				Debug.Log("target:" + eot.card.target.name);
				screenPosition = UI_FriendlyStats.instance.GetCharacterPortraitPosition(eot.card.target.name);

				positionInWorld = SfxCamera2D.ScreenToWorldPoint(screenPosition);

				Spawn2DEffect_EOT(eot.card, new Vector3(positionInWorld.x, positionInWorld.y, 0));
				break;

			case CardData.TargetType.AllEnemies:
				Spawn3DEffect_EOT(eot.card, EnemyController.instance.transform.position);
				break;

			case CardData.TargetType.AllFriendlies:
				screenPosition = UI_FriendlyStats.instance.GetMiddleOfCharacterPortraitsPosition();
				positionInWorld = SfxCamera2D.ScreenToWorldPoint(screenPosition);

				Spawn2DEffect_EOT(eot.card, new Vector3(positionInWorld.x, positionInWorld.y, 0));
				break;
		}
	}

	
	/// <summary>
	/// Loads every GameObject under the SFX folder and keeps those whose name contains _IE; Add
	/// throws on a second prefab with the same name, and a name holding both _IE and _EOT lands in
	/// both dictionaries.
	/// </summary>
	void LoadImmediateEffectPrefabs()
	{
		GameObject[] prefabs = Resources.LoadAll<GameObject>(SFX_PREFAB_PATH);

		foreach (GameObject prefab in prefabs)
		{
			if (prefab.name.Contains("_IE"))
			{
				// It's an immediate special effect
				immediateEffectSFXPrefab.Add(prefab.name, prefab);
			}
		}
	}

	void LoadEffectOverTimePrefabs()
	{
		GameObject[] prefabs = Resources.LoadAll<GameObject>(SFX_PREFAB_PATH);

		foreach (GameObject prefab in prefabs)
		{
			if (prefab.name.Contains("_EOT"))
			{
				// It's an effect over time special effect
				effectOverTimePrefab.Add(prefab.name, prefab);
			}
		}

	}

	/// <summary>
	/// Returns true with the EnemyController's position for a null actor, or with the visual from
	/// enemyVisualsDictionary for an enemy. A friendly, or an actor in neither list, gives
	/// Vector3.zero and false.
	/// </summary>
	bool GetActorPosition(CombatActor actor, out Vector3 position)
	{
		if (actor == null)
		{
			position = EnemyController.instance.transform.position;
			return true;
		}

		if (CombatManager.instance.enemies.Contains(actor))
		{
			// It's an enemy
			position = EnemyController.instance.enemyVisualsDictionary[actor].transform.position;
			return true;
		}

		if (CombatManager.instance.friendlies.Contains(actor))
		{
			// It's a friendly
			position = Vector3.zero;
			return false;
		}

		position = Vector3.zero;
		return false;
	}
}
