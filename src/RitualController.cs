/*
 * Runs the part-swapping screen shown after a battle. PlayerWin offers the beaten enemy's parts,
 * while EnemyWin offers the parts of a freshly created ElderMonSpawn and resets battle progress.
 * DisplayParts draws three rows: the player's active parts, the backup inventory kept on
 * PlayerController, and the offered parts. One click selects a slot and a second click swaps it
 * with another, with selectedIndex and selectedList as the only selection state, and DoneClicked
 * clears the selection before telling BattleManager the ritual is over.
 */
using System.Collections.Generic;
using UnityEngine;

public class RitualController : MonoBehaviour 
{
	/// <summary>
	/// The parts offered this ritual, filled from the beaten enemy or a new ElderMonSpawn.
	/// </summary>
	[HideInInspector]
	public List<BodyPart> newParts;
	public List<SummonPartDisplay> activePartDisplays;
	public List<SummonPartDisplay> backupPartDisplays;
	public List<SummonPartDisplay> newPartDisplays;

	public AbilityDetails details;

	private PartList selectedList;
	/// <summary>
	/// -1 means nothing is selected, and selectedList only counts while this is 0 or more.
	/// </summary>
	private int selectedIndex = -1;

	public static RitualController instance { get; private set; }

	public void EnemyWin()
	{
		newParts = EntityDatabase.instance.CreateEntity(EntityID.ElderMonSpawn).parts;
		DisplayParts();
		BattleManager.instance.ResetProgress();
	}
	public void PlayerWin(Entity enemyEntity)
	{
		newParts = enemyEntity.parts;
		DisplayParts();
	}

	public void DisplayParts()
	{
		// Stops at whichever is shorter, the displays or the player's parts, so any extra displays
		// keep their previous state.
		for(int i = 0; i < activePartDisplays.Count && i < PlayerController.instance.entity.parts.Count; i ++)
		{
			if(PlayerController.instance.entity.parts[i] != null && PlayerController.instance.entity.parts[i].status != Status.Dead)
			{
				activePartDisplays[i].Display(PlayerController.instance.entity.parts[i]);
				if(i == selectedIndex && selectedList == PartList.Active)
				{
					activePartDisplays[i].SetState(SummonPartDisplay.State.Selected);
				}
				else
					activePartDisplays[i].SetState(SummonPartDisplay.State.Active);
			}
			else
			{
				activePartDisplays[i].SetState(SummonPartDisplay.State.Empty);
			}
		}
		// Needs partInventory to have at least as many slots as there are backup displays;
		// PlayerController creates four.
		for(int i = 0; i < backupPartDisplays.Count; i ++)
		{
			if(PlayerController.instance.partInventory[i] != null && PlayerController.instance.partInventory[i].status != Status.Dead)
			{
				backupPartDisplays[i].Display(PlayerController.instance.partInventory[i]);
				if(i == selectedIndex && selectedList == PartList.Backup)
				{
					backupPartDisplays[i].SetState(SummonPartDisplay.State.Selected);
				}
				else
					backupPartDisplays[i].SetState(SummonPartDisplay.State.Active);
			}
			else
			{
				backupPartDisplays[i].SetState(SummonPartDisplay.State.Empty);
			}
		}
		for(int i = 0; i < newPartDisplays.Count; i ++)
		{
			// Offered slots past the end of newParts, or holding dead parts, are hidden entirely
			// rather than shown empty.
			if(i < newParts.Count && newParts[i].status != Status.Dead)
			{
				newPartDisplays[i].Display(newParts[i]);
				if(i == selectedIndex && selectedList == PartList.New)
				{
					newPartDisplays[i].SetState(SummonPartDisplay.State.Selected);
				}
				else
					newPartDisplays[i].SetState(SummonPartDisplay.State.Active);
				newPartDisplays[i].gameObject.SetActive(true);
			}
			else
			{
				newPartDisplays[i].gameObject.SetActive(false);
			}
		}

	}

	public void DoneClicked()
	{
		selectedIndex = -1;
		BattleManager.instance.RitualDone();
	}
	
	public void ActiveClicked(int index)
	{
		PartDisplayClicked(index, PartList.Active);
	}
	public void BackupClicked(int index)
	{
		PartDisplayClicked(index, PartList.Backup);
	}
	public void NewClicked(int index)
	{
		// Clicks on hidden offered slots past the end of the list are ignored.
		if(index >= newParts.Count)
			return;

		PartDisplayClicked(index, PartList.New);
	}

	public enum PartList
	{
		Active,
		Backup,
		New
	}

	public void PartDisplayClicked(int clickedIndex, PartList clickedList)
	{
		// The first click only records the selection.
		if(selectedIndex == -1)
		{
			selectedIndex = clickedIndex;
			selectedList = clickedList;
		}
		else
		{
			// Clicking the selected slot a second time cancels the selection.
			if(clickedIndex == selectedIndex && clickedList == selectedList)
			{
				selectedIndex = -1;
				DisplayParts();
				return;
			}
			// An offered part can be picked first but can never be the target, so clicking one
			// second only cancels the selection.
			if(clickedList == PartList.New)
			{
				selectedIndex = -1;
				DisplayParts();
				return;
			}

			BodyPart selectedPart = null;
			BodyPart clickedPart = null;

			Debug.Log("PlayerController.instance.entity.parts.Count (Active): "+PlayerController.instance.entity.parts.Count);
			Debug.Log("PlayerController.instance.partInventory.Count (Backup): "+PlayerController.instance.partInventory.Count);

			// Both parts are read before either slot is written, so the two locals are all the
			// swap needs.
			switch(selectedList)
			{
				case PartList.Active:
				selectedPart = PlayerController.instance.entity.parts[selectedIndex];
				break;
				case PartList.Backup:
				selectedPart = PlayerController.instance.partInventory[selectedIndex];
				break;
				case PartList.New:
				selectedPart = newParts[selectedIndex];
				break;

			}

			switch(clickedList)
			{
				case PartList.Active:
				clickedPart = PlayerController.instance.entity.parts[clickedIndex];
				break;
				case PartList.Backup:
				clickedPart = PlayerController.instance.partInventory[clickedIndex];
				break;

			}

			// Example: selecting backup 2 and then clicking active 0 puts the old active part in
			// backup 2 and the backup part in active 0. When the first pick was an offered part,
			// it leaves newParts and fills the clicked slot, and the part that slot held is kept
			// nowhere on this screen.
			switch(selectedList)
			{
				case PartList.Active:
				PlayerController.instance.entity.parts[selectedIndex] = clickedPart;
				break;
				case PartList.Backup:
				PlayerController.instance.partInventory[selectedIndex] = clickedPart;
				break;
				case PartList.New:
				newParts.RemoveAt(selectedIndex);
				break;

			}

			switch(clickedList)
			{
				case PartList.Active:
				PlayerController.instance.entity.parts[clickedIndex] = selectedPart;
				break;
				case PartList.Backup:
				PlayerController.instance.partInventory[clickedIndex] = selectedPart;
				break;
			}

			// Shows the part that moved into the clicked slot, or the other part when that one is
			// null.
			if(selectedPart != null)
				details.Display(selectedPart);
			else if(clickedPart != null)
				details.Display(clickedPart);

			// A completed swap always ends the selection.
			selectedIndex = -1;
		}

		DisplayParts();
	}

	public void Awake()
	{
		// No duplicate check, so the last copy to wake becomes the shared instance.
		instance = this;
	}
}
