/*
 * Fills a part's name label and an hp slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartDisplay : MonoBehaviour 
{
	public Slider hpBar;
	public Text displayName;

	public virtual void Display(BodyPart part)
	{
		displayName.text = part.definition.name;
		UpdateHpBar(part);
	}

	public void UpdateHpBar(BodyPart part)
	{
		float normalizedHp = 0;

		// A part at 5 of 10 hp sets the slider to half its maxValue. Zero starting hp leaves the
		// bar empty, and because Lerp clamps, hp above the starting value still shows a full bar.
		if(part.definition.startingHp != 0)
		{
			normalizedHp = (float)part.hp / part.definition.startingHp;
		}

		hpBar.value = Mathf.Lerp(0, hpBar.maxValue, normalizedHp);
	}
}
