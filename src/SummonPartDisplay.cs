/*
 * A PartDisplay for the ritual screen that, besides the name and hp bar, tints the background and
 * name and shows or hides the label and hp bar according to one of six states. Display chooses
 * Active or Empty depending on whether a part is given, and RitualController may then override
 * that with SetState.
 */
using UnityEngine;
using UnityEngine.UI;

public class SummonPartDisplay : PartDisplay 
{
	public Text displayLabel;
	public Image background;
	public Color inactiveColor;
	public Color activeColor;

	public Color selectedColor;

	public Button button;

	public enum State
	{
		Active,
		ActiveWelcoming,
		Empty,
		EmptyWelcoming,
		Selected,
		Locked
	}

	public State state { get; protected set; }

	public override void Display(BodyPart part)
	{
		if(part != null)
		{
			base.Display(part);
			SetState(State.Active);
		}
		else
		{
			SetState(State.Empty);
		}
	}

	public void SetState(State newState)
	{
		// Repeat calls with the current state are skipped, so the colors are only applied when the
		// state changes.
		if(newState == state)
			return;

		state = newState;

		switch(state)
		{
			case State.Active:
				displayName.enabled = true;
				displayName.color = activeColor;
				displayLabel.enabled = false;
				hpBar.gameObject.SetActive(true);
				background.color = activeColor;
			break;
			case State.ActiveWelcoming:
				displayName.enabled = true;
				displayName.color = selectedColor;
				displayLabel.enabled = false;
				hpBar.gameObject.SetActive(true);
				background.color = selectedColor;
			break;
			case State.Empty:
				displayName.enabled = false;
				displayLabel.enabled = false;
				hpBar.gameObject.SetActive(false);
				background.color = inactiveColor;
			break;
			case State.EmptyWelcoming:
				displayName.enabled = false;
				displayLabel.enabled = false;
				hpBar.gameObject.SetActive(false);
				background.color = selectedColor;
			break;
			// Differs from ActiveWelcoming only in keeping the name in activeColor.
			case State.Selected:
				displayName.enabled = true;
				displayName.color = activeColor;
				displayLabel.enabled = false;
				hpBar.gameObject.SetActive(true);
				background.color = selectedColor;
			break;
			// The only state that shows displayLabel, with fixed text.
			case State.Locked:
				displayName.enabled = false;
				displayLabel.enabled = true;
				displayLabel.color = inactiveColor;
				displayLabel.text = "LOCKED";
				hpBar.gameObject.SetActive(false);
				background.color = inactiveColor;
			break;
		
		}
	}

	void Awake()
	{
		// state starts as Active, the enum's first value, so this switch to Empty does apply its
		// visuals.
		SetState(State.Empty);
	}
}
