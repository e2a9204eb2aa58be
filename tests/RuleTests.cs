/*
 * Checks how Entity.Damage spreads damage over parts and spirit for each targeting mode, and which
 * values the default attack roll can take. Each test calls PlayTests.Load first, which builds a
 * scene and seeds UnityEngine.Random.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The battle rules: damage by targeting mode, and the damage roll.</summary>
public class RuleTests
{
	/// <summary>
	/// A fresh, reset Deer has 15 spirit and parts of 10, 10 and 5 hp, 25 in all.
	/// </summary>
	static Entity Deer()
	{
		Entity deer = EntityDatabase.instance.CreateEntity(EntityID.Deer);
		deer.Reset();
		return deer;
	}

	[Fact]
	public void DamageFollowsTheTargetingMode()
	{
		PlayTests.Load();
		Entity deer = Deer();
		deer.Damage(3, AbilityTarget.FirstSlot);
		Assert.Equal((7, 12), (deer.parts[0].hp, deer.spirit));

		deer = Deer();
		// The deer has only three parts, so a fourth-slot hit touches none, yet spirit still falls
		// by 3.
		deer.Damage(3, AbilityTarget.FourthSlot);
		Assert.Equal(25, deer.parts.Sum(p => p.hp));
		Assert.Equal(12, deer.spirit);

		deer = Deer();
		deer.parts[1] = null;
		// With the second slot emptied, no part is hit, but spirit still falls.
		deer.Damage(3, AbilityTarget.SecondSlot);
		Assert.Equal(15, deer.parts[0].hp + deer.parts[2].hp);
		Assert.Equal(12, deer.spirit);
		// All hits both remaining parts for 2 each, 15 to 11, and spirit loses 2 per part hit, 12
		// to 8.
		deer.Damage(2, AbilityTarget.All);
		Assert.Equal((11, 8), (deer.parts[0].hp + deer.parts[2].hp, deer.spirit));

		deer = Deer();
		deer.Damage(5, AbilityTarget.Spirit);
		// Healing 2 takes spirit from 10 to 12 and raises the parts' total from 25 to 28.
		deer.Damage(2, AbilityTarget.Healing);
		Assert.Equal((12, 28), (deer.spirit, deer.parts.Sum(p => p.hp)));
		deer.Damage(20, AbilityTarget.Spirit);
		Assert.True(deer.dead);
	}

	[Fact]
	public void TheDamageRollReachesDamageHigh()
	{
		PlayTests.Load();
		HashSet<int> dealt = new HashSet<int>();
		PlayTests.Heard(() =>
		{
			for (int i = 0; i < 200; i++)
			{
				Entity deer = Deer();
				PartDatabase.instance.DefaultAttack(deer, AbilityTarget.Spirit, BodyPartID.Base_Small, 1f);
				// A spirit of 15 means the attack missed, so it adds nothing to the set.
				if (deer.spirit < 15)
					dealt.Add(15 - deer.spirit);
			}
		});
		// The set being exactly 2, 3 and 4 shows that the roll's upper bound, 4, can be reached.
		Assert.Equal(new[] { 2, 3, 4 }, dealt.OrderBy(d => d));
	}
}
