/*
 * Tests scene components by building them on game objects and advancing frames with Frames.
 * KinokoMover is checked walking between the four waypoints of a KinokoFoolNavigation, freezing
 * when disabled, and holding a given pose when fixed. Rotator, Rotate and SaveCaution are checked
 * against scaled time, unscaled time and a countdown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneBehaviourTests : Scene
{
	/// <summary>
	/// These are the corners of a 4 by 4 square on the ground, and the walking body must stay
	/// inside it.
	/// </summary>
	static readonly Vector3[] waypoints = { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(0, 0, 4), new Vector3(4, 0, 4) };

	static GameObject Under(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		return go;
	}

	/// <summary>A stage whose up the character keeps, the character three levels below it, and its navigation.</summary>
	static KinokoMover Character(bool fixedOuji = false)
	{
		var stage = new GameObject("Stage");
		var navi = Under(stage.transform, "Navigation").AddComponent<KinokoFoolNavigation>();
		foreach (var p in waypoints)
			Under(navi.transform, "Point").transform.localPosition = p;
		// The body starts at (9,0,9), outside the square, so the waypoint check right after
		// creation shows the mover placed it on a waypoint.
		var body = Under(Under(Under(stage.transform, "Area").transform, "Group").transform, "Kinoko");
		body.transform.localPosition = new Vector3(9, 0, 9);
		return Create<KinokoMover>("Mover", ("_kinokoNavi", navi), ("_go_parent", body), ("animator_ouji", body.AddComponent<Animator>()), ("fixedOuji", fixedOuji));
	}

	static bool IsWaypoint(Vector3 p) { return waypoints.Any(w => Vector3.Distance(w, p) < 1e-4f); }

	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual); }

	[Fact]
	public void CharacterWalksItsRoutesLegByLeg()
	{
		var mover = Character();
		var body = mover._go_parent.transform;
		Assert.True(IsWaypoint(body.localPosition));
		Assert.True(mover.animator_ouji.GetCurrentAnimatorStateInfo(0).IsName("walk"));

		bool stopped = false;
		var reached = new HashSet<string>();
		// Runs of moving frames make up legs; a new list is opened only when the current one has
		// steps, so a string of still frames adds no empty legs.
		var legs = new List<List<float>> { new List<float>() };
		for (int i = 0; i < 1500; i++)
		{
			var before = body.localPosition;
			Frames(1);
			float step = Vector3.Distance(before, body.localPosition);
			if (step > 0f)
				legs[legs.Count - 1].Add(step);
			else if (legs[legs.Count - 1].Count > 0)
				legs.Add(new List<float>());
			stopped |= mover.animator_ouji.GetCurrentAnimatorStateInfo(0).IsName("stop1");
			// The position must have changed this frame, so the waypoint the body stood on is not
			// counted as reached.
			if (IsWaypoint(body.localPosition) && body.localPosition != before)
				reached.Add(body.localPosition.ToString());
			Assert.InRange(body.localPosition.x, 0f, 4f);
			Assert.InRange(body.localPosition.z, 0f, 4f);
			Near(Vector3.up, body.up);
		}

		Assert.True(stopped);
		Assert.True(reached.Count >= 2);
		var leg = legs.First(l => l.Count > 4);
		// In the first leg of more than four steps, both the first and last steps must be shorter
		// than the longest, which shows it speeds up and slows down.
		Assert.True(leg[0] < leg.Max() && leg[leg.Count - 1] < leg.Max());
	}

	[Fact]
	public void DisabledCharacterStopsMidLeg()
	{
		var mover = Character();
		var body = mover._go_parent.transform;
		Frames(3);

		mover.enabled = false;
		Frames(1);
		var stop = body.localPosition;
		Frames(100);

		// After three frames the body is between waypoints, and disabling the mover must keep it
		// there.
		Assert.False(IsWaypoint(stop));

		Near(stop, body.localPosition);
	}

	[Fact]
	public void FixedCharacterStaysWhereItIsPut()
	{
		var mover = Character(true);
		var body = mover._go_parent.transform;
		Frames(50);
		// A fixed mover leaves the body where it began and does not play walk.
		Near(new Vector3(9, 0, 9), body.localPosition);
		Assert.False(mover.animator_ouji.GetCurrentAnimatorStateInfo(0).IsName("walk"));

		var rot = Quaternion.AngleAxis(30f, Vector3.up);
		mover.SetPos(new Vector3(1, 2, 3), rot);
		Frames(50);

		Near(new Vector3(1, 2, 3), body.localPosition);
		Near(rot * Vector3.forward, body.rotation * Vector3.forward);
	}

	[Fact]
	public void RotatorTurnsByScaledTimeAboutItsNormalizedAxis()
	{
		// The axis (0,2,0) is normalised to up, so 90 degrees per second for 1 s turns forward
		// (0,0,1) to (1,0,0); with timeScale 0 it must not turn further.
		var rotator = Create<Rotator>("Rotator", ("rotationAxis", new Vector3(0, 2, 0)), ("rotationSpeed", 90f));

		Frames(1, 1f);
		Near(new Vector3(1, 0, 0), rotator.transform.rotation * Vector3.forward);

		Time.timeScale = 0f;
		Frames(1, 1f);
		Near(new Vector3(1, 0, 0), rotator.transform.rotation * Vector3.forward);
	}

	[Fact]
	public void RotateSpinsByUnscaledTime()
	{
		var rotate = new GameObject("Rotate").AddComponent<Rotate>();
		rotate.speed = 90f;
		Time.timeScale = 0f;

		Frames(1, 1f);

		// Even with timeScale 0, one 1 s frame at speed 90 turns the up vector to (−1,0,0).
		Near(new Vector3(-1, 0, 0), rotate.transform.rotation * Vector3.up);
	}

	[Fact]
	public void SaveCautionShowsItsObjectsWhenTheTimeRunsOut()
	{
		var objects = new[] { new GameObject("Caution"), new GameObject("Icon") };
		// With time 1, the objects stay hidden at 0.6 s; at 1.2 s they are shown and the component
		// has disabled itself.
		var caution = Create<SaveCaution>("SaveCaution", ("obj", objects), ("time", 1f));

		Frames(1, 0.6f);
		Assert.All(objects, o => Assert.False(o.activeSelf));
		Assert.True(caution.enabled);

		Frames(1, 0.6f);
		Assert.All(objects, o => Assert.True(o.activeSelf));
		Assert.False(caution.enabled);
	}
}
