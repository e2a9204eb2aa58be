/*
 * Holds body part definitions set in the Inspector and, when the component wakes, turns them into
 * a lookup by BodyPartID. A part's Activate call goes through the static instance to
 * ActivateAbility, which finds the delegate registered for the part's AttackLogic and runs it. The
 * untargeted form uses the part's own targetingMode, while the targeted form passes on the
 * caller's choice. Both dictionaries are built only in Awake, so no lookup or activation can run
 * before this component has woken.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public enum AttackLogic
{
	Default,
}

/// <summary>
/// Static data for one kind of part. The field defaults describe the plain flesh part, and
/// DefaultAttack reads damage range and accuracy from the entry stored under the source ID.
/// </summary>
[System.Serializable]
public class BodyPartDefinition
{
	public BodyPartID id;
	[Header("Attack")]
	public AbilityTarget targetingMode;
	public AttackLogic logic;
	
	[Header("Visuals")]
	public Sprite playerSprite;
	public Sprite enemySprite;
	public Sprite enemyDamagedSprite;
	
	[Header("Info")]
	public string name = "Flesh";
	public string Description = "Flail the flaccid appendage";
	/// <summary>
	/// A roll from 0 to 99, scaled by accuracyScalar and truncated, hits when it is at most this
	/// value, so 60 hits on 61 of the 100 rolls at scalar 1.
	/// </summary>
	public int accuracy = 60;
	public float accuracyScalar = 1f;
	public int DamageLow = 1;
	public int DamageHigh = 2;
	/// <summary>
	/// PlayerController deals this much damage to the part itself each time the player uses it.
	/// </summary>
	public int useCost = 1;
	
	[Header("Health / Spirit")]
	public int spiritContribution = 5;
	public int startingHp = 10;

	/// <summary>
	/// Both overloads go through the shared instance, and sourceID, not this object, picks the
	/// definition that the attack reads.
	/// </summary>
	public void Activate(Entity targetEntity, BodyPartID sourceID, float scalar = 1)
	{
		PartDatabase.instance.ActivateAbility(logic, targetEntity, sourceID, scalar);
	}
	public void Activate(Entity targetEntity, BodyPartID sourceID, AbilityTarget target, float scalar)
	{
		PartDatabase.instance.ActivateTargetedAbility(logic, targetEntity, sourceID, target, scalar);
	}

}

public class PartDatabase : MonoBehaviour 
{
	public List<BodyPartDefinition> definitions;
	private Dictionary<BodyPartID, BodyPartDefinition> database;

	public static PartDatabase instance { get; private set; }

	/// <summary>
	/// Logs and returns null for an unknown ID, so callers must handle null.
	/// </summary>
	public BodyPartDefinition GetDefinition(BodyPartID id)
	{	
		if(database.ContainsKey(id))
			return database[id];
		else
			Debug.LogError("Failed to locate definition for "+id+" reference is not valid ");
		
		return null;
	}

	/// <summary>
	/// On a duplicate ID the earlier entry wins, and null entries are logged and skipped. A null
	/// list leaves the dictionary empty, so every later lookup fails.
	/// </summary>
	private void CompileDatabase()
	{
		database = new Dictionary<BodyPartID, BodyPartDefinition>();
		if(definitions == null)
		{
			Debug.LogError("No Body Part definitions!");
			return;
		}

		for(int i = 0; i < definitions.Count; i ++)
		{
			if(definitions[i] != null)
			{	
				if(!database.ContainsKey(definitions[i].id))
				{
					database.Add(definitions[i].id, definitions[i]);
				}
				else
				{
					Debug.LogWarning("Discarding entry "+i+" already contains ID "+definitions[i].id);
				}
			}
			else
			{
				Debug.LogError("Invalid entry in part database at index "+i);
			}
		}
	}
	

	/// <summary>
	/// Sets the shared instance and then builds both lookups. A second copy is logged and its
	/// component is destroyed.
	/// </summary>
	private void Awake()
	{
		if(instance == null)
			instance = this;
		else
		{
			Debug.LogError("Only one instance may exist");
			Destroy(this);
		}
		CompileDatabase();
		BuildActivationDatabase();
	}

	/// <summary>
	/// Maps each AttackLogic value to the method that carries it out, and is filled only by
	/// BuildActivationDatabase.
	/// </summary>
	Dictionary<AttackLogic, AbilityActivation> activations;

	public delegate void AbilityActivation(Entity targetEntity, AbilityTarget target , BodyPartID sourceID, float scalar);

	public void ActivateAbility(AttackLogic id, Entity targetEntity, BodyPartID sourceID, float scalar)
	{
		// The logic and the source part must both be registered; otherwise only the error is
		// logged and no damage is dealt.
		if(activations.ContainsKey(id) && database.ContainsKey(sourceID))
		{
			activations[id](targetEntity, database[sourceID].targetingMode, sourceID, scalar);
		}
		else
		{
			Debug.LogError("No Ability Defined for this ID "+id);
		}
	}

	public void ActivateTargetedAbility(AttackLogic id, Entity targetEntity, BodyPartID sourceID, AbilityTarget target, float scalar)
	{
		if(activations.ContainsKey(id) && database.ContainsKey(sourceID))
		{
			// Same as ActivateAbility, except that the caller's target replaces the part's
			// targetingMode.
			activations[id](targetEntity, target, sourceID, scalar);
		}
		else
		{
			Debug.LogError("No Ability Defined for this ID "+id);
		}
}

	public void BuildActivationDatabase()
	{
		activations = new Dictionary<AttackLogic, AbilityActivation>();
		// Default is the only entry, so each new AttackLogic value needs its own line here or it
		// falls to the error branch.
		activations.Add(AttackLogic.Default, DefaultAttack);
	}

	public void DefaultAttack(Entity targetEntity, AbilityTarget target, BodyPartID sourceID, float scalar)
	{
		// Random.Range with ints excludes the upper bound, so 1 is added to reach DamageHigh.
		// The scalar is applied before truncation, so 3 * 0.5 gives 1.
		int baseDamage = (int)(Random.Range(database[sourceID].DamageLow, database[sourceID].DamageHigh + 1) * scalar);
		// accuracyScalar scales the roll rather than the threshold, so a scalar below 1 makes hits
		// likelier: a roll of 90 at 0.5 becomes 45, which hits against accuracy 60.
		int randomRoll = (int)(Random.Range(0, 100) * database[sourceID].accuracyScalar);

		BodyPartDefinition definition = PartDatabase.instance.GetDefinition(sourceID);

		// Damage is applied before BattleManager is told of the hit, and a miss deals no damage at
		// all.
		if(randomRoll <= definition.accuracy)
		{
			targetEntity.Damage(baseDamage, target);
			BattleManager.instance.Hit();
		}
		else
		{
			BattleManager.instance.Miss();
		}
	}
}
