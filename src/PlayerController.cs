/*
 * Drives the player's monster in battle. On wake it creates the entity from startingID, and it
 * rebuilds the hp slider, name and three visualizers whenever the entity marks its UI dirty.
 * UseAbility plays one turn: it reports the attack to BattleManager, fires healing parts at the
 * player and other parts at the enemy, charges the part its useCost, then hands the turn back
 * after half a second. Every frame, CheckStatus shows or hides the four ability panels by slot and
 * calls Die when no usable part remains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour 
{
	[HideInInspector]
	public Entity entity;

	public EntityID startingID;
	public AbilityDetails details;
	public AbilityDetails ritualDetails;
	public bool turn;
	/// <summary>
	/// Holds the backup slots for the ritual screen. Awake fills it with four nulls so that
	/// RitualController can index slots 0 to 3 directly.
	/// </summary>
	public List<BodyPart> partInventory;
	
	public AbilityPanel panel0;
	public AbilityPanel panel1;
	public AbilityPanel panel2;
	public AbilityPanel panel3;

	public UnityEvent OnDeath;
	public UnityEvent OnDamage;

	public EntityVisualizer visualizer;
	public EntityVisualizer ritualVisualizer;
	public EntityVisualizer endVisualizer;

    public static PlayerController instance { get; private set; }

	public Slider hpBar;
	public Text hpText;

	public Text nameText;
	
	const string delimeter = "/";

	public void UpdateName()
	{
		nameText.text = entity.Name;
	}
	
	public void UpdateHpBar()
	{
		if(hpText != null)
		{
			// Shows spirit as current over starting, for example 12/20.
			hpText.text = entity.spirit+delimeter+entity.startingSpirit;
		}

		float normalizedHp = 0;

		if(entity.startingSpirit != 0)
		{
			// For example, 12 of 20 spirit gives 0.6 of the slider's maxValue. Zero starting
			// spirit leaves the bar empty instead of dividing by zero.
			normalizedHp = (float)entity.spirit / entity.startingSpirit;
			Debug.Log("Normalized HP "+entity.Name+" "+normalizedHp);
		}

		hpBar.value = Mathf.Lerp(0, hpBar.maxValue, normalizedHp);
	}

	public void Awake()
	{
		// Unlike the databases, there is no duplicate check here, so a later copy replaces the
		// shared instance.
		instance = this;
		partInventory = new List<BodyPart>();
		for(int i = 0; i < 4; i ++)
		{
			partInventory.Add(null);
		}
		// Relies on EntityDatabase.instance already being set when this Awake runs.
		entity = EntityDatabase.instance.CreateEntity(startingID);
	}

	public void UpdateVisuals()
	{
		// The flag is cleared first so that the rebuild runs once per change rather than every
		// frame.
		entity.UIDirty = false;
		UpdateHpBar();
		UpdateName();
		visualizer.BuildVisuals(entity, true);
		endVisualizer.BuildVisuals(entity, true);
		ritualVisualizer.BuildVisuals(entity, true);
	}

	public void Update()
	{
		if(entity.UIDirty)
		{
			UpdateVisuals();
		}
		CheckStatus();
	}

	public void Die()
	{
		turn = false;
		BattleManager.instance.PlayerDeath();
		OnDeath.Invoke();
	}

	public void BeginBattle()
	{
		entity.PrepareForBattle(true);
		UpdateHpBar();
		UpdateName();
		UpdateAbilityPanels();
	}

	public void BeginTurn()
	{
		turn = true;
		UpdateAbilityPanels();
		CheckStatus();
	}

	public void TakeTurn()
	{
		// turn is cleared at once, so UseAbility refuses further clicks during the half-second
		// wait.
		turn = false;
		BattleManager.instance.PlayerTakeTurn();
		UpdateAbilityPanels();
		StartCoroutine(AnimateTurn());
	}

	/// <summary>
	/// Hands control back to BattleManager half a second after the player acts.
	/// </summary>
	IEnumerator AnimateTurn()
	{
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.EndPlayerTurn();
	}

	/// <summary>
	/// Returns Entity Alive = true, Entity Dead = False
	/// </summary>
	public bool CheckStatus()
	{
		// Starts false, so an entity with no usable part, or with no parts at all, counts as dead.
		bool alive = false;
		if(entity.dead)
		{
			Die();
			return false;
		}
		for(int i = 0; i < entity.parts.Count; i ++)
		{
			if(entity.parts[i] != null && entity.parts[i].status != Status.Dead && entity.parts[i].status != Status.Disabled)
			{
				alive = true;
				// Only slots 0 to 3 have panels, so parts past index 3 still keep the entity alive
				// but change no panel.
				switch(i)
				{
					case 0:
					panel0.Show();
					break;
					case 1:
					panel1.Show();
					break;
					case 2:
					panel2.Show();
					break;
					case 3:
					panel3.Show();
					break;
				}
			}
			else
			{
				switch(i)
				{
					case 0:
					panel0.Hide();
					break;
					case 1:
					panel1.Hide();
					break;
					case 2:
					panel2.Hide();
					break;
					case 3:
					panel3.Hide();
					break;
				}
			}
		}
		if(!alive)
		{
			Die();
		}
		return alive;
	}

	/// <summary>
	/// Clears the dead flag and heals, so the next battle finds the monster alive.
	/// </summary>
	public void Retreat()
	{
		entity.Reset();
	}
	
	public void UseAbility(int slot)
	{
		if(turn)
		{
			// An out-of-range slot does nothing, and the turn is not spent.
			if(entity.parts.Count > slot) //Make sure that the slot is valid
			{
				Debug.Log(entity.Name+" "+entity.parts[slot].definition.name);
				if(entity.parts[slot].status != Status.Dead && entity.parts[slot].status != Status.Disabled)
				{
					BattleManager.instance.PlayerAttack(entity.parts[slot].id);
					// Healing parts target the player's own entity, and every other part targets
					// the current enemy.
					if(entity.parts[slot].definition.targetingMode == AbilityTarget.Healing)
					{
						entity.parts[slot].definition.Activate(entity, entity.parts[slot].definition.id);
					}
					else
					{
						entity.parts[slot].definition.Activate(EnemyController.instance.entity, entity.parts[slot].definition.id);
					}

					// The cost is charged only after the ability has fired.
					entity.parts[slot].TakeDamage(entity.parts[slot].definition.useCost);
				}
				else
				{
					Debug.Log("Failed to activate ability, not valid");
					// A dead or disabled part returns before TakeTurn, so the player keeps the
					// turn.
					return;
				}
				TakeTurn();
			}
		}
		else
		{
			Debug.Log("Not Player turn");
		}
	}

	public void UpdateAbilityPanels()
	{
		// Panels for slots past the part count are hidden. A null part within range leaves its
		// panel as it was.
		if(entity.parts.Count >= 1)
		{
			UpdatePanel(entity.parts[0], panel0);
		}
		else
		{
			panel0.Hide();
		}
		if(entity.parts.Count >= 2)
		{
			UpdatePanel(entity.parts[1], panel1);
		}
		else
		{
			panel1.Hide();
		}
		if(entity.parts.Count >= 3)
		{
			UpdatePanel(entity.parts[2], panel2);
		}
		else
		{
			panel2.Hide();
		}
		if(entity.parts.Count >= 4)
		{
			UpdatePanel(entity.parts[3], panel3);
		}
		else
		{
			panel3.Hide();
		}
	}

	public void UpdatePanel(BodyPart part, AbilityPanel panel)
	{
		if(part != null)
		{
			panel.Display(part);
		}
	}
	
	public void DisplayAbilityInfo(int slot)
	{
		// Both detail panels show the same part, and a null details field skips both of them.
		if(details != null && slot < entity.parts.Count)
		{
			if(entity.parts[slot] != null)
			{
				details.Display(entity.parts[slot]);
				ritualDetails.Display(entity.parts[slot]);
			}
		}
	}
}
