using System.IO;
using UnityEngine;
using Xunit;

public class ArenaTests : Fixture 
{
	[Fact]
	public void ArenaControllerSwapsTheCamerasOnPAndLoadsScenes()
	{
		// The data object and its "Check" scene come first, and one frame passes after the arena
		// is built before any key is pressed.
		ReadWrite();
		Scenes.BattleArena();
		Engine.Frame();
		IF_ArenaController arena = Scenes.cameraOver.transform.parent.GetComponent<IF_ArenaController>();

		// Each press of P swaps which of the two cameras is active, so a second press restores the
		// starting state.
		Engine.PressKey(KeyCode.P);
		Engine.Frame();
		Assert.True(!Scenes.cameraOver.activeSelf && Scenes.cameraBack.activeSelf);
		Engine.PressKey(KeyCode.P);
		Engine.Frame();
		Assert.True(Scenes.cameraOver.activeSelf && !Scenes.cameraBack.activeSelf);

		// ReadWrite already loaded "Check" and set the flag, so it is cleared here to show that
		// LoadScene loads it again. A destroyed object compares equal to null, so player1 == null
		// means the arena's ship did not survive the load.
		checkLoaded = false;
		arena.LoadScene("Check");
		Engine.Frame();
		Assert.True(checkLoaded && Scenes.player1 == null);
	}

	[Fact]
	public void CameraClosesInBehindAndAboveItsTargetUntilTheTargetIsGone()
	{
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(10, 0, 0);
		// At yaw 90 the target faces +x, so behind it is -x: the camera should settle at x 10
		// minus followDistance and at followHeight, pitched by followAngle with the same yaw.
		target.transform.eulerAngles = new Vector3(0, 90, 0);
		IF_CameraFollow follow = new GameObject("Camera").AddComponent<IF_CameraFollow>();
		follow.followTarget = target;

		Engine.Run(3f, false);
		Near(new Vector3(10 - follow.followDistance, follow.followHeight, 0), follow.transform.position, 0.1f);
		Near(new Vector3(follow.followAngle, 90, 0), follow.transform.eulerAngles, 0.5f);

		// The C# reference still works after Destroy, so moving the target afterwards shows that
		// the camera no longer follows it.
		Object.Destroy(target);
		Engine.Frame();
		Vector3 stopped = follow.transform.position;
		target.transform.position = Vector3.zero;
		Engine.Run(1f, false);
		Assert.Equal(stopped, follow.transform.position);
	}

