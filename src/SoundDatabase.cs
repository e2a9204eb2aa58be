/*
 * Builds two lookups when it wakes, attack sounds keyed by BodyPartID and creature calls keyed by
 * EntityID, from lists set in the Inspector. Unknown IDs fall back to the Flesh attack sound or
 * the ElderMonSpawn call, so both of those entries need to be present.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundDatabase : MonoBehaviour 
{
	public List<AttackSound> attackDefinitions;
	public List<CallSound> callDefinitions;

	Dictionary<BodyPartID, AttackSound> attackDatabase;
	Dictionary<EntityID, CallSound> callDatabase;

	public static SoundDatabase instance { get; private set; }

	public AttackSound GetDefinition(BodyPartID id)
	{
		if(attackDatabase.ContainsKey(id))
			return attackDatabase[id];
		else
		{
			Debug.LogWarning("Could not find sound definition for "+id);
			// If Flesh has no entry either, the dictionary indexer throws KeyNotFoundException.
			return attackDatabase[BodyPartID.Flesh];
		}
	}

	public CallSound GetDefinition(EntityID id)
	{
		if(callDatabase.ContainsKey(id))
			return callDatabase[id];
		else
		{
			Debug.LogWarning("No Sound defined for "+id);
			// Same fallback rule as for attacks, but with ElderMonSpawn as the fallback key.
			return callDatabase[EntityID.ElderMonSpawn];
		}
	}

	private void Awake()
	{
		Debug.Log("Initializing Sound Database");

		if(instance == null)
			instance = this;
		else
		{
			Debug.LogError("Only one instance may exist");
			Destroy(this);
		}
		CompileDatabase();
	}

	private void CompileDatabase()
	{
		attackDatabase = new Dictionary<BodyPartID, AttackSound>();
		// Returning here also skips the call section below, so callDatabase stays null.
		if(attackDefinitions == null)
		{
			Debug.LogError("No Entity attackDefinitions Defined!");
			return;
		}

		for(int i = 0; i < attackDefinitions.Count; i ++)
		{
			if(attackDefinitions[i] != null)
			{	
				// On a duplicate ID the earlier entry wins, in both lists.
				if(!attackDatabase.ContainsKey(attackDefinitions[i].id))
				{
					attackDatabase.Add(attackDefinitions[i].id, attackDefinitions[i]);
				}
				else
				{
					Debug.LogWarning("Discarding entry "+i+" already contains ID "+attackDefinitions[i].id);
				}
			}
			else
			{
				Debug.LogError("Invalid entry in Entity attackDatabase at index "+i);
			}
		}

		callDatabase = new Dictionary<EntityID, CallSound>();
		if(callDefinitions == null)
		{
			Debug.LogError("No Entity callDefinitions Defined!");
			return;
		}

		for(int i = 0; i < callDefinitions.Count; i ++)
		{
			if(callDefinitions[i] != null)
			{	
				if(!callDatabase.ContainsKey(callDefinitions[i].id))
				{
					callDatabase.Add(callDefinitions[i].id, callDefinitions[i]);
				}
				else
				{
					Debug.LogWarning("Discarding entry "+i+" already contains ID "+callDefinitions[i].id);
				}
			}
			else
			{
				Debug.LogError("Invalid entry in Entity database at index "+i);
			}
		}
	}
}
