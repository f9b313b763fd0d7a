// Stand-in for the Unity editor's prefabs: builds, for a Resources path under Prefabs/, the object the scripts expect.
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Turns a Resources path into a newly built GameObject. Build picks a builder by the folder after
/// Prefabs/, and every builder except Player reads its kind, colour, size or level from the last
/// path segment.
/// </summary>
static class Prefabs {
	// The enemies by path: controller kind, colour, health, speed, score level.
	static readonly (string name, string kind, CColor color, int health, float speed, int level)[] enemies = {
		("DiabolicalScimitarMinion", "Minion", CColor.Red, 2, 1.6f, 1),
		("DiabolicalAxeWielder", "Melee", CColor.Red, 5, 1.4f, 2),
		("DiabolicalDualWielder", "Melee", CColor.Red, 9, 1.8f, 3),
		("FrozenMeleeMinion", "Minion", CColor.Blue, 2, 1.6f, 1),
		("FrozenMusketeer", "Shooter", CColor.Blue, 5, 1.2f, 2),
		("FrozenGeneral", "General", CColor.Blue, 9, 1.4f, 3),
		("CthuluMinion", "Minion", CColor.Green, 2, 1.6f, 1),
		("CthuluFreak", "Shooter", CColor.Green, 5, 1.2f, 2),
		("CthuluBeast", "Melee", CColor.Green, 9, 1.2f, 3),
		("AstralMinion", "Minion", CColor.Purple, 2, 1.6f, 1),
		("AstralHead", "Flyer", CColor.Purple, 4, 2.5f, 2),
		("AstralPriest", "Shooter", CColor.Purple, 9, 1.0f, 3),
		("MaskedMonster", "Masked", CColor.None, 12, 1.0f, 4),
	};

	// The animator tables: "parameter:state,state ...", earlier rows winning.
	static readonly Dictionary<string, string> states = new Dictionary<string, string> {
		{ "Player", "isBlasting:Blast_Start,Blast_End" },
		{ "Minion", "isDying:Die isHurt:Hurt isAttacking:Attack_Start,Attack_End" },
		{ "Melee", "isDying:Die isHurt:Hurt isAttacking:Attack01_Start,Attack01_End,Attack02_Start,Attack02_End" },
		{ "Shooter", "isDying:Die isHurt:Hurt isAttacking:AttackEnd isAiming:AttackHold" },
		{ "General", "isDying:Die isHurt:Hurt isAttacking:GunEnd isSwinging:SwordStart,SwordEnd isAiming:GunHold" },
		{ "Masked", "isDying:Die isHurt:Hurt isAttacking:AttackEnd isAiming:AttackHold" },
		{ "Flyer", "isDying:Die isHurt:Hurt" },
	};

	/// <summary>
	/// Only the first two segments choose the builder, and only the last is passed on, so middle
	/// folders are skipped: Prefabs/Scenery/_Eco/Block_A reaches Scenery as Block_A.
	/// </summary>
	public static GameObject Build(string _path) {
		string[] parts = _path.Split('/');
		// A path outside Prefabs/, or the bare word Prefabs, gives null. Reading parts[0] first
		// never fails, since Split returns at least one element.
		if(parts[0] != "Prefabs" || parts.Length < 2)
			return null;
		string name = parts[parts.Length - 1];
		switch(parts[1]) {
			case "Player": return Player();
			case "Enemies": return Enemy(name);
			case "Sigils": return Sigil(name);
			case "FX": return Effect(name);
			case "Scenery": return Scenery(name);
			case "Levels": return Level(name);
		}
		// Any other folder still gives an object, named by the last segment, tagged Untagged and
		// without components.
		return Make(name, "Untagged");
	}

