/*
 * Each test plays the game the way a player would: it builds a seeded Scene, sends it text
 * commands and advances it with Run, then checks the screens, texts, sprites, volumes and the
 * sound lines written to standard output. Command returns null when it accepts a command and an
 * error text otherwise. Tests run one at a time because they share static state, namely
 * Console.Out, which Heard swaps out, and the single UnityEngine.Random generator, which Load
 * reseeds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the player and the scene do, one test each, through the example's scene and its commands.</summary>
public class PlayTests
{
	/// <summary>
	/// Reseeding before the scene is built makes every random draw the same on each run, so picks
	/// such as the next enemy repeat; the default seed is 1.
	/// </summary>
	internal static Scene Load(int seed = 1)
	{
		UnityEngine.Random.InitState(seed);
		return new Scene();
	}

	internal static void Do(Scene scene, string command)
	{
		// Asserting null makes a rejected command fail the test at once, before Run can hide it.
		Assert.Null(scene.Command(command));
		scene.Run();
	}

	/// <summary>What was played, the sound lines of standard output.</summary>
	internal static string Heard(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter heard = new StringWriter();
		Console.SetOut(heard);
		try
		{
			action();
		}
		finally
		{
			// Restoring in finally keeps a failing action from leaving standard output redirected
			// for the tests after it.
			Console.SetOut(console);
		}
		return heard.ToString();
	}

	// The enemy's spirit is taken, then the healing part passes the turn: the enemy dies as its turn starts.
	static void WinBattle(Scene scene)
	{
		// Reading spirit just before the hit takes it to zero whatever it was, so this works after
		// earlier damage too.
		scene.enemy.entity.Damage(scene.enemy.entity.spirit, AbilityTarget.Spirit);
		Do(scene, "use 3");
	}

	/// <summary>
	/// Only active displays count, so a part taken out of a list drops out; names keep display
	/// order.
	/// </summary>
	static string[] Names(System.Collections.Generic.IEnumerable<PartDisplay> displays) => displays.Where(d => d.gameObject.activeSelf).Select(d => d.displayName.text).ToArray();

	[Fact]
	public void StartAGame()
	{
		Scene scene = Load();
		int starts = 0, turns = 0;
		scene.battle.BattleStart.AddListener(() => starts++);
		scene.battle.OnPlayerTurn.AddListener(() => turns++);
		// Each listener counts calls, so the assert below proves that start raises each event
		// exactly once.
		string heard = Heard(() => Do(scene, "start"));

		Assert.True(scene.battleScreen.activeInHierarchy && !scene.menuScreen.activeInHierarchy);
		Assert.Equal("Deer", scene.enemy.nameText.text);
		Assert.Equal("15/15", scene.enemy.hpText.text);
		Assert.Equal(new[] { "Deer_Horns", "Deer_Leg", "Deer_Tail" }, Names(scene.enemyParts));
		Assert.Equal(new[] { "Flesh", "Base_Small", "Base_Large", "Driftwood" }, scene.panels.Select(p => p.partName.text));
		Assert.Equal("20/20", scene.player.hpText.text);
		Assert.Equal("Forest", scene.battle.background.sprite.name);
		Assert.True(scene.battle.playerTurn && scene.panels.All(p => p.button.interactable));
		Assert.Equal((1, 1), (starts, turns));
		Assert.Single(heard.Split('\n'), line => line.Contains("Enemy: Deer call"));
		// At battle start both guitars play at 0.4 and the player ambience is silent.
		Assert.Equal((0.4f, 0.4f, 0f), (scene.audio.LowGuitar.volume, scene.audio.HighGuitar.volume, scene.audio.PlayerAmbient.volume));
	}

	[Fact]
	public void ReadAPartsDetails()
	{
		Scene scene = Load();
		Do(scene, "start");
		// Info needs no Run and shows the third panel's part.
		Assert.Null(scene.Command("info 2"));
		AbilityDetails details = scene.battleDetails;
		Assert.True(details.visualParent.activeInHierarchy);
		Assert.Equal(new[] { "Base_Large", "12/12", "Crush every part", "1-3", "All", "70", "5" },
			new[] { details.nameText.text, details.hpText.text, details.description.text, details.damage.text, details.targeting.text, details.accuracy.text, details.spiritHP.text });
		Assert.Equal(1f, details.hpBar.value);
		// The ritual's details panel shows the same part.
		Assert.Equal("Base_Large", scene.ritual.details.nameText.text);

		// Enemy part 1 is the second one, Deer_Leg.
		Assert.Null(scene.Command("enemy 1"));
		Assert.Equal("Deer_Leg", details.nameText.text);
	}

	[Fact]
	public void AttackWithAPart()
	{
		Scene scene = Load();
		Do(scene, "start");
		Entity foe = scene.enemy.entity;
		// The attack resolves inside Command, before any Run.
		string heard = Heard(() => Assert.Null(scene.Command("use 1")));

		Assert.Contains("Player: Base_Small attack", heard);
		Assert.Contains("Misc: Hit", heard);
		// Deer_Horns start at 10 hp, so the damage dealt can be read off that part; the roll gives
		// 2 to 4.
		int damage = 10 - foe.parts[0].hp;
		Assert.InRange(damage, 2, 4);
		Assert.Equal(15 - damage, foe.spirit);
		// Using Base_Small costs it 1 hp, 10 to 9; the 0.9 slider below confirms a maximum of 10.
		Assert.Equal(9, scene.player.entity.parts[1].hp);
		// Base_Small struck the first slot, so the enemy's first socket shows red.
		Assert.Equal(Color.red, scene.enemy.visualizer.sockets[0].image.color);

		// A second use before Run is accepted but changes neither the foe's spirit nor
		// Base_Large's 12 hp.
		Assert.Null(scene.Command("use 2"));
		Assert.Equal(15 - damage, foe.spirit);
		Assert.Equal(12, scene.player.entity.parts[2].hp);

		scene.Run();
		Assert.Equal(foe.spirit + "/15", scene.enemy.hpText.text);
		Assert.Equal(0.9f, scene.panels[1].hpSlider.value, 3);
	}

	[Fact]
	public void TheEnemysTurn()
	{
		Scene scene = Load();
		Do(scene, "start");
		// The healing part passes the turn to the enemy.
		Assert.Null(scene.Command("use 3"));
		string heard = Heard(() => scene.Run(0.6f));

		Assert.Matches("Enemy: Deer_\\w+ attack", heard);
		Assert.False(scene.battle.playerTurn || scene.panels.Any(p => p.button.interactable));
		// During the enemy's turn a use is refused with this text and the UIDeny sound.
		Assert.Contains("UI: UIDeny", Heard(() => Assert.Equal("that button is not interactable", scene.Command("use 0"))));

		// A further 0.6 hands the turn back and re-enables every panel button.
		scene.Run(0.6f);
		Assert.True(scene.battle.playerTurn && scene.panels.All(p => p.button.interactable));
	}

	[Fact]
	public void WinABattle()
	{
		Scene scene = Load();
		Do(scene, "start");
		string heard = Heard(() => WinBattle(scene));

		Assert.Contains("Enemy: Deer call", heard);
		Assert.True(scene.ritualScreen.activeInHierarchy && !scene.battleScreen.activeInHierarchy);
		// The ritual offers the three parts of the deer just beaten.
		Assert.Equal(new[] { "Deer_Horns", "Deer_Leg", "Deer_Tail" }, Names(scene.ritual.newPartDisplays));
		Assert.Equal(BattleManager.Regions.Forest, scene.battle.currentRegion);

		Do(scene, "done");
		// The first win keeps the Forest; the second, after the ritual is done, moves to Mountains
		// and its background.
		WinBattle(scene);
		Assert.Equal(BattleManager.Regions.Mountains, scene.battle.currentRegion);
		Assert.Equal("Mountains", scene.battle.background.sprite.name);
	}

	[Fact]
	public void TheRitual()
	{
		Scene scene = Load();
		Do(scene, "start");
		WinBattle(scene);
		var active = scene.ritual.activePartDisplays;
		// Clicking an active slot selects it; clicking it again returns it to Active.
		Do(scene, "active 0");
		Assert.Equal(SummonPartDisplay.State.Selected, active[0].state);
		Do(scene, "active 0");
		Assert.Equal(SummonPartDisplay.State.Active, active[0].state);

		Do(scene, "active 0");
		// With active 0 selected, clicking backup 0 moves Flesh there, empties the active slot and
		// shows Flesh in details.
		Do(scene, "backup 0");
		Assert.Equal(SummonPartDisplay.State.Empty, active[0].state);
		Assert.Equal("Flesh", scene.ritual.backupPartDisplays[0].displayName.text);
		Assert.Equal("Flesh", scene.ritual.details.nameText.text);

		Do(scene, "new 1");
		// A chosen new part fills the clicked active slot and leaves the new list.
		Do(scene, "active 1");
		Assert.Equal("Deer_Leg", active[1].displayName.text);
		Assert.Equal(new[] { "Deer_Horns", "Deer_Tail" }, Names(scene.ritual.newPartDisplays));

		Do(scene, "done");
		Assert.True(scene.battleScreen.activeInHierarchy);
		Assert.Contains(scene.enemy.nameText.text, new[] { "Deer", "Wolf" });
		// The empty first slot hides its panel and disables the player's first socket.
		Assert.False(scene.panels[0].visualParent.activeSelf);
		Assert.Equal("Deer_Leg", scene.panels[1].partName.text);
		Assert.False(scene.player.visualizer.sockets[0].image.enabled);
	}

	[Fact]
	public void LoseABattle()
	{
		Scene scene = Load();
		Do(scene, "start");
		WinBattle(scene);
		Do(scene, "done");
		WinBattle(scene);
		Do(scene, "done");
		Assert.Equal("Mountains", scene.battle.background.sprite.name);

		string heard = Heard(() =>
		{
			// 100 spirit damage is far more than the player's 20, so Run ends the battle as lost.
			scene.player.entity.Damage(100, AbilityTarget.Spirit);
			scene.Run();
		});
		Assert.Contains("Misc: LoseStinger", heard);
		Assert.True(scene.ritualScreen.activeInHierarchy);
		// After a loss, the ritual offers the starting parts as new parts.
		Assert.Equal(new[] { "Flesh", "Base_Small", "Base_Large", "Driftwood" }, Names(scene.ritual.newPartDisplays));

		Do(scene, "done");
		Assert.Equal("Deer", scene.enemy.nameText.text);
		Assert.Equal("Forest", scene.battle.background.sprite.name);
		Assert.Equal("20/20", scene.player.hpText.text);
		// The battle screen and the player's turn come only after Run.
		scene.Run();
		Assert.True(scene.battleScreen.activeInHierarchy && scene.battle.playerTurn);

		WinBattle(scene);
		// After the loss the region count starts over, so one win leaves the Forest in place.
		Assert.Equal(BattleManager.Regions.Forest, scene.battle.currentRegion);
	}

	[Fact]
	public void WinTheGame()
	{
		Scene scene = Load();
		// Setting the region before start makes the first enemy the boss.
		scene.battle.currentRegion = BattleManager.Regions.Boss;
		Do(scene, "start");
		Assert.Equal("Boss", scene.enemy.nameText.text);
		string heard = Heard(() => WinBattle(scene));

		Assert.True(scene.winScreen.activeInHierarchy && !scene.ritualScreen.activeInHierarchy);
		Assert.Contains("Misc: WinStinger", heard);
		// The win screen shows the player's Flesh part.
		Assert.Equal("Flesh player", scene.player.endVisualizer.sockets[0].image.sprite.name);
	}

	[Fact]
	public void MusicAndSounds()
	{
		Scene scene = Load();
		Do(scene, "start");
		WinBattle(scene);
		Do(scene, "done");
		// Six seconds into the next battle the music has settled back to the start levels.
		scene.Run(6f);
		Assert.Equal((0.4f, 0.4f, 0f), (scene.audio.LowGuitar.volume, scene.audio.HighGuitar.volume, scene.audio.PlayerAmbient.volume));

		// Asking for Crab_Claw gives the Flesh definition, and Crab gives ElderMonSpawn's.
		Assert.Equal(BodyPartID.Flesh, SoundDatabase.instance.GetDefinition(BodyPartID.Crab_Claw).id);
		Assert.Equal(EntityID.ElderMonSpawn, SoundDatabase.instance.GetDefinition(EntityID.Crab).id);
	}

	[Fact]
	public void MonsterVisuals()
	{
		Scene scene = Load();
		Do(scene, "start");
		Image socket = scene.player.visualizer.sockets[0].image;
		Assert.True(socket.enabled);
		Assert.Equal("Flesh player", socket.sprite.name);
		// Player sprites pivot at bottom centre.
		Assert.Equal((0.5f, 0f), (socket.rectTransform.pivot.x, socket.rectTransform.pivot.y));

		scene.enemy.entity.parts[0].TakeDamage(100);
		scene.enemy.entity.DirtyUI();
		// The tilt is noted before the hit so the rocking can be detected afterwards.
		float rocked = scene.enemy.visualizer.transform.eulerAngles.z;
		scene.enemy.visualizer.ShowHit(0);
		Assert.Equal(Color.red, scene.enemy.visualizer.sockets[1].image.color);
		scene.Run(0.6f);
		// After 0.6 the broken horns show their damaged sprite and the red has faded back to
		// white.
		Assert.Equal(new[] { "Deer_Horns damaged", "Deer_Leg enemy" }, scene.enemy.visualizer.sockets.Take(2).Select(s => s.image.sprite.name));
		Assert.Equal(Color.white, scene.enemy.visualizer.sockets[1].image.color);
		Assert.NotEqual(rocked, scene.enemy.visualizer.transform.eulerAngles.z);
	}

	[Fact]
	public void Exit()
	{
		Scene scene = Load();
		// Exit is accepted and sets quit without any Run.
		Assert.Null(scene.Command("exit"));
		Assert.True(scene.quit);
	}
}
