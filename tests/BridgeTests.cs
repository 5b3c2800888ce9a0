/*
 * Checks that the host's "bridge" command, given a span distance and optional "half" or
 * "breakable" words, builds a BridgeCreation whose child hierarchy, joints, layers and physics
 * settings match a fixed layout. Tests read that layout through three helpers that look the single
 * bridge up again on each call and walk its children by name and index. A later "break" command
 * checks how a broken joint is handled. The last test drives UpdateBoundingBox by hand in edit
 * mode and then in play mode.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BridgeTests : GameTest
{
	/// <summary>
	/// Finds the bridge again on every use with no name filter, so these tests assume only one
	/// BridgeCreation exists in the scene.
	/// </summary>
	static BridgeCreation Bridge { get { return Find<BridgeCreation> (); } }

	static Transform Part (string name)
	{
		return Bridge.transform.FindChild (name);
	}

	static int Count (Transform under, string name)
	{
		return under.GetComponentsInChildren<Transform> ().Count (t => t.name == name);
	}

	static Joint FirstJoint (string line, int segment)
	{
		// Walks from the line to its segment, then to that segment's first grandchild, and reads
		// its Joint. GetChild throws on a bad index. GetComponent gives null once the joint has
		// been destroyed, which the break test relies on.
		return Part (line).GetChild (segment).GetChild (0).GetChild (0).GetComponent<Joint> ();
	}

	[Fact]
	public void CreateBridgeBuildsRopesBoardsAndLogs ()
	{
		// A span of 9 yields 5 ropes with offset 1, while a span of 8 yields 4 ropes with offset
		// 0. Run returns only the text printed by these lines.
		string output = Run ("bridge 9");
		Assert.DoesNotContain ("?", output);
		Assert.Equal (5, Bridge.NumberOfRopes);
		Assert.Equal (1f, Bridge.offset);
		// The children are read by index, so the order of the eight parts is part of the contract:
		// four horizontal lines, two v lines, then b and l.
		Assert.Equal (new [] { "h0", "h1", "h2", "h3", "v0", "v1", "b", "l" }, Enumerable.Range (0, 8).Select (i => Bridge.transform.GetChild (i).name));
		foreach (string line in new [] { "h0", "h1", "h2", "h3" })
			Assert.Equal (5, Part (line).childCount);
		// Each horizontal line holds NumberOfRopes segments (5). The v lines and l each hold one
		// fewer (4).
		Assert.Equal (4, Part ("v0").childCount);
		Assert.Equal (4, Part ("v1").childCount);
		Assert.Equal (4, Part ("l").childCount);
		foreach (Transform board in Part ("b")) {
			Assert.Equal (6, board.GetComponents<FixedJoint> ().Length);
			Assert.Equal (5f, board.GetComponent<Rigidbody> ().mass);
		}
		Assert.Equal (5, Part ("b").childCount);
		// h1 and h3 sit 2 units above h0 and h2. The two lower lines are 5 apart, checked to 3
		// decimals, and h0 lies on z = 0.
		Assert.Equal (Part ("h0").position + Vector3.up * 2, Part ("h1").position);
		Assert.Equal (Part ("h2").position + Vector3.up * 2, Part ("h3").position);
		Assert.Equal (5f, (Part ("h2").position - Part ("h0").position).magnitude, 3);
		Assert.Equal (0f, Part ("h0").position.z, 3);
		int extension = LayerMask.NameToLayer ("Bridge_Extention");
		Assert.Equal (9, extension);
		// Every descendant of the upper lines, v and b must be on layer 9, while all of h0 stays
		// on layer 0.
		foreach (string part in new [] { "h1", "h3", "v0", "v1", "b" })
			Assert.All (Part (part).GetComponentsInChildren<Transform> (), t => Assert.Equal (extension, t.gameObject.layer));
		Assert.All (Part ("h0").GetComponentsInChildren<Transform> (), t => Assert.Equal (0, t.gameObject.layer));
		// Without "breakable", the first segment joint of each lower line cannot break, and the
		// second segment's joint is a FixedJoint.
		Assert.Equal (Mathf.Infinity, FirstJoint ("h0", 0).breakForce);
		Assert.Equal (Mathf.Infinity, FirstJoint ("h2", 0).breakForce);
		Assert.IsType<FixedJoint> (FirstJoint ("h0", 1));
		// The cast throws if v0's first joint is not a HingeJoint, so this line also checks the
		// joint type.
		HingeJoint vertical = (HingeJoint)FirstJoint ("v0", 0);
		Assert.True (vertical.useLimits);
		Assert.Equal (-30f, vertical.limits.min);
		// Expects 4*4 + 2*4*2 = 16 + 16 = 32 plain knots and 10 flat knots across the whole
		// bridge.
		Assert.Equal (4 * 4 + 2 * 4 * 2, Count (Bridge.transform, "Knot(Clone)"));
		Assert.Equal (10, Count (Bridge.transform, "KnotFlat(Clone)"));
		Assert.Empty (Bridge.GetComponents<BoxCollider> ());
		// Layer 8 ignores itself and layer 9, but layer 9 still collides with itself. Solver
		// iterations are raised to 100.
		Assert.True (Physics.GetIgnoreLayerCollision (8, 8));
		Assert.True (Physics.GetIgnoreLayerCollision (8, 9));
		Assert.False (Physics.GetIgnoreLayerCollision (9, 9));
		Assert.Equal (100, Physics.defaultSolverIterations);
	}

	[Fact]
	public void AnExactDistanceGivesNoOffset ()
	{
		Run ("bridge 8");
		Assert.Equal (4, Bridge.NumberOfRopes);
		Assert.Equal (0f, Bridge.offset);
		Assert.Equal (4, Part ("h0").childCount);
	}

	[Theory]
	[InlineData ("", 4, true)]
	[InlineData (" half", 2, false)]
	public void HalfLeavesOutTheFirstBodysLogsAndHinges (string half, int logs, bool tiedToFirstBody)
	{
		// Appending " half" halves the logs from 4 to 2. It also removes every hinge on h0 and
		// every joint on l that connects to FirstRigidbody.
		Run ("bridge 9" + half);
		Assert.Equal (logs, Part ("l").childCount);
		Rigidbody first = Bridge.FirstRigidbody;
		Assert.Equal (tiedToFirstBody, Part ("h0").GetComponentsInChildren<HingeJoint> ().Any (j => j.connectedBody == first));
		Assert.Equal (tiedToFirstBody, Part ("l").GetComponentsInChildren<Joint> ().Any (j => j.connectedBody == first));
	}

	[Fact]
	public void BreakableJointsFollowTheCurveAndMarkTheirRopeBroken ()
	{
		Run ("bridge 9 breakable");
		// In breakable mode the h1 break forces scale 7500 per segment: segment 0 gives 6180,
		// segment 2 gives 4140 and segment 4 the full 7500, each checked to 1 decimal.
		Assert.Equal (7500 * 0.824f, FirstJoint ("h1", 0).breakForce, 1);
		Assert.Equal (7500 * 0.552f, FirstJoint ("h1", 2).breakForce, 1);
		Assert.Equal (7500f, FirstJoint ("h1", 4).breakForce, 1);
		Assert.NotNull (FirstJoint ("h1", 2).GetComponent<JointBreak> ());
		// Lines below the upper ones stay unbreakable even in breakable mode.
		Assert.Equal (Mathf.Infinity, FirstJoint ("h0", 0).breakForce);
		// Offset is changed to 5 so that its later return to 1 shows the break recomputes it. The
		// joint position is read first because the break destroys that joint.
		Bridge.offset = 5;
		Vector3 at = FirstJoint ("h0", 1).transform.position;
		Run ("break/wait 0.1");
		Assert.True (Bridge.h0_Broken);
		Assert.False (Bridge.h1_Broken || Bridge.h2_Broken || Bridge.h3_Broken);
		Assert.Null (FirstJoint ("h0", 1));
		Assert.Equal (1f, Bridge.offset);
		// After the break, only h0 is marked broken, its second joint is gone, and a RopeParticle
		// appears where that joint stood.
		Assert.Equal (at, Find<Transform> ("RopeParticle(Clone)").position);
	}

	[Fact]
	public void BoundingBoxesAreAddedThenSizedInEditModeOnly ()
	{
		// Edit mode is needed here: in play mode the colliders are not resized and are removed
		// after a frame, as the tail of this test shows.
		EngineHost.SetPlaying (false);
		BridgeCreation bridge = new GameObject ("Bridge").AddComponent<BridgeCreation> ();
		bridge.SecondRigidbody = new GameObject ("Second").AddComponent<Rigidbody> ();
		bridge.FirstRigidbody = new GameObject ("First").AddComponent<Rigidbody> ();
		bridge.FirstRigidbody.transform.position = new Vector3 (9, 0, 0);
		// The first call only adds three BoxColliders at their default size of 1. The sizes are
		// applied on the second call.
		bridge.UpdateBoundingBox ();
		BoxCollider[] boxes = bridge.GetComponents<BoxCollider> ();
		Assert.Equal (3, boxes.Length);
		Assert.Equal (Vector3.one, boxes [0].size);
		bridge.UpdateBoundingBox ();
		// With the bodies 9 apart, box 0 is centred halfway (4.5) along z and sized 5×2×9. Box 1
		// is 6 wide. Box 2 reaches 9 + 4/tan(30°) ≈ 15.928 in length.
		Assert.Equal (new Vector3 (0, 1, 4.5f), boxes [0].center);
		Assert.Equal (new Vector3 (5, 2, 9), boxes [0].size);
		Assert.Equal (new Vector3 (6, 2, 9), boxes [1].size);
		Assert.Equal (9 + 4 / Mathf.Tan (Mathf.PI / 6), boxes [2].size.z, 3);
		// The bridge turns to face from Second toward First, which is +x here. The vectors are
		// compared through ToString rather than by exact float values.
		Assert.Equal (Vector3.right.ToString (), bridge.transform.forward.ToString ());
		EngineHost.SetPlaying (true);
		// Back in play mode the call leaves sizes untouched, and one frame later every BoxCollider
		// is gone.
		bridge.UpdateBoundingBox ();
		Assert.Equal (new Vector3 (5, 2, 9), boxes [0].size);
		Run ("wait 0.02");
		Assert.Empty (bridge.GetComponents<BoxCollider> ());
	}
}