	[Fact]
	public void EffectScriptsRunTheirParticlesAndMoves()
	{
		CFX_AutoDestructShuriken destroyed = Effect("Destroyed");
		CFX_AutoDestructShuriken deactivated = Effect("Deactivated");
		deactivated.OnlyDeactivate = true;

		GameObject self = new GameObject("Self");
		GameObject world = new GameObject("World");
		// Both start rolled 90 degrees about z and turn 90 degrees in the one-second run. In World
		// space forward goes from +z to +x; in Self space it turns around the rolled local up,
		// which points along -x, and so rises to +y.
		foreach(GameObject rotated in new[] { self, world })
		{
			rotated.transform.eulerAngles = new Vector3(0, 0, 90);
			CFX_AutoRotate rotate = rotated.AddComponent<CFX_AutoRotate>();
			rotate.rotation = new Vector3(0, 90, 0);
			rotate.space = rotated == self ? Space.Self : Space.World;
		}

		GameObject parent = new GameObject("Parent");
		parent.AddComponent<CFX_AutodestructWhenNoChildren>();
		GameObject child = Scenes.Child(parent, "Child", Vector3.zero);

		CFX_Demo_RandomDir[] randomDirs = new CFX_Demo_RandomDir[20];
		for(int i = 0; i < randomDirs.Length; i++)
		{
			randomDirs[i] = new GameObject("Random Dir").AddComponent<CFX_Demo_RandomDir>();
			randomDirs[i].min = new Vector3(10, 20, 30);
			randomDirs[i].max = new Vector3(40, 50, 60);
		}

		// Straight keeps its default speed and must move only along +z; falling, with speed 0 and
		// gravity on, should reach y -9.81 after one second.
		CFX_Demo_RandomDirectionTranslate straight = new GameObject("Straight").AddComponent<CFX_Demo_RandomDirectionTranslate>();
		CFX_Demo_RandomDirectionTranslate falling = new GameObject("Falling").AddComponent<CFX_Demo_RandomDirectionTranslate>();
		falling.gravity = true;
		falling.speed = 0;

		// Orbiting (10, 0, 0) about the origin at 90 degrees a second ends at (0, 0, -10);
		// clearing the static rotating flag then holds it there for the next five seconds.
		CFX_Demo_RotateCamera orbit = new GameObject("Orbit").AddComponent<CFX_Demo_RotateCamera>();
		orbit.transform.position = new Vector3(10, 0, 0);
		orbit.speed = 90;
		orbit.rotationCenter = new GameObject("Centre").transform;

		Engine.Run(1f, false);
		Near(new Vector3(0, 1, 0), self.transform.forward, 0.01f);
		Near(new Vector3(1, 0, 0), world.transform.forward, 0.01f);
		Assert.True(parent != null);
		foreach(CFX_Demo_RandomDir randomDir in randomDirs)
		{
			Vector3 angles = randomDir.transform.eulerAngles;
			Assert.True(angles.x >= 9.99f && angles.x <= 40.01f && angles.y >= 19.99f && angles.y <= 50.01f && angles.z >= 29.99f && angles.z <= 60.01f);
		}
		Near(0, straight.transform.position.x, 0.001f);
		Assert.True(straight.transform.position.z > 0);
		Near(-Physics.gravity.magnitude, falling.transform.position.y, 0.01f);
		Near(new Vector3(0, 0, -10), orbit.transform.position, 0.01f);

		// The 1 s particle systems are long over after five more seconds: the plain effect is
		// destroyed, the deactivating one is only switched off, and the parent goes once its only
		// child is destroyed.
		Object.Destroy(child);
		CFX_Demo_RotateCamera.rotating = false;
		Engine.Run(5f, false);
		Assert.True(destroyed == null && parent == null);
		Assert.True(deactivated != null && !deactivated.gameObject.activeSelf);
		Near(new Vector3(0, 0, -10), orbit.transform.position, 0.01f);
	}

	static CFX_AutoDestructShuriken Effect(string name)
	{
		GameObject effect = new GameObject(name);
		effect.AddComponent<ParticleSystem>().duration = 1f;
		return effect.AddComponent<CFX_AutoDestructShuriken>();
	}

	[Fact]
	public void ShurikenThreadFixRestartsTheEmissionOneFrameAfterAwake()
	{
		// In a copy of the explosion prefab, every particle system is off and not alive after the
		// first frame, then emitting and alive after the second.
		GameObject explosion = (GameObject)Object.Instantiate(Scenes.Explosion());
		ParticleSystem[] systems = explosion.GetComponentsInChildren<ParticleSystem>();
		Engine.Frame();
		Assert.All(systems, system => Assert.False(system.enableEmission || system.IsAlive(false)));
		Engine.Frame();
		Assert.All(systems, system => Assert.True(system.enableEmission && system.IsAlive(false)));
	}

	[Fact]
	public void TheStartRunsTheEditorsGraphThenTheBattle()
	{
		// Sixty seconds of play from the editor scene must write both data files, leave ten
		// algorithm entries, and end with at least one ship equal to null.
		Program.Play("Algorithm Editor", 60f, false);

		Assert.True(File.Exists(DataFile("AlgorithmData.xml")) && File.Exists(DataFile("BehaviorData.xml")));
		Assert.Equal(10, IF_AlgorithmInformation.algorithm_1.Count);
		Assert.True(Scenes.player1 == null || Scenes.player2 == null);
	}
}
