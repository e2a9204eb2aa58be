/*
 * Drives one clickable ability panel. Show and Hide toggle its visual root, and Enable and Disable
 * set the button's interactable flag. Display writes a part's name and description and refills the
 * hp slider through UpdateHpBar.
 */
using UnityEngine.UI;
using UnityEngine;

public class AbilityPanel : MonoBehaviour
{
    public GameObject visualParent;
    public Button button;
    public Slider hpSlider;
    public Text partName;
    public Text description;

    public void DisableButton()
    {
        
    }
    public void Hide()
    {
        visualParent.SetActive(false);
    }

    public void Show()
    {
        visualParent.SetActive(true);
    }

    public void Disable()
    {
        button.interactable = false;
    }

    public void Enable()
    {
        button.interactable = true;
    }

	/// <summary>
	/// Only the text fields and slider are null-checked here, so part must be set.
	/// </summary>
	public void Display(BodyPart part)
    {
        if(partName != null)
        {
            partName.text = part.definition.name;
        }

        if (description != null)
        {
            description.text = part.definition.Description;
        }

        if (hpSlider != null)
        {
            UpdateHpBar(part);
        }
    }

    public void UpdateHpBar(BodyPart part)
    {
        float normalizedHP = 0f;
        if (part.definition.startingHp != 0)
        {
            // For example hp 3 of 12 gives 0.25, which puts the slider at a quarter of maxValue; a
            // starting hp of 0 skips this and leaves the slider empty.
            normalizedHP = (float)part.hp / part.definition.startingHp;
            Debug.Log("Normalized HP " + part.definition.name + " " + normalizedHP);
        }
        hpSlider.value = Mathf.Lerp(0, hpSlider.maxValue, normalizedHP);
    }
}
