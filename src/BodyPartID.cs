/*
 * Lists the body part identifiers that PartDatabase and SoundDatabase use as lookup keys, one
 * value per part kind, grouped by the creature or source each part comes from.
 */
using UnityEngine;

public enum BodyPartID
{
	/// <summary>
	/// SoundDatabase falls back to this entry's attack sound when a part has none of its own.
	/// </summary>
	Flesh,

	Barney_Antlers,
	Barney_Arm,
	Barney_Beak,
	
	Base_Small,
	Base_Large,
	
	Bear_Arm,
	Bear_Head,
	Bear_Leg,

	Crab_Cannon,
	Crab_Claw,
	Crab_Head,
	
	Deer_Horns,
	Deer_Leg,
	Deer_Tail,

	Eagle_Tail,
	Eagle_Talon,
	Eagle_Wing,

	Guard_Head,
	Guard_Shield,
	Guard_Spear,

	Hunter_Crossbow,
	Hunter_Katar,
	Hunter_Potions,

	Knight_Head,
	Knight_Leg,
	Knight_Sword,

	Mage_Head,
	Mage_Staff,
	Mage_Wand,

	Pyramid_Eye,
	Pyramid_Feet,
	Pyramid_Pyramid,

	Snake_Body,
	Snake_Head,
	Snake_Tail,
	
	Squid_Eye,
	Squid_Tentacle,
	Squid_Tongue,
	
	Villager_Fork,
	Villager_Head,
	Villager_Torch,

	Wolf_Arm,
	Wolf_Head,
	Wolf_Leg,

	Bulubous_Spike,
	Mass_Of_Eyes,
	Tendrilly_Things,

	Octocrab_Head,
	Octocrab_Beak,
	Octocrab_Body,

	Killer_Nematode_Face,
	Killer_Nematode_Wing,
	Killer_Nematode_Tail,

	Driftwood

}