	// ---- player
	static GameObject Player() {
		// The Player tag is how Aim and the board view find this object with
		// FindGameObjectWithTag.
		GameObject player = Make("Player", "Player");
		Body(player.AddComponent<CharacterController>());
		player.AddComponent<AudioSource>();
		player.AddComponent<PlayerData>();
		player.AddComponent<Motor_GridMover>();
		// The controller is kept in a variable so its staffTransform can be wired to the Staff
		// child below.
		Player_Controller controller = player.AddComponent<Player_Controller>();
		player.AddComponent<Player_Animator>();
		Fill(player.AddComponent<Player_SFX>());
		// Player_Trigger sits on its own child with a trigger sphere of radius 0.5, centred one
		// unit up, apart from the root's CharacterController.
		Sphere(Child(player, "PlayerTrigger", Vector3.zero), 0.5f, Vector3.up, true).gameObject.AddComponent<Player_Trigger>();
		Animate(Child(player, "Model", Vector3.zero).AddComponent<Animator>(), "Player");
		Fill(Mesh(Child(player, "Body", Vector3.zero)).gameObject.AddComponent<Player_Color>());
		// The staff sits at (0.3, 1, 0.5), and its glow is built as a child of the staff rather
		// than of the root.
		controller.staffTransform = Child(player, "Staff", new Vector3(0.3f, 1, 0.5f)).transform;
		Fill(Mesh(Child(controller.staffTransform.gameObject, "StaffGlow", Vector3.zero)).gameObject.AddComponent<Player_StaffGlow>());
		return player;
	}

	// ---- enemies
	static GameObject Enemy(string _name) {
		// This is a linear search by name, so the first matching row wins.
		foreach(var e in enemies) {
			if(e.name != _name)
				continue;
			GameObject enemy = Make(e.name, "NPC");
			enemy.AddComponent<AudioSource>();
			// The colour is set here on Enemy_Color and again on the controller below.
			enemy.AddComponent<Enemy_Color>().thisColor = e.color;
			// Flyers get a Rigidbody frozen in height and a solid, non-trigger sphere of radius
			// 0.4 instead of the CharacterController the other kinds get.
			if(e.kind == "Flyer") {
				enemy.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
				Sphere(enemy, 0.4f, Vector3.up, false);
			}
			else
				Body(enemy.AddComponent<CharacterController>());
			// The row's kind selects the animator table, so every kind used in enemies needs a row
			// in states, or the dictionary lookup throws.
			Animate(Child(enemy, "Model", Vector3.zero).AddComponent<Animator>(), e.kind);
			// The Body child's transform is only used by the Masked case, which stores it as
			// thisBody.
			Transform body = Fill(Mesh(Child(enemy, "Body", Vector3.zero)).gameObject.AddComponent<Enemy_MeshColorer>()).transform;
			// Every enemy gets an AttackRange trigger of radius 0.6, one unit up and 0.8 ahead
			// along local z.
			Sphere(Child(enemy, "AttackRange", new Vector3(0, 1, 0.8f)), 0.6f, Vector3.zero, true).gameObject.AddComponent<Enemy_AttackCollider>();
			// Example: FrozenMusketeer takes the Shooter case and gets blue, health 5, speed 1.2,
			// level 2 and a GunBarrel child at (0, 1, 0.7).
			switch(e.kind) {
				case "Minion":
				case "Melee":
					Enemy_Basic_Controller basic = Fill(enemy.AddComponent<Enemy_Basic_Controller>());
					basic.thisColor = e.color; basic.health = e.health; basic.speed = e.speed; basic.enemyLevel = e.level;
					basic.useAttackTrigger = true;
					break;
				case "Shooter":
					Enemy_Shooter_Controller shooter = Fill(enemy.AddComponent<Enemy_Shooter_Controller>());
					shooter.thisColor = e.color; shooter.health = e.health; shooter.speed = e.speed; shooter.enemyLevel = e.level;
					shooter.gunBarrel = Barrel(enemy);
					break;
				case "General":
					Enemy_General_Controller general = Fill(enemy.AddComponent<Enemy_General_Controller>());
					general.thisColor = e.color; general.health = e.health; general.speed = e.speed; general.enemyLevel = e.level;
					general.gunBarrel = Barrel(enemy);
					// Only the General gets a colliderRadius.
					general.colliderRadius = 0.3f;
					break;
				case "Masked":
					Enemy_Masked_Controller masked = Fill(enemy.AddComponent<Enemy_Masked_Controller>());
					masked.thisColor = e.color; masked.health = e.health; masked.speed = e.speed; masked.enemyLevel = e.level;
					masked.gunBarrel = Barrel(enemy);
					masked.thisBody = body;
					// The four masks share one spot at (0, 1.6, 0.3), one per colour, and each
					// gets a renderer.
					masked.thisRedMask = Mesh(Child(enemy, "Mask_Red", new Vector3(0, 1.6f, 0.3f))).transform;
					masked.thisBlueMask = Mesh(Child(enemy, "Mask_Blue", new Vector3(0, 1.6f, 0.3f))).transform;
					masked.thisGreenMask = Mesh(Child(enemy, "Mask_Green", new Vector3(0, 1.6f, 0.3f))).transform;
					masked.thisPurpleMask = Mesh(Child(enemy, "Mask_Purple", new Vector3(0, 1.6f, 0.3f))).transform;
					break;
				case "Flyer":
					// The flyer script is not passed through Fill, so it gets no generated clips
					// or materials, and the row's speed goes to maxSpeed.
					Enemy_Flyer_Controller flyer = enemy.AddComponent<Enemy_Flyer_Controller>();
					flyer.thisColor = e.color; flyer.health = e.health; flyer.maxSpeed = e.speed; flyer.enemyLevel = e.level;
					break;
			}
			return enemy;
		}
		// An enemy name not in the table gives a bare Untagged object.
		return Make(_name, "Untagged");
	}

