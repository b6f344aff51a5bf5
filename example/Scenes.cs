/*
 * Builds each scene's objects in code and registers the builders in Engine.scenes by name, so
 * Register has to run before the first Application.LoadLevel. The Start scene makes only a Data
 * object whose IF_ReadWriteXML carries the name of the scene to load next. The editor scene lays
 * out a node graph of named child objects, which the interpreter finds by name, and links them
 * with Chain and Connect. The arena scene makes two ships, four walls and the camera controller,
 * and the static fields keep what Program reads.
 */
using UnityEngine;
using UnityEngine.UI;

//The start's scenes: code that creates what each scene holds, as the engine's scene files would; the art is left blank
public static class Scenes 
{
	/// <summary>
	/// Set by the editor scene's builder; Program calls its Interpreter_Algorithm only after a
	/// frame that began and ended with it set.
	/// </summary>
	public static IF_AlgorithmInterpreter editor;
	/// <summary>
	/// Set when the arena is built; Program waits for player1, then ends its battle loop when
	/// either ship reads as null.
	/// </summary>
	public static GameObject player1;
	public static GameObject player2;
	public static GameObject cameraOver;
	public static GameObject cameraBack;

	//========================================================================================================================

	public static void Register(string loadSceneName)
	{
		// Each action runs at the end of a frame, after root objects not marked kept are
		// destroyed; this lambda captures loadSceneName for the Data object.
		Engine.scenes["Start"] 				= () => FirstScene(loadSceneName);
		Engine.scenes["Algorithm Editor"] 	= () => editor = AlgorithmEditor();
		Engine.scenes["Battle Arena"] 		= BattleArena;
	}

	public static IF_ReadWriteXML FirstScene(string loadSceneName)
	{
		// A root object, so a later scene load destroys it unless it is marked kept; the Start
		// lambda drops the returned component.
		IF_ReadWriteXML readWrite = new GameObject("Data").AddComponent<IF_ReadWriteXML>();
		readWrite.loadSceneName = loadSceneName;
		return readWrite;
	}

	//========================================================================================================================

	//At the start: set a speed. All the time: scan for the opponent; found, turn to it and fire a while; 
	//not found, turn a random way when the border is near ahead
	public static IF_AlgorithmInterpreter AlgorithmEditor()
	{
		IF_AlgorithmInterpreter interpreter = new GameObject("Algorithm Editor").AddComponent<IF_AlgorithmInterpreter>();
		GameObject group = interpreter.algorithmNodeGroup = new GameObject("Algorithm Node Group");

		Chain(Node(group, "Event Node", "Event - At The Start"), Node(group, "Action Node", "Action - Set Speed", "5"));

		// 200 and 100 are in IF_VariableValueCircle.rangeSet and F in direction3DSet; the border
		// check is reached only through the scan's False out.
		GameObject scan 	= Node(group, "Condition Node", "Condition - Scan For Opponent", "200");
		GameObject border 	= Node(group, "Condition Node", "Condition - Border In Range", "100", "F");
		Chain(Node(group, "Event Node", "Event - All The Time"), scan);
		Chain(scan, Node(group, "Action Node", "Action - Turn To Opponent"), Node(group, "Action Node", "Action - Start Firing"), 
		      Node(group, "Action Node", "Action - Hold All Actions", "1"), Node(group, "Action Node", "Action - Stop Firing"));
		Connect(scan, "Node Out Connection - False", border);
		Chain(border, Node(group, "Action Node", "Action - Turning", "?", "?"));
		return interpreter;
	}

	//A node as the interpreter reads it: its in and out connections, and a typed value in each variable slot
	public static GameObject Node(GameObject group, string tag, string name, params string[] values)
	{
		// The x offset is 100 times the nodes already in the group: the first node sits at 0, the
		// fourth at 300.
		GameObject node = Child(group, name, new Vector3(group.transform.childCount * 100, 0, 0));
		node.tag = tag;
		Child(node, "Node In Connection", Vector3.zero);

		string[] outNames = tag == "Condition Node" ? new[] { "Node Out Connection - True", "Node Out Connection - False" } : new[] { "Node Out Connection" };
		foreach(string outName in outNames)
		{
			Child(node, outName, Vector3.zero).AddComponent<IF_NodeConnectionProperties>();
		}
		for(int i = 0; i < values.Length; i++)
		{
			GameObject slot = Child(node, "Node Variable " + (i + 1), Vector3.zero);
			// useVariable stays null, which marks the slot as holding the typed value in its Value
			// text.
			slot.AddComponent<IF_VariableSlotProperties>();
			Child(slot, "Value", Vector3.zero).AddComponent<Text>().text = values[i];
		}
		return node;
	}

	//Each node's out connection (the true one of a condition) leads to the next node
	public static void Chain(params GameObject[] nodes)
	{
		for(int i = 0; i < nodes.Length - 1; i++)
		{
			Connect(nodes[i], nodes[i].tag == "Condition Node" ? "Node Out Connection - True" : "Node Out Connection", nodes[i + 1]);
		}
	}

	public static void Connect(GameObject from, string outName, GameObject to)
	{
		// The link points at the target's Node In Connection child, not the node; an out name the
		// node lacks, such as a True out on an action node, finds no child.
		from.transform.FindChild(outName).GetComponent<IF_NodeConnectionProperties>().connectTo = to.transform.FindChild("Node In Connection").gameObject;
	}

	//========================================================================================================================

