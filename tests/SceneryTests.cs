/*
 * Covers scenery behaviours: rain easing the fog, a fade-out disabling renderers, AZ sections
 * placing monkeys and light rays on distinct active points, and city NPCs walking or standing by
 * facing. It also covers the camera's sway and S-key dip, and CalculateAngle. Each scene object is
 * built by hand with Obj or through MainMenuScene.Add, and Host.Run advances time between checks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : World
{
	static GameObject Obj (string name, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject (name);
		go.transform.position = position;
		return go;
	}

	[Fact]
	public void RainEasesTheFogToRainAndBackAndAFadeOutDisablesTheRenderers ()
	{
		// The starting density is 0.02, the floor the fog must return to after the rain stops.
		RenderSettings.fogDensity = 0.02f;
		RainEffect rain = MainMenuScene.Add<RainEffect> ("Rain");
		rain.rainPrefab.SetActive (false);
		GameObject faded = Obj ("Sign");
		faded.SetActive (false);
		FadeObjectInOut fade = faded.AddComponent<FadeObjectInOut> ();
		Renderer mesh = Obj ("Board").AddComponent<MeshRenderer> ();
		mesh.transform.parent = faded.transform;
		faded.SetActive (true);
		Host.Step ();

		RainEffect.Instance.StartRain (true);
		fade.FadeOut ();
		Host.Run (0.3f);
		// Mid-fade at 0.3 s the alpha is between 0.2 and 0.6 with the renderer still on; by 0.6 s
		// the alpha is 0 and the renderer is disabled.
		Assert.InRange (mesh.material.color.a, 0.2f, 0.6f);
		Assert.True (mesh.enabled);
		Assert.False (rain.rainPrefab.activeSelf);
		Host.Run (0.3f);
		Assert.Equal (0f, mesh.material.color.a);
		Assert.False (mesh.enabled);

		// The rain object turns on only after several seconds; over the next second the density
		// climbs by at least 0.1 and the fog start comes in under 120.
		Host.Run (5f);
		Assert.True (rain.rainPrefab.activeSelf);
		float density = RenderSettings.fogDensity;
		Host.Run (1f);
		Assert.InRange (RenderSettings.fogDensity, density + 0.1f, 1f);
		Assert.True (RenderSettings.fogStartDistance < 120f);

		RainEffect.Instance.StartRain (false);
		Assert.False (rain.rainPrefab.activeSelf);
		density = RenderSettings.fogDensity;
		Host.Run (1f);
		// Stopping the rain hides the rain object at once and lowers the density by at least 0.1
		// within a second, never below 0.02.
		Assert.InRange (RenderSettings.fogDensity, 0.02f, density - 0.1f);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void MonkeysAndLightRaysGoOnFreePointsOnlyAndMonkeysReachEveryPoint ()
	{
		// Four monkey points, the last named OnTree, and three ray points serve two monkeys and
		// two rays.
		Transform[] monkeyPoints = Enumerable.Range (0, 4).Select (i => Obj (i == 3 ? "OnTree" : "Ground", new Vector3 (i * 10, 0, 0)).transform).ToArray ();
		Transform[] rayPoints = Enumerable.Range (0, 3).Select (i => Obj ("Ray", new Vector3 (0, 0, i * 10)).transform).ToArray ();
		GameObject[] monkeys = Enumerable.Range (0, 2).Select (i => {
			GameObject monkey = Obj ("Monkey");
			monkey.SetActive (false);
			GameObject model = Obj ("Model");
			model.transform.parent = monkey.transform;
			model.AddComponent<Animation> ();
			model.AddComponent<MonkeyMovement> ();
			return monkey;
		}).ToArray ();
		GameObject[] rays = { Obj ("LightRay"), Obj ("LightRay") };
		MainMenuScene.Hide (rays);
		AzEnvironments env = MainMenuScene.Add<AzEnvironments> ("Section", go => {
			go.AddComponent<RandomWorld> ();
			Wiring.Fill (go.GetComponent<RandomWorld> ());
			AzEnvironments e = go.GetComponent<AzEnvironments> ();
			e.level = 3;
			e.monkeyPoints = monkeyPoints;
			e.monkeys = monkeys;
			e.lightRayPoints = rayPoints;
			e.lightRays = rays;
		});

		HashSet<int> used = new HashSet<int> ();
		// The section is disabled and re-enabled eight times. Each pass must give every object its
		// own active point and leave exactly as many points active as objects, and across the
		// passes the monkeys must use all four points.
		for (int run = 0; run < 8; run++) {
			Host.Run (1.1f, 0.1f);
			foreach (var (group, points) in new[] { (monkeys, monkeyPoints), (rays, rayPoints) }) {
				List<int> taken = group.Select (o => System.Array.FindIndex (points, p => p.position == o.transform.position)).ToList ();
				Assert.All (group, o => Assert.True (o.activeSelf));
				Assert.Equal (group.Length, taken.Distinct ().Count ());
				Assert.All (taken, x => Assert.True (x >= 0 && points [x].gameObject.activeSelf));
				Assert.Equal (group.Length, points.Count (p => p.gameObject.activeSelf));
			}
			foreach (GameObject monkey in monkeys) {
				int x = System.Array.FindIndex (monkeyPoints, p => p.position == monkey.transform.position);
				used.Add (x);
				Animation anim = monkey.transform.GetChild (0).GetComponent<Animation> ();
				// A monkey on the OnTree point is named MonkeyOnTree and plays a tree action;
				// anywhere else it is named Monkey and jumps or acts.
				Assert.Equal (x == 3 ? "MonkeyOnTree" : "Monkey", monkey.name);
				Assert.Contains (anim.lastPlayed, x == 3 ? new[] { "Action@V1", "Action@V2", "Action@V3", "Action@V4" } : new[] { "Jump@V1", "Action@V5" });
			}
			env.gameObject.SetActive (false);
			env.gameObject.SetActive (true);
		}
		Assert.Equal (4, used.Count);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void NpcsFacingAlongTheStreetWalkAndTheOthersStand ()
	{
		// The spawns face 0, 180 and 90 degrees; the first two face along the street and the third
		// faces across it.
		List<Transform> spawns = new[] { 0f, 180f, 90f }.Select (y => {
			Transform t = Obj ("Spawn").transform;
			t.eulerAngles = new Vector3 (0, y, 0);
			return t;
		}).ToList ();
		CharacterMovement[] people = Enumerable.Range (0, 3).Select (i => {
			GameObject person = Obj ("City@Person@V01");
			person.AddComponent<Animation> ();
			return person.AddComponent<CharacterMovement> ();
		}).ToArray ();
		MainMenuScene.Add<CharacterScript> ("NPCs", go => {
			go.transform.parent = Obj ("Los_Angeles_C_Mdl").transform;
			CharacterScript c = go.GetComponent<CharacterScript> ();
			c.ObjList = people.Select (p => p.gameObject).ToList ();
			c.NPCspawns1 = c.NPCspawns2 = spawns;
		});
		Host.Run (0.7f);
		Assert.Equal (new[] { true, true, false }, people.Select (p => p.canwalk));
		// The second person, facing 180, is playing the walk clip.
		Assert.Equal ("Walk@V01", people [1].animation.lastPlayed);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheCameraSwaysWithinItsShakeAmountAndDipsByThreeOnS ()
	{
		CameraWobble wobble = MainMenuScene.Add<CameraWobble> ("Main Camera", go => {
			go.transform.localPosition = new Vector3 (0, 6, 0);
			CameraWobble w = go.GetComponent<CameraWobble> ();
			w.shakeAmount = 0.01f;
			w.speed = 5f;
			w._shakeAmount = 0.02f;
			w._speed = 20f;
		});
		Host.Run (3f);
		// After 3 s the roll stays within 3.7 degrees either side.
		Assert.InRange (Mathf.DeltaAngle (0, wobble.transform.localEulerAngles.z), -3.7f, 3.7f);

		Host.PressKey (KeyCode.S);
		Host.Run (0.6f);
		// S lowers the camera from 6 to 3 by 0.6 s, and it is back at 6 by 1.8 s.
		Assert.Equal (3f, wobble.transform.localPosition.y, 1);
		Host.Run (1.2f);
		Assert.Equal (6f, wobble.transform.localPosition.y, 1);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void GetAngleGivesTheSlopeInDegrees ()
	{
		// From (1,1) to (2,2) the slope is 45 degrees; a run of root 3 with a drop of 1 gives -30.
		Assert.Equal (45f, CalculateAngle.GetAngle (new Vector3 (1, 1, 0), new Vector3 (2, 2, 0)), 3);
		Assert.Equal (-30f, CalculateAngle.GetAngle (Vector3.zero, new Vector3 (Mathf.Sqrt (3), -1, 0)), 3);
	}
}