	// ---- sigils: Sigil_<Colour>, Sigil_White_<PowerUp>, and each with _Flash
	static GameObject Sigil(string _name) {
		// Sigil_Red has two parts and is a colour receiver, Sigil_White_X has three and is a
		// power-up, and a trailing _Flash adds one more part to either.
		string[] p = _name.Split('_');
		if(p[p.Length - 1] == "Flash") {
			GameObject flash = Make(_name, "FX");
			// Three parts with a colour, such as Sigil_Red_Flash, get SigilFlash with the mesh on
			// the object itself. Sigil_White_X_Flash with four parts, or Sigil_White_Flash, gets
			// SigilFlash_2 with a Glow child instead.
			if(p.Length == 3 && p[1] != "White") {
				flash.AddComponent<SigilFlash>();
				Mesh(flash);
			}
			else {
				flash.AddComponent<SigilFlash_2>();
				Mesh(Child(flash, "Glow", Vector3.zero));
			}
			return flash;
		}
		// The Item tag is how the board view finds sigils.
		GameObject sigil = Make(_name, "Item");
		Sphere(sigil, 0.4f, Vector3.zero, true);
		if(p.Length == 3) {
			// The third part must name a PowerUp member exactly, because this Enum.Parse call is
			// case-sensitive and throws on any other text.
			sigil.AddComponent<Sigil_PowerUp>().thisPower = (PowerUp)System.Enum.Parse(typeof(PowerUp), p[2]);
			Mesh(sigil);
		}
		else {
			// The second part is the colour, parsed by Hue, and the receiver gets two mesh
			// children.
			sigil.AddComponent<Sigil_Receiver>().sigilType = Hue(p[1]);
			Mesh(Child(sigil, "MediumMesh", Vector3.zero));
			Mesh(Child(sigil, "BrightMesh", Vector3.zero));
		}
		return sigil;
	}

