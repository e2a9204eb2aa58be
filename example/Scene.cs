// The game's scene, built in code: it does the part of the scene file that the engine would load
// (objects, inspector values, the listeners of events and buttons) and the part of the engine's
// event system that turns clicks and pointers into calls. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Scene
{
	/// <summary>
	/// Seconds passed to each Engine.Frame call, both for the single frame at the end of the
	/// constructor and for every step of Run, so Run's default of 1.2 seconds is about sixty
	/// frames.
	/// </summary>
	public const float FrameTime = 0.02f;

	// id, targeting, damage low and high, accuracy, starting hp, description
	static readonly (BodyPartID, AbilityTarget, int, int, int, int, string)[] partTable =
	{
		(BodyPartID.Flesh, AbilityTarget.Random, 1, 2, 60, 10, "Flail the flaccid appendage"),
		(BodyPartID.Base_Small, AbilityTarget.FirstSlot, 2, 4, 80, 10, "Bite the first part"),
		(BodyPartID.Base_Large, AbilityTarget.All, 1, 3, 70, 12, "Crush every part"),
		(BodyPartID.Driftwood, AbilityTarget.Healing, 2, 4, 90, 8, "Mend the spirit"),
		(BodyPartID.Deer_Horns, AbilityTarget.SecondSlot, 1, 3, 70, 10, "Gore the second part"),
		(BodyPartID.Deer_Leg, AbilityTarget.Random, 1, 2, 80, 10, "Kick"),
		(BodyPartID.Deer_Tail, AbilityTarget.Healing, 1, 3, 90, 8, "Flick away the pain"),
		(BodyPartID.Wolf_Head, AbilityTarget.Spirit, 2, 3, 70, 10, "Howl at the spirit"),
		(BodyPartID.Wolf_Arm, AbilityTarget.ThirdSlot, 2, 4, 70, 10, "Claw the third part"),
		(BodyPartID.Wolf_Leg, AbilityTarget.FourthSlot, 1, 3, 80, 10, "Trip the fourth part"),
		(BodyPartID.Bear_Head, AbilityTarget.FirstSlot, 2, 5, 60, 14, "Maul the first part"),
		(BodyPartID.Bear_Arm, AbilityTarget.All, 1, 3, 70, 14, "Swipe at everything"),
		(BodyPartID.Bear_Leg, AbilityTarget.Random, 2, 4, 70, 14, "Stomp"),
		(BodyPartID.Villager_Fork, AbilityTarget.SecondSlot, 2, 4, 70, 10, "Prod the second part"),
		(BodyPartID.Villager_Head, AbilityTarget.Spirit, 1, 3, 80, 10, "Pray against the spirit"),
		(BodyPartID.Villager_Torch, AbilityTarget.All, 1, 2, 70, 10, "Burn everything"),
		(BodyPartID.Squid_Eye, AbilityTarget.Spirit, 2, 4, 70, 12, "Stare into the spirit"),
		(BodyPartID.Squid_Tentacle, AbilityTarget.All, 2, 3, 70, 12, "Lash everything"),
		(BodyPartID.Squid_Tongue, AbilityTarget.Healing, 2, 4, 80, 12, "Lick the wounds"),
		(BodyPartID.Bulubous_Spike, AbilityTarget.All, 2, 4, 70, 16, "Impale everything"),
		(BodyPartID.Mass_Of_Eyes, AbilityTarget.Spirit, 3, 5, 80, 16, "Unmake the spirit"),
		(BodyPartID.Tendrilly_Things, AbilityTarget.Random, 3, 6, 70, 16, "Grasp"),
	};

	public BattleManager battle;
	public PlayerController player;
	public EnemyController enemy;
	public RitualController ritual;
	public AudioController audio;
	public AbilityDetails battleDetails;
	public GameObject menuScreen, battleScreen, ritualScreen, winScreen;
	public AbilityPanel[] panels = new AbilityPanel[4];
	public PartDisplay[] enemyParts = new PartDisplay[3];
	/// <summary>
	/// Set by the Application.quitting handler wired in the constructor; Program checks it before
	/// reading each line and again after each command.
	/// </summary>
	public bool quit;
	Button startButton, menuExitButton, winExitButton, doneButton;

	/// <summary>Loads the scene in place of any loaded before: every object active so that every Awake runs, then only the menu shown.</summary>
	public Scene()
	{
		// Destroys every object left in Engine.objects, so a second Scene does not also run the
		// frames of the first one's behaviours.
		Engine.UnloadAll();
		Application.quitting += () => quit = true;
		GameObject root = new GameObject("Scene");
		// While the root is inactive, AddComponent finds each new object inactive in hierarchy and
		// defers Awake, so every reference below can be wired before any Awake reads it; this only
		// holds if the root is set active after all wiring, as it is at the end.
		root.SetActive(false);

		GameObject databases = Node("Databases", root);
		EntityDatabase entities = databases.AddComponent<EntityDatabase>();
		entities.definitions = new List<Entity>
		{
			Definition(EntityID.ElderMonSpawn, BodyPartID.Flesh, BodyPartID.Base_Small, BodyPartID.Base_Large, BodyPartID.Driftwood),
			Definition(EntityID.Deer, BodyPartID.Deer_Horns, BodyPartID.Deer_Leg, BodyPartID.Deer_Tail),
			Definition(EntityID.Wolf, BodyPartID.Wolf_Head, BodyPartID.Wolf_Arm, BodyPartID.Wolf_Leg),
			Definition(EntityID.Bear, BodyPartID.Bear_Head, BodyPartID.Bear_Arm, BodyPartID.Bear_Leg),
			Definition(EntityID.Villager, BodyPartID.Villager_Fork, BodyPartID.Villager_Head, BodyPartID.Villager_Torch),
			Definition(EntityID.Squid, BodyPartID.Squid_Eye, BodyPartID.Squid_Tentacle, BodyPartID.Squid_Tongue),
			Definition(EntityID.Boss, BodyPartID.Bulubous_Spike, BodyPartID.Mass_Of_Eyes, BodyPartID.Tendrilly_Things),
		};
		PartDatabase parts = databases.AddComponent<PartDatabase>();
		// The part name is the enum's text, and each of the three sprites is a blank whose name
		// tells which part and pose it stands for.
		parts.definitions = partTable.Select(p => new BodyPartDefinition
		{
			id = p.Item1, targetingMode = p.Item2, DamageLow = p.Item3, DamageHigh = p.Item4, accuracy = p.Item5, startingHp = p.Item6,
			Description = p.Item7, name = p.Item1.ToString(),
			playerSprite = Blank(p.Item1 + " player"), enemySprite = Blank(p.Item1 + " enemy"), enemyDamagedSprite = Blank(p.Item1 + " damaged"),
		}).ToList();
		SoundDatabase sounds = databases.AddComponent<SoundDatabase>();
		sounds.attackDefinitions = partTable.Select(p => new AttackSound { Name = p.Item1.ToString(), id = p.Item1, Clip = Clip(p.Item1 + " attack") }).ToList();
		// Entity names come from Definition as id.ToString(), so each call sound carries the same
		// name as its entity.
		sounds.callDefinitions = entities.definitions.Select(e => new CallSound { Name = e.Name, id = e.id, Clip = Clip(e.Name + " call") }).ToList();

		GameObject audioObject = Node("Audio", root);
		audio = audioObject.AddComponent<AudioController>();
		audioObject.AddComponent<Persist>();
		audio.Chanting = Add<AudioSource>("Chanting", audioObject);
		audio.LowGuitar = Add<AudioSource>("LowGuitar", audioObject);
		audio.HighGuitar = Add<AudioSource>("HighGuitar", audioObject);
		audio.PlayerAmbient = Add<AudioSource>("PlayerAmbient", audioObject);
		audio.Player = Add<AudioSource>("Player", audioObject);
		audio.Enemy = Add<AudioSource>("Enemy", audioObject);
		audio.UI = Add<AudioSource>("UI", audioObject);
		audio.Misc = Add<AudioSource>("Misc", audioObject);
		audio.UIHover = Clip("UIHover");
		audio.UIClick = Clip("UIClick");
		audio.UIDeny = Clip("UIDeny");
		audio.UIConfirm = Clip("UIConfirm");
		audio.Hit = Clip("Hit");
		audio.Miss = Clip("Miss");
		audio.LoseStinger = Clip("LoseStinger");
		audio.WinStinger = Clip("WinStinger");
		Add<CameraBlit>("Camera", root).renderTarget = new RenderTexture(Screen.width, Screen.height, 24);
		UIController ui = Add<UIController>("UI", root);

		menuScreen = Node("Menu", root);
		startButton = Add<Button>("Start", menuScreen);
		menuExitButton = Add<Button>("Exit", menuScreen);

		battleScreen = Node("Battle", root);
		battle = Add<BattleManager>("BattleManager", root);
		battle.background = Add<Image>("Background", battleScreen);
		// A null entry becomes an encounter flagged random with the enum's default id, and the
		// trailing ids become the region's randomEntities, as Region builds them; Forest, for
		// example, gets a fixed Deer encounter, then a random one, with Deer and Wolf in its
		// random list.
		battle.regions = new List<BattleManager.Region>
		{
			Region("Forest", new EntityID?[] { EntityID.Deer, null }, EntityID.Deer, EntityID.Wolf),
			Region("Mountains", new EntityID?[] { null }, EntityID.Bear, EntityID.Wolf),
			Region("Town", new EntityID?[] { EntityID.Villager }),
			Region("Eldritch", new EntityID?[] { EntityID.Squid }),
			Region("Boss", new EntityID?[] { EntityID.Boss }),
		};
		battleDetails = Details("Details", battleScreen);

		enemy = Add<EnemyController>("Enemy", battleScreen);
		enemy.details = battleDetails;
		enemy.hpBar = Add<Slider>("Spirit", enemy.gameObject);
		enemy.hpText = Add<Text>("SpiritText", enemy.gameObject);
		enemy.nameText = Add<Text>("Name", enemy.gameObject);
		// The enemy's visualizer gets three sprite sockets and the player's gets four, matching
		// the three enemy part displays and the four ability panels.
		enemy.visualizer = Visualizer("Visual", enemy.gameObject, 3);
		WaggleAxis waggle = enemy.visualizer.gameObject.AddComponent<WaggleAxis>();
		waggle.offsetLow = -4f;
		waggle.offsetHigh = 4f;
		waggle.speed = 90f;
		for (int i = 0; i < enemyParts.Length; i++)
		{
			enemyParts[i] = Add<PartDisplay>("Part" + i, enemy.gameObject);
			enemyParts[i].hpBar = Add<Slider>("Hp", enemyParts[i].gameObject);
			enemyParts[i].displayName = Add<Text>("Name", enemyParts[i].gameObject);
		}
		enemy.part0 = enemyParts[0];
		enemy.part1 = enemyParts[1];
		enemy.part2 = enemyParts[2];

		player = Add<PlayerController>("Player", battleScreen);
		player.startingID = EntityID.ElderMonSpawn;
		player.details = battleDetails;
		player.hpBar = Add<Slider>("Spirit", player.gameObject);
		player.hpText = Add<Text>("SpiritText", player.gameObject);
		player.nameText = Add<Text>("Name", player.gameObject);
		player.visualizer = Visualizer("Visual", player.gameObject, 4);
		for (int i = 0; i < panels.Length; i++)
		{
			// A fresh copy per pass, so each click listener keeps its own slot number; capturing i
			// itself would leave every listener reading its final value, 4.
			int slot = i;
			AbilityPanel panel = panels[i] = Add<AbilityPanel>("Ability" + i, battleScreen);
			panel.visualParent = Node("Visual", panel.gameObject);
			panel.button = Add<Button>("Button", panel.visualParent);
			panel.hpSlider = Add<Slider>("Hp", panel.visualParent);
			panel.partName = Add<Text>("Name", panel.visualParent);
			panel.description = Add<Text>("Description", panel.visualParent);
			// The click sound plays before the ability runs, so it is printed first even if
			// UseAbility throws and Call logs the exception.
			panel.button.onClick.AddListener(() => { audio.PlayUIClick(); player.UseAbility(slot); });
			battle.OnPlayerTurn.AddListener(panel.Enable);
			battle.OnEnemyTurn.AddListener(panel.Disable);
		}
		player.panel0 = panels[0];
		player.panel1 = panels[1];
		player.panel2 = panels[2];
		player.panel3 = panels[3];

		ritualScreen = Node("Ritual", root);
		ritual = ritualScreen.AddComponent<RitualController>();
		// One details panel serves both the ritual controller and the player's ritualDetails, so
		// whichever writes last is what Show prints.
		ritual.details = player.ritualDetails = Details("Details", ritualScreen);
		// The ritual's own methods are the click handlers, each called with the slot's index by
		// the listener that Slots adds.
		ritual.activePartDisplays = Slots("Active", 4, ritual.ActiveClicked);
		ritual.backupPartDisplays = Slots("Backup", 4, ritual.BackupClicked);
		ritual.newPartDisplays = Slots("New", 4, ritual.NewClicked);
		// Added after the three rows of slots, so Done sits last among the ritual screen's
		// children.
		doneButton = Add<Button>("Done", ritualScreen);
		player.ritualVisualizer = Visualizer("Visual", ritualScreen, 4);

		winScreen = Node("Win", root);
		player.endVisualizer = Visualizer("Visual", winScreen, 4);
		winExitButton = Add<Button>("Exit", winScreen);

		battle.player = player;
		battle.enemy = enemy;
		battle.ritual = ritual;
		battle.audioController = audio;
		battle.currentRegion = BattleManager.Regions.Forest;
		// The two transitions show one screen and hide the other, so the battle and ritual screens
		// are never both left shown by these listeners.
		battle.BattleTransition.AddListener(() => { battleScreen.SetActive(true); ritualScreen.SetActive(false); audio.BattleMusicState(); });
		battle.RitualTransition.AddListener(() => { ritualScreen.SetActive(true); battleScreen.SetActive(false); audio.RitualMusicState(); });
		battle.BattleStart.AddListener(player.BeginBattle);
		battle.BattleStart.AddListener(audio.PlayEnemyCall);
		battle.OnPlayerHitEnemy.AddListener(() => { enemy.visualizer.ShowHit(0); audio.PlayHitSound(); });
		battle.OnEnemyHitPlayer.AddListener(() => { player.visualizer.ShowHit(0); audio.PlayHitSound(); });
		battle.OnPlayerMissedEnemy.AddListener(() => { enemy.visualizer.ShowMiss(); audio.PlayMissSound(); });
		battle.OnEnemyMissedPlayer.AddListener(() => { player.visualizer.ShowMiss(); audio.PlayMissSound(); });
		battle.OnEnemyDeath.AddListener(audio.PlayEnemyDeathCry);
		battle.OnPlayerDeath.AddListener(audio.PlayLostStinger);
		// Winning hides the ritual screen but leaves the battle screen as it was.
		battle.GameWin.AddListener(() => { winScreen.SetActive(true); ritualScreen.SetActive(false); audio.PlayWinStinger(); });
		// Hiding the menu runs before BeginGame, so anything BeginGame shows appears on a screen
		// without the menu.
		startButton.onClick.AddListener(() => { audio.PlayUIConfirm(); menuScreen.SetActive(false); battle.BeginGame(); });
		menuExitButton.onClick.AddListener(() => { audio.PlayUIClick(); ui.Exit(); });
		winExitButton.onClick.AddListener(() => { audio.PlayUIClick(); ui.Exit(); });
		doneButton.onClick.AddListener(() => { audio.PlayUIConfirm(); ritual.DoneClicked(); });

		// Activation visits every MonoBehaviour under the root, each object's components first and
		// then its children in order, and runs Awake on each one not yet awoken.
		root.SetActive(true);
		// Both details panels are hidden only after Awake has run, so an Awake that shows or fills
		// them does not leave them visible at the start.
		battleDetails.Hide();
		ritual.details.Hide();
		// Deactivating stops the coroutines of behaviours under each hidden screen, so only the
		// menu, and the objects outside the screens, remain shown.
		battleScreen.SetActive(false);
		ritualScreen.SetActive(false);
		winScreen.SetActive(false);
		// One frame runs Start on every enabled behaviour that is active in hierarchy before the
		// first Show; behaviours on hidden screens get their Start on the first frame after they
		// are shown.
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// One typed command, a click or a pointer on the UI; returns why nothing happened, or null.
	/// A click reaches a button only while it is shown and interactable.
	/// </summary>
	public string Command(string line)
	{
		// Empty entries are dropped, so "use  2" with two spaces still gives two words.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The number is -1 unless there are exactly two words and the second parses; Pick turns -1
		// into null, so "use" alone, "use x" or "use 1 2" all end in "no such button".
		int n = words.Length == 2 && int.TryParse(words[1], out int number) ? number : -1;
		// A blank line gives no words, matches no case and falls to the unknown command reply.
		switch (words.Length == 0 ? "" : words[0])
		{
			case "start": return Click(startButton);
			// The menu's Exit button takes precedence while it is shown; otherwise the win
			// screen's Exit is clicked, and Click reports it not shown if that screen is hidden
			// too.
			case "exit": return Click(menuExitButton.gameObject.activeInHierarchy ? menuExitButton : winExitButton);
			case "done": return Click(doneButton);
			case "use": return Click(Pick(panels, n)?.button);
			case "active": return Click(Pick(ritual.activePartDisplays, n)?.button);
			case "backup": return Click(Pick(ritual.backupPartDisplays, n)?.button);
			case "new": return Click(Pick(ritual.newPartDisplays, n)?.button);
			// Pointing at a panel needs its visual part shown, then hands the same index to the
			// player; "info 5" finds no panel among four and stops at "no such part".
			case "info": return Point(Pick(panels, n)?.visualParent, () => player.DisplayAbilityInfo(n));
			// Only the part display's object must be shown; enemy parts have no separate visual
			// parent.
			case "enemy": return Point(Pick(enemyParts, n)?.gameObject, () => enemy.DisplayAbilityInfo(n));
			default: return "unknown command: " + line + " (start, use N, info N, enemy N, active N, backup N, new N, done, exit)";
		}
	}

	/// <summary>Runs the frames until the turns have handed back.</summary>
	public void Run(float seconds = 1.2f)
	{
		// Time is summed in floats, so the count of frames can come out one more or less than
		// seconds divided by FrameTime.
		for (float t = 0f; t < seconds; t += FrameTime)
			Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Any index outside the list, negative included, yields null rather than throwing.
	/// </summary>
	static T Pick<T>(IList<T> list, int n) where T : class => n >= 0 && n < list.Count ? list[n] : null;

	string Click(Button button)
	{
		// Checks run in order: missing, hidden, then not interactable; only the last plays the
		// deny sound, since a hidden button gives no feedback.
		if (button == null)
			return "no such button";
		if (!button.gameObject.activeInHierarchy)
			return "that button is not shown";
		if (!button.interactable)
		{
			audio.PlayUIDeny();
			return "that button is not interactable";
		}
		// A click that reaches its listeners always counts as done, even if one throws, because
		// Call returns null either way.
		return Call(button.onClick.Invoke);
	}

	string Point(GameObject target, UnityAction enter)
	{
		if (target == null)
			return "no such part";
		if (!target.activeInHierarchy)
			return "that part is not shown";
		// The hover sound plays before the enter action, just as a pointer entering would trigger
		// it.
		audio.PlayUIHover();
		return Call(enter);
	}

	// As the engine's event system does, an exception in a listener is logged and the game goes on.
	static string Call(UnityAction action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			// The exception goes to standard error, apart from the game's screen text on standard
			// output.
			Console.Error.WriteLine(e);
		}
		return null;
	}

	/// <summary>The visible screen as text.</summary>
	public string Show()
	{
		StringBuilder s = new StringBuilder();
		// Each screen is checked on its own, so two sections print if two screens are shown at
		// once.
		if (menuScreen.activeInHierarchy)
			s.AppendLine("== menu: start, exit");
		if (battleScreen.activeInHierarchy)
		{
			// A background with no sprite prints an empty name instead of failing.
			s.AppendLine("== battle in " + battle.background.sprite?.name + ", " + (battle.playerTurn ? "the player's turn" : "the enemy's turn"));
			// The rocked value is the enemy visualizer's z rotation, in degrees from the
			// transform's euler angles.
			s.AppendLine("enemy " + enemy.nameText.text + ", spirit " + enemy.hpText.text + ", bar " + F(enemy.hpBar.value) + ", rocked " + F(enemy.visualizer.transform.eulerAngles.z) + " degrees");
			for (int i = 0; i < enemyParts.Length; i++)
				s.AppendLine("  part " + i + ": " + enemyParts[i].displayName.text + ", hp bar " + F(enemyParts[i].hpBar.value));
			Visual(s, "enemy", enemy.visualizer);
			s.AppendLine("player " + player.nameText.text + ", spirit " + player.hpText.text + ", bar " + F(player.hpBar.value));
			for (int i = 0; i < panels.Length; i++)
				s.AppendLine("  ability " + i + ": " + (panels[i].visualParent.activeInHierarchy
					? panels[i].partName.text + " (" + panels[i].description.text + "), hp bar " + F(panels[i].hpSlider.value) + (panels[i].button.interactable ? "" : ", not interactable")
					: "hidden"));
			Visual(s, "player", player.visualizer);
			Details(s, battleDetails);
		}
		if (ritualScreen.activeInHierarchy)
		{
			s.AppendLine("== ritual: active, backup and new slots, done");
			// Only slots shown on screen are listed; a slot's name and hp bar are added only while
			// its name text is enabled.
			foreach (var (label, slots) in new[] { ("active", ritual.activePartDisplays), ("backup", ritual.backupPartDisplays), ("new", ritual.newPartDisplays) })
				for (int i = 0; i < slots.Count; i++)
					if (slots[i].gameObject.activeInHierarchy)
						s.AppendLine("  " + label + " " + i + ": " + slots[i].state + (slots[i].displayName.enabled ? " " + slots[i].displayName.text + ", hp bar " + F(slots[i].hpBar.value) : ""));
			Details(s, ritual.details);
			Visual(s, "monster", player.ritualVisualizer);
		}
		if (winScreen.activeInHierarchy)
		{
			s.AppendLine("== you win: exit");
			Visual(s, "monster", player.endVisualizer);
		}
		s.Append("music:");
		// Only the four music sources are listed; the one-shot sources appear through their
		// printed sound lines instead.
		foreach (AudioSource source in new[] { audio.Chanting, audio.LowGuitar, audio.HighGuitar, audio.PlayerAmbient })
			s.Append(" " + source.name + " " + F(source.volume));
		return s.ToString();
	}

	static void Visual(StringBuilder s, string label, EntityVisualizer visualizer)
	{
		// A socket with its image disabled prints "-"; the tint appears only when the colour
		// differs from white.
		s.AppendLine("  " + label + " sprites: " + string.Join(" | ", visualizer.sockets.Select(socket => !socket.image.enabled ? "-"
			: socket.image.sprite.name + " pivot " + socket.image.rectTransform.pivot + (socket.image.color.Equals(Color.white) ? "" : " tint " + socket.image.color))));
	}

	static void Details(StringBuilder s, AbilityDetails details)
	{
		// Details print only while the panel's visual part is shown, whatever values the texts
		// still hold.
		if (details.visualParent.activeInHierarchy)
			s.AppendLine("  details: " + details.nameText.text + ", hp " + details.hpText.text + ", bar " + F(details.hpBar.value) + ", \"" + details.description.text + "\", damage " + details.damage.text
				+ ", " + details.targeting.text + ", accuracy " + details.accuracy.text + ", spirit " + details.spiritHP.text);
	}

	/// <summary>
	/// Invariant culture and two decimals, so 0.5 always prints "0.50", never "0,50".
	/// </summary>
	static string F(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);

	static GameObject Node(string name, GameObject parent)
	{
		// The constructor registers the object in Engine.objects, so it takes part in frames from
		// then on.
		GameObject node = new GameObject(name);
		node.transform.SetParent(parent.transform);
		return node;
	}

	/// <summary>
	/// Every component gets its own named child object, so showing or hiding that object shows or
	/// hides just that component.
	/// </summary>
	static T Add<T>(string name, GameObject parent) where T : Component, new() => Node(name, parent).AddComponent<T>();

	static Sprite Blank(string name)
	{
		// The pivot is bottom centre as a fraction; Sprite.Create stores it in pixels, (32, 0) for
		// this 64 by 128 rect.
		Sprite sprite = Sprite.Create(new Texture2D(64, 128), new Rect(0, 0, 64, 128), new Vector2(0.5f, 0f));
		sprite.name = name;
		return sprite;
	}

	/// <summary>
	/// One sample on one channel at 44100 Hz; only the name matters, since the stub clip keeps
	/// nothing else.
	/// </summary>
	static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

	// Entity and BodyPart have no parameterless constructor: made as the engine's serializer makes them.
	static Entity Definition(EntityID id, params BodyPartID[] partIds)
	{
		// No constructor or field initializer runs, so only id, Name and parts hold values; every
		// other field keeps its type's default.
		Entity entity = (Entity)RuntimeHelpers.GetUninitializedObject(typeof(Entity));
		entity.id = id;
		entity.Name = id.ToString();
		entity.parts = partIds.Select(partId =>
		{
			BodyPart part = (BodyPart)RuntimeHelpers.GetUninitializedObject(typeof(BodyPart));
			part.id = partId;
			// Each part starts with its table row's starting hp; Deer_Horns, for example, gets 10,
			// and an id with no row makes First throw.
			part.hp = partTable.First(p => p.Item1 == partId).Item6;
			return part;
		}).ToList();
		return entity;
	}

	static BattleManager.Region Region(string name, EntityID?[] encounters, params EntityID[] randomEntities)
	{
		// Each region's background is a blank sprite named after the region, which Show prints as
		// the battle's place.
		return new BattleManager.Region
		{
			Name = name,
			backgroundArt = Blank(name),
			encounters = encounters.Select(e => new BattleManager.Encounter { random = e == null, enemyID = e ?? default }).ToList(),
			randomEntities = randomEntities.ToList(),
		};
	}

	EntityVisualizer Visualizer(string name, GameObject parent, int sockets)
	{
		EntityVisualizer visualizer = Add<EntityVisualizer>(name, parent);
		// Each socket is its own child Image, whose transform serves as the socket's pivot.
		visualizer.sockets = Enumerable.Range(0, sockets).Select(i =>
		{
			Image image = Add<Image>("Socket" + i, visualizer.gameObject);
			return new Socket { Name = "Socket" + i, image = image, pivot = image.transform };
		}).ToList();
		return visualizer;
	}

	AbilityDetails Details(string name, GameObject parent)
	{
		AbilityDetails details = Add<AbilityDetails>(name, parent);
		// Show tests this panel's activeInHierarchy to decide whether details are visible.
		GameObject panel = details.visualParent = Node("Panel", details.gameObject);
		details.nameText = Add<Text>("Name", panel);
		details.hpText = Add<Text>("Hp", panel);
		details.hpBar = Add<Slider>("HpBar", panel);
		details.description = Add<Text>("Description", panel);
		details.accuracy = Add<Text>("Accuracy", panel);
		details.damage = Add<Text>("Damage", panel);
		details.targeting = Add<Text>("Targeting", panel);
		details.spiritHP = Add<Text>("Spirit", panel);
		return details;
	}

	List<SummonPartDisplay> Slots(string name, int count, Action<int> clicked)
	{
		List<SummonPartDisplay> slots = new List<SummonPartDisplay>();
		for (int i = 0; i < count; i++)
		{
			int index = i;
			// The slots hang from the ritualScreen field, so Slots must be called only after that
			// screen is created.
			SummonPartDisplay slot = Add<SummonPartDisplay>(name + i, ritualScreen);
			slot.displayName = Add<Text>("Name", slot.gameObject);
			slot.displayLabel = Add<Text>("Label", slot.gameObject);
			slot.hpBar = Add<Slider>("Hp", slot.gameObject);
			slot.background = Add<Image>("Background", slot.gameObject);
			slot.activeColor = Color.white;
			slot.inactiveColor = new Color(0.3f, 0.3f, 0.3f);
			slot.selectedColor = new Color(1f, 0.8f, 0.2f);
			// The button sits on the slot's own object, so Click tests whether the slot itself is
			// shown.
			slot.button = slot.gameObject.AddComponent<Button>();
			// The captured index copy is what the ritual's handler receives, 0 to count minus one.
			slot.button.onClick.AddListener(() => { audio.PlayUIClick(); clicked(index); });
			slots.Add(slot);
		}
		return slots;
	}
}
