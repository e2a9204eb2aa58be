/*
 * Fills a details panel with one body part's stats: name, current and starting hp, description,
 * damage range, targeting mode, accuracy and spirit contribution. Each field is written only when
 * its Text or Slider is assigned, so a panel can leave some out. Display turns the panel on and
 * delegates the bar to UpdateHpBar, and Hide turns it off again.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class AbilityDefinition
{
}

public class AbilityDetails : MonoBehaviour
{
    public GameObject visualParent;
    public Text nameText;
    public Text hpText;
    public Slider hpBar;
    public Text description;
    public Text accuracy;
    public Text damage;
    public Text targeting;
    public Text spiritHP;

    /// <summary>
    /// A null part logs a warning and returns before the panel is shown; every other value is read
    /// through part.definition, which BodyPart looks up in PartDatabase on each access.
    /// </summary>
    public void Display(BodyPart part)
    {
        if(part == null)
        {
            Debug.LogWarning("Can't display null part information");
            return;
        }
        visualParent.SetActive(true);
        if(nameText != null)
        {
            nameText.text = part.definition.name;
        }

        if (hpText != null)
        {
            // Shows current over starting hp, for example hp 7 of 10 reads "7/10".
            hpText.text = part.hp + "/" + part.definition.startingHp;
        }

        if(description!= null)
        {
            description.text = part.definition.Description;
        }
        
        if(hpBar != null)
        {
            // The null check lives here because UpdateHpBar writes to hpBar without checking it.
            UpdateHpBar(part);
        }

        if (damage != null)
        {
            damage.text = part.definition.DamageLow + "-" + part.definition.DamageHigh;
        }
        
        if (targeting != null)
        {
            targeting.text = part.definition.targetingMode.ToString();
        }

        if (accuracy != null)
        {
            accuracy.text = part.definition.accuracy.ToString();
        }

        if (spiritHP != null)
        {
            spiritHP.text = part.definition.spiritContribution.ToString();
        }
    }

    public void UpdateHpBar(BodyPart part)
    {
        float normalizedHP = 0f;
        if (part.definition.startingHp != 0)
        {
            // The fraction maps onto 0..maxValue: hp 5 of 10 on a bar with maxValue 100 gives 50.
            // A starting hp of 0 leaves the fraction at 0, so the bar empties instead of dividing
            // by zero.
            normalizedHP = (float)part.hp / part.definition.startingHp;
        }
        hpBar.value = Mathf.Lerp(0, hpBar.maxValue, normalizedHP);
    }

    public void Hide()
    {
        visualParent.SetActive(false);
    }
}