	// ---- shots and effects under Prefabs/FX
	static GameObject Effect(string _name) {
		// The first part chooses the kind. For Bullet and Beam the third part must be an integer:
		// Bullet_A_2 gives a radius of 0.15 + 0.1 × 2 = 0.35.
		string[] p = _name.Split('_');
		// Every effect is tagged FX, and an unknown first part gets no components at all.
		GameObject fx = Make(_name, "FX");
		switch(p[0]) {
			case "Bullet":
				fx.AddComponent<Bullet_Controller>();
				Sphere(fx, 0.15f + 0.1f * int.Parse(p[2]), Vector3.zero, true);
				break;
			case "Beam":
				fx.AddComponent<Beam_Controller>();
				CapsuleCollider beam = fx.AddComponent<CapsuleCollider>();
				beam.isTrigger = true;
				// Direction 2 is the Z axis, and a height of 10 centred at z 5 makes the capsule
				// run 10 units forward from the origin.
				beam.direction = 2;
				beam.height = 10;
				beam.center = new Vector3(0, 0, 5);
				beam.radius = 0.15f + 0.1f * int.Parse(p[2]);
				break;
			case "Spiral":
				fx.AddComponent<Spiral_Controller>();
				// The spiral has two trigger spheres on separate children, radius 0.5 and 0.25,
				// and each child is given the root transform.
				GameObject spinner = Child(fx, "Spiral", Vector3.zero);
				spinner.AddComponent<Spiral_Spinner>().thisParent = fx.transform;
				Sphere(spinner, 0.5f, Vector3.zero, true);
				GameObject core = Child(fx, "Core", Vector3.zero);
				core.AddComponent<Spiral_Core>().thisParent = fx.transform;
				Sphere(core, 0.25f, Vector3.zero, true);
				break;
			case "SplashDamage":
				fx.AddComponent<SplashDamage>().chargeColor = Hue(p[1]);
				Sphere(fx, 0.5f, Vector3.zero, true);
				break;
			case "RadialBlast":
				// The blast's thisParent is the effect object itself.
				fx.AddComponent<RadialBlast>().thisParent = fx;
				Sphere(fx, 0.5f, Vector3.zero, true);
				break;
			case "EnemyBullet":
			case "EnemySpell":
				// For enemy shots, the second part is the colour.
				fx.AddComponent<Bullet_Enemy>().chargeColor = Hue(p[1]);
				Sphere(fx, 0.25f, Vector3.zero, true);
				break;
			case "StaffFlash":
				Mesh(fx);
				fx.AddComponent<GateFlash>();
				break;
			case "Smoke":
				Mesh(fx);
				fx.AddComponent<FX_CircleExpand>();
				break;
			case "Ex":
			case "Dud":
			case "PlayerHit":
				// These three effects get only a billboard and no collider.
				fx.AddComponent<FX_Billboard>();
				break;
		}
		return fx;
	}

	// ---- arena pieces: Prefabs/Scenery/_<Eco>/Tile1x1_..., Tile2x2_, Tile3x3_, Block_, Scenery_, and _Backdrops/Backdrop_...
	static GameObject Scenery(string _name) {
		// Only the text before the first underscore matters. Block_X becomes a solid block, while
		// tiles, scenery and backdrops all become plain Terrain objects.
		string kind = _name.Split('_')[0];
		if(kind == "Block") {
			GameObject block = Make(_name, "Block");
			block.layer = 10;
			BoxCollider box = block.AddComponent<BoxCollider>();
			// A 1 × 2 × 1 box centred one unit up fills y 0 to 2 above the block's origin.
			box.size = new Vector3(1, 2, 1);
			box.center = Vector3.up;
			return block;
		}
		return Make(_name, "Terrain");
	}

