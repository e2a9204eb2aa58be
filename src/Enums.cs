/*
 * Shared enums for a part's health state, the kinds of entity that can be created, and how an
 * ability picks its targets.
 */
using UnityEngine;
using UnityEngine.Events;
public enum Status
{
	Normal,
	Disabled,
	Dead
}

public enum EntityID
{
	ElderMonSpawn,

	Deer,
	Wolf,
	Eagle,
	Villager,
	Bear,
	Boss,
	Knight,
	Mage,
	Squid,
	Crab,
	Pyramid,
	Barney,
	Guard,
	Hunter,
	Snake,

	Octocrab,
	Killer_Nematode
}

public enum AbilityTarget
{
	Random,
	All,
	FirstSlot,
	SecondSlot,
	ThirdSlot,
	FourthSlot,
	Spirit,
	Healing
}
