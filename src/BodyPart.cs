/*
 * Holds one body part's runtime state: its id, current hp and status. Its static data, such as
 * name, starting hp, sprites and ability, is fetched from PartDatabase by id on every access to
 * definition. TakeDamage and Heal keep hp within 0 and the definition's starting hp.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BodyPart
{
    public BodyPartID id;
    [HideInInspector]
    public int hp = 10;
    [HideInInspector]
    public Status status;

    public BodyPartDefinition definition
    {
        get
        {
            return PartDatabase.instance.GetDefinition(id);
        }
    }

    /// <summary>
    /// Entity uses this to give each created enemy its own part objects.
    /// </summary>
    public BodyPart(BodyPart source)
    {
        hp = source.hp;
        status = source.status;
        id = source.id;
    }

    public void TakeDamage(int amount)
    {
        Debug.Log("Damaging Part " + amount + " " + definition.name);
        if(amount < 0)
        {
            Debug.Log("Negative Damage");
        }
        // Negative amounts are logged but still applied, which raises hp up to the clamp. For
        // example, hp 3 taking 5 goes to -2, is marked Dead and set to 0.
        hp -= amount;
        if(hp <= 0)
        {
            status = Status.Dead;
            hp = 0;
        }
        hp = Mathf.Clamp(hp, 0, definition.startingHp);
    }

    public void Heal(int amount)
    {
        if (amount < 0)
        {
            Debug.Log("Negative healing!");
        }
        // Status is untouched, so a Dead part stays Dead after healing.
        hp += amount;
        hp = Mathf.Clamp(hp, 0, definition.startingHp);
    }

    public void Initialize(bool heal = true)
    {
        // With heal false, hp is left as it is.
        if(heal == true)
        {
            hp = definition.startingHp;
        }
    }
}