	public static void BattleArena()
	{
		// The ships start 200 apart on x and 80 on z; heading 90 turns Player1's forward to +x and
		// 270 turns Player2's to -x.
		player1 = Ship("Player1", IF_AIProperties.PlayerNumber.Player1, new Vector3(-100, 0, -40), 90);
		player2 = Ship("Player2", IF_AIProperties.PlayerNumber.Player2, new Vector3(100, 0, 40), 270);

		// Each wall sits 250 from the centre and is 20 thick, so its inner face is at 240 and its
		// 520 length reaches 260 at the corners.
		Wall(new Vector3(0, 0, 250), new Vector3(520, 20, 20));
		Wall(new Vector3(0, 0, -250), new Vector3(520, 20, 20));
		Wall(new Vector3(250, 0, 0), new Vector3(20, 20, 520));
		Wall(new Vector3(-250, 0, 0), new Vector3(20, 20, 520));

		GameObject controller = new GameObject("Arena Controller");
		// From (0, 300, -300), pitched 45 degrees down, this camera's forward points at the
		// origin.
		cameraOver = Child(controller, "Camera Over", new Vector3(0, 300, -300));
		cameraOver.transform.eulerAngles = new Vector3(45, 0, 0);
		cameraOver.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = new GameObject("Arena Centre").transform;

		cameraBack = Child(controller, "Camera Back", Vector3.zero);
		cameraBack.AddComponent<IF_CameraFollow>().followTarget = player1;
		// Deactivated before any frame, so its components get no Awake until it is activated; the
		// arena controller holds both cameras.
		cameraBack.SetActive(false);

		IF_ArenaController arena = controller.AddComponent<IF_ArenaController>();
		arena.cameraOver = cameraOver;
		arena.cameraBack = cameraBack;
	}

	public static GameObject Ship(string name, IF_AIProperties.PlayerNumber playerNumber, Vector3 position, float heading)
	{
		GameObject ship = new GameObject(name);
		ship.tag = "Player";
		ship.transform.position = position;
		ship.transform.eulerAngles = new Vector3(0, heading, 0);
		ship.AddComponent<Rigidbody>();
		ship.AddComponent<Collider>().size = new Vector3(6, 2, 10);

		GameObject radar = Child(ship, "Radar Circle", Vector3.zero);
		radar.transform.localScale = Vector3.zero;
		radar.AddComponent<Collider>().isTrigger = true;
		radar.AddComponent<Renderer>().material.color = new Color(0, 1, 0, 0.5f);
		radar.AddComponent<AudioSource>();
		radar.AddComponent<IF_Radar>();

		IF_AIBehavior ai = ship.AddComponent<IF_AIBehavior>();
		ai.playerNumber = playerNumber;
		ai.laserGun = Child(ship, "Laser Gun", new Vector3(0, 0, 5)).AddComponent<LineRenderer>();
		ai.laserEffect = Child(ship, "Laser Effect", new Vector3(0, 0, 5));
		ai.laserEffect.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 360);

		//The laser collider reaches fireRange * 10 ahead, as the laser line does
		float reach = IF_AIProperties.Spaceship_1.fireRange * 10f;
		ai.laserCollider = Child(ship, "Laser Collider", new Vector3(0, 0, 5));
		Collider beam = ai.laserCollider.AddComponent<Collider>();
		beam.isTrigger = true;
		// For a reach r the box spans 0 to r along local z, starting at the laser collider's
		// position 5 ahead.
		beam.center = new Vector3(0, 0, reach / 2f);
		beam.size = new Vector3(2, 2, reach);
		ai.laserCollider.AddComponent<IF_LaserBeam>();

		ai.damageSoundObject = Child(ship, "Damage Sound", Vector3.zero);
		ai.damageSoundObject.AddComponent<AudioSource>();
		ai.damageEffect = Child(ship, "Damage Effect", Vector3.zero);
		ai.damageEffect.AddComponent<ParticleSystem>().duration = 1f;
		ai.damageEffect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;

		// Explosion and its sound are prefabs: kept out of the scene, they get no messages until a
		// copy is instantiated.
		ai.effectExplosion = Explosion();
		ai.explosionSound = Engine.Prefab("Explosion Sound");
		ai.explosionSound.AddComponent<AudioSource>();
		// Bare root objects; Program prints their localScale.x as a percent, so a scale of 1 shows
		// as 100 %.
		ai.healthPointBar = new GameObject(name + " Health Bar");
		ai.powerPointBar = new GameObject(name + " Power Bar");
		return ship;
	}

	public static GameObject Explosion()
	{
		GameObject explosion = Engine.Prefab("Explosion");
		explosion.AddComponent<CFX_ShurikenThreadFix>();
		explosion.AddComponent<CFX_AutodestructWhenNoChildren>();

		for(int i = 0; i < 3; i++)
		{
			GameObject particles = Child(explosion, "Particles", Vector3.zero);
			particles.AddComponent<ParticleSystem>().duration = 1f;
			particles.AddComponent<CFX_AutoDestructShuriken>();
			particles.AddComponent<CFX_Demo_RandomDir>();
			particles.AddComponent<CFX_Demo_RandomDirectionTranslate>().gravity = true;
		}
		return explosion;
	}

	static void Wall(Vector3 position, Vector3 size)
	{
		GameObject wall = new GameObject("Arena Border");
		wall.tag = "Arena Border";
		wall.transform.position = position;
		wall.AddComponent<Collider>().size = size;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		// The parent is set first so the local position is taken relative to it.
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}
}
