/*
 * Models a combatant as a list of BodyParts plus a pooled spirit value, whose maximum is the sum
 * of each part's spiritContribution. Damage routes by AbilityTarget to one slot, all slots, a
 * random slot or spirit directly. Part damage also removes the same amount of spirit, and spirit
 * reaching zero marks the entity dead. Most changes set UIDirty, which EnemyController polls to
 * rebuild its visuals.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Entity
{
    public EntityID id;
    public string Name = "Unnamed One";
    public List<BodyPart> parts;
    [HideInInspector]
    public int startingSpirit;
    [HideInInspector]
    public int spirit;

    public bool dead
    {
        get; private set;
    }

    public bool UIDirty;

    /// <summary>
    /// Copies name, id and new part objects only; spirit and startingSpirit are left for Reset or
    /// PrepareForBattle to compute, as ChangeEntity does through Reset.
    /// </summary>
    public Entity(Entity source)
    {
        Name = source.Name;
        id = source.id;
        parts = new List<BodyPart>();
        for (int x = 0; x < source.parts.Count; x++)
        {
            parts.Add(new BodyPart(source.parts[x]));
        }
    }

    public void PrepareForBattle(bool heal = true)
    {
        InitializeHealth(heal);
    }

    void InitializeHealth(bool heal = true)
    {
        // Parts contributing 5, 5 and 10 give a starting spirit of 20. startingSpirit is
        // recomputed even when heal is false, while spirit and part hp are then left unchanged.
        startingSpirit = GetStartingHealth();
        if (heal == true)
        {
            spirit = startingSpirit;
            for (int x = 0; x < parts.Count; x++)
            {
                if (parts[x] != null)
                {
                    parts[x].Initialize();
                }
            }
        }
        DirtyUI();
    }

    public void Reset()
    {
        InitializeHealth();
        // The only place dead is cleared.
        dead = false;
    }

    public void DirtyUI()
    {
        UIDirty = true;
    }

    public void Heal(int amount)
    {
        spirit += amount;
        ClampHealth();
        DirtyUI();
    }

    public void ClampHealth()
    {
        spirit = Mathf.Clamp(spirit, 0, startingSpirit);
    }

    public void Die()
    {
        dead = true;
    }

    public void DamageRandom(int amount)
    {
        int randomPart = Random.Range(0, parts.Count);
        DamageSlot(amount, randomPart);
    }

    void SpiritDamage(int amount)
    {
        // For example, spirit 5 taking 8 drops to -3, so the entity dies and spirit is set to 0. A
        // negative amount raises spirit, clamped to startingSpirit.
        spirit -= amount;
        if (spirit <= 0)
        {
            Die();
            spirit = 0;
        }
        else
        {
            ClampHealth();
        }
    }
    /// <summary>
    /// Each part takes at least 1, and spirit loses the total: with 3 parts and 4 damage each part
    /// loses 4 and spirit loses 12. Empty slots take nothing.
    /// </summary>
    public void DamageAll(int amount)
    {
        int totalAmount = 0;
        amount = Mathf.Max(1, amount);
        for (int x = 0; x < parts.Count; x++)
        {
            if (parts[x] != null)
            {
                totalAmount += amount;
                parts[x].TakeDamage(amount);
            }
        }
        SpiritDamage(totalAmount);
    }

    /// <summary>
    /// An out-of-range or empty slot redirects to a random part, and spirit is then reduced only
    /// once, inside DamageRandom.
    /// </summary>
    public void DamageSlot(int amount, int slot)
    {
        // For example, FourthSlot on a three-part entity gives slot 3, which is past the end, so a
        // random part is hit instead.
        if (slot >= parts.Count || parts[slot] == null)
        {
            DamageRandom(amount);
        }
        else
        {
            parts[slot].TakeDamage(amount);
            SpiritDamage(amount);
        }
    }
    public void Healing(int amount)
    {
        Heal(amount);
    }

    public void Damage(int amount, AbilityTarget target)
    {
        switch (target)
        {
            case AbilityTarget.FirstSlot:
                DamageSlot(amount, 0);
                break;
            case AbilityTarget.SecondSlot:
                DamageSlot(amount, 1);
                break;
            case AbilityTarget.ThirdSlot:
                DamageSlot(amount, 2);
                break;
            case AbilityTarget.FourthSlot:
                DamageSlot(amount, 3);
                break;
            case AbilityTarget.All:
                DamageAll(amount);
                break;
            case AbilityTarget.Random:
                DamageRandom(amount);
                break;
            case AbilityTarget.Spirit:
                SpiritDamage(amount);
                break;
            // Healing is routed through Heal, and any other target value falls back to a random
            // part.
            case AbilityTarget.Healing:
                Heal(amount);
                break;
            default:
                DamageRandom(amount);
                break;
        }
        DirtyUI();
    }

    public int GetStartingHealth()
    {
        int health = 0;
        // A null list or null slots add nothing, so an entity without parts has 0 starting spirit.
        if(parts != null)
        {
            for (int x = 0; x < parts.Count; x++)
            {
                if (parts[x] != null)
                {
                    health += parts[x].definition.spiritContribution;
                }
            }
        }
        return health;
    }
}
