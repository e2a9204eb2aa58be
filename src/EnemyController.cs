/*
 * Owns the current enemy Entity and its UI. ChangeEntity builds a fresh copy from EntityDatabase,
 * and BeginBattle prepares it and refreshes the bar, name and part displays. Update rebuilds
 * visuals whenever the entity flags UIDirty. On its turn it checks whether the enemy still stands,
 * picks a random part and activates that part's ability: on itself when healing, on the player
 * otherwise. It then waits half a second before handing the turn back to BattleManager. Death is
 * reported to BattleManager.EnemyDeath before OnDeath fires.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public static EnemyController instance { get; private set; }
    [HideInInspector]
    public Entity entity;
    public AbilityDetails details;
    public UnityEvent OnDeath;
    public UnityEvent OnDamage;
    public UnityEvent OnPartDeath;
    public UnityEvent OnBattle;
    public PartDisplay part0;
    public PartDisplay part1;
    public PartDisplay part2;
    public Slider hpBar;
    public Text hpText;
    public Text nameText;
    public EntityVisualizer visualizer;
    public bool turn;
    /// <summary>
    /// Reset to 0 at the start of each turn and compared against limit while rerolling unusable
    /// picks.
    /// </summary>
    private int tries;
    private int limit = 100;
    private const string delimeter = "/";

    public void Awake()
    {
        instance = this;
    }

    public void UpdateVisuals()
    {
        if (entity != null)
        {
            entity.UIDirty = false;
            UpdateHpBar();
            UpdateName();
            visualizer.BuildVisuals(entity, false);
        }
    }

    public void Update()
    {
        // Polling the dirty flag keeps visuals from being rebuilt every frame; UpdateVisuals
        // clears the flag before rebuilding.
        if(entity.UIDirty)
        {
            UpdateVisuals();
        }
    }

    public void UpdateName()
    {
        nameText.text = entity.Name;
    }

    public void UpdateHpBar()
    {
        if (hpText != null)
        {
            // Spirit is shown as current over starting, for example "12/20", which fills the bar
            // to 0.6 of maxValue. A starting spirit of 0 empties the bar.
            hpText.text = entity.spirit + delimeter + entity.startingSpirit;
        }

        float normalizedHP = 0f;
        if (entity.startingSpirit != 0)
        {
            normalizedHP = (float)entity.spirit / entity.startingSpirit;
            Debug.Log("Normalized HP " + entity.Name + " " + normalizedHP);
        }
        hpBar.value = Mathf.Lerp(0, hpBar.maxValue, normalizedHP);
    }

    public void Die()
    {
        BattleManager.instance.EnemyDeath();
        turn = false;
        OnDeath.Invoke();
    }

    public void BeginBattle()
    {
        entity.PrepareForBattle();
        UpdateHpBar();
        UpdateName();
        OnBattle.Invoke();
        DisplayParts();
    }

    public void ChangeEntity(EntityID newEntity)
    {
        entity = EntityDatabase.instance.CreateEntity(newEntity);
        entity.Reset();
    }

    /// <summary>
    /// The enemy counts as alive only if it is not dead and at least one part is neither Dead nor
    /// Disabled. An empty part list therefore counts as defeated. Any defeat calls Die and returns
    /// false.
    /// </summary>
    public bool CheckStatus()
    {
        bool alive = false;
        if(entity.dead)
        {
            Die();
            return false;
        }
        for (int x = 0; x < entity.parts.Count; x++)
        {
            if (entity.parts[x].status != Status.Dead && entity.parts[x].status!=Status.Disabled)
            {
                alive = true;
            }
        }
        if (!alive)
        {
            Die();
        }
        return alive;
    }

	public void BeginTurn()
    {
        // On defeat, EndTurn is never reached; control goes through Die to EnemyDeath and on to
        // the ritual.
        if(!CheckStatus())
        {
            return;
        }
        turn = true;
        tries = 0;
        UseAbility(ChooseAbility());
        DisplayParts();
        StartCoroutine(AnimateTurn());
    }

    IEnumerator AnimateTurn()
    {
        yield return new WaitForSeconds(0.5f);
        EndTurn();
    }

    public void UseAbility(int slot)
    {
        if(turn)
        {
            if(entity.parts.Count >= slot)
            {
                Debug.Log(entity.Name + " " + entity.parts[slot].definition.name);
                if(entity.parts[slot].status != Status.Dead && entity.parts[slot].status != Status.Disabled)
                {
                    // The attack event and sound are raised before the ability takes effect. A
                    // Healing ability is activated on the enemy's own entity with 0.5, and any
                    // other on the player's entity with 0.8.
                    BattleManager.instance.EnemyAttack(entity.parts[slot].id);
                    if(entity.parts[slot].definition.targetingMode == AbilityTarget.Healing)
                    {
                        entity.parts[slot].definition.Activate(entity, entity.parts[slot].definition.id, 0.5f);
                    }
                    else
                    {
                        entity.parts[slot].definition.Activate(PlayerController.instance.entity, entity.parts[slot].definition.id, 0.8f);
                    }
                }
                else
                {
                    Debug.Log("Failed to activate ability, not valid");
                    // A pick that lands on a Dead or Disabled part rerolls by calling itself.
                    // CheckStatus has already ensured that at least one usable part exists.
                    UseAbility(ChooseAbility());
                    if(tries > limit)
                    {
                        return;
                    }
                    tries++;
                }
            }
        }
    }

    int ChooseAbility()
    {
        // Uniform over every part index, usable or not.
        return Random.Range(0, entity.parts.Count);
    }

    public void EndTurn()
    {
        turn = false;
        BattleManager.instance.EndEnemyTurn();
    }

    public void DisplayParts()
    {
        // Only the first three parts have display slots. With two parts, part0 and part1 are
        // filled and part2 keeps whatever it showed before.
        if (entity.parts.Count >= 1)
        {
            part0.Display(entity.parts[0]);
        }
        if (entity.parts.Count >= 2)
        {
            part1.Display(entity.parts[1]);
        }
        if (entity.parts.Count >= 3)
        {
            part2.Display(entity.parts[2]);
        }
    }

    public void DisplayAbilityInfo(int slot)
    {
        // Does nothing when no details panel is assigned or the slot is past the last part.
        if(details!= null && slot < entity.parts.Count)
        {
            details.Display(entity.parts[slot]);
        }
    }

}