	// ---- story levels: the first meta prefab of level N is a strip of tiles from the spawn point to the exit
	static GameObject Level(string _name) {
		// Only Name_N_Meta or Name_N_Meta_01 gets the strip. Other names, including other Meta
		// numbers, stay an empty Terrain object.
		string[] p = _name.Split('_');
		GameObject level = Make(_name, "Terrain");
		if(p.Length < 3 || p[2] != "Meta" || (p.Length == 4 && p[3] != "01"))
			return level;
		// Level N gets rows = 8 + 2N, and z runs from 0 to rows inclusive: level 1 gives rows 10
		// and 11 × 5 = 55 tiles. A non-numeric N makes int.Parse throw.
		int rows = 8 + 2 * int.Parse(p[1]);
		for(int z = 0; z <= rows; z++) {
			for(int x = 0; x < 5; x++) {
				TileStarter tile = Child(level, "TileStarter", new Vector3(x, 0, z)).AddComponent<TileStarter>();
				// The first two rows and the last two rows are not sigil tiles: with rows 10, only
				// z 2 to 8 are.
				tile.isSigilTile = z >= 2 && z <= rows - 2;
				// Integer division truncates toward zero, so z 0 and 1 also land in section 1.
				// With rows 10, z 0–5 are section 1, z 6–9 section 2, and z 10 section 3.
				tile.section = 1 + (z - 2) / 4;
			}
		}
		// The spawn is in the middle column of the first row, 0.1 above the floor.
		Child(level, "PlayerSpawn", new Vector3(2, 0.1f, 0)).AddComponent<Player_SpawnPoint>();
		GameObject exit = Child(level, "Exit", new Vector3(2, 0, rows));
		exit.AddComponent<Level_WinTrigger>();
		BoxCollider gate = exit.AddComponent<BoxCollider>();
		gate.isTrigger = true;
		// The box is 5 wide about the exit at x 2, so it covers x −0.5 to 4.5, which is every
		// column of the last row.
		gate.size = new Vector3(5, 1, 0.5f);
		gate.center = new Vector3(0, 0.5f, 0);
		return level;
	}

	// ---- helpers
	static GameObject Make(string _name, string _tag) {
		GameObject made = new GameObject(_name);
		made.tag = _tag;
		return made;
	}

	static GameObject Child(GameObject _parent, string _name, Vector3 _at) {
		GameObject child = new GameObject(_name);
		// The parent is set before localPosition so that _at is measured from the parent rather
		// than the world.
		child.transform.parent = _parent.transform;
		child.transform.localPosition = _at;
		return child;
	}

	static Transform Barrel(GameObject _enemy) {
		return Child(_enemy, "GunBarrel", new Vector3(0, 1, 0.7f)).transform;
	}

	/// <summary>
	/// Each call adds another collider, so one object can carry several.
	/// </summary>
	static SphereCollider Sphere(GameObject _on, float _radius, Vector3 _center, bool _trigger) {
		SphereCollider sphere = _on.AddComponent<SphereCollider>();
		sphere.radius = _radius;
		sphere.center = _center;
		sphere.isTrigger = _trigger;
		return sphere;
	}

	static void Body(CharacterController _controller) {
		// Centring the capsule one unit up with height 2 puts its base at the object's origin.
		_controller.center = Vector3.up;
		_controller.radius = 0.4f;
		_controller.height = 2;
	}

	static Renderer Mesh(GameObject _on) {
		return _on.AddComponent<Renderer>();
	}

	static void Animate(Animator _animator, string _kind) {
		// Rows split on spaces, each row splits on the colon into parameter and states, and the
		// states split on commas. So isHurt:Hurt becomes AddStates("isHurt", 0.5f, ["Hurt"]). An
		// unknown kind throws KeyNotFoundException.
		foreach(string row in states[_kind].Split(' ')) {
			string[] cells = row.Split(':');
			_animator.AddStates(cells[0], 0.5f, cells[1].Split(','));
		}
	}

	// Gives each sound and material field of a script its own placeholder, as the editor's inspector would.
	static T Fill<T>(T _script) where T : Component {
		// GetFields() with no arguments returns only public fields, and the types are matched
		// exactly, so other fields are left alone. T is the concrete script type in every call
		// here.
		foreach(FieldInfo field in typeof(T).GetFields()) {
			if(field.FieldType == typeof(AudioClip))
				field.SetValue(_script, new AudioClip { name = field.Name });
			else if(field.FieldType == typeof(Material))
				field.SetValue(_script, new Material { name = field.Name });
		}
		// It returns the same script so the call can wrap AddComponent.
		return _script;
	}

	static CColor Hue(string _name) {
		// The parse is case-sensitive, and a name that is not a CColor member throws.
		return (CColor)System.Enum.Parse(typeof(CColor), _name);
	}
}
