/*
 * Builds a physics rope bridge from SecondRigidbody toward FirstRigidbody out of Rope prefab
 * segments, whose seven armature bones get rigidbodies, capsule colliders and joints linking each
 * bone to the one before it. CreateBridge wipes the root's children and rebuilds them in a fixed
 * order: four horizontal lines h0 to h3, vertical ropes v0 and v1, boards b and diagonal logs l.
 * Later steps find earlier parts by that child order. Every CreateNewRope call refills the shared
 * Bones array, so each caller reads the bones of the segment it just made straight after the call.
 * Reading NumberOfRopes also rewrites offset, and ApplySettingsToHingeJoint adds JointBreak
 * reporters that call back into UpdateBoundingBox and the h*_Broken flags.
 */
using UnityEngine;

public class BridgeCreation : MonoBehaviour {

    public bool layerSet = false;

    public float DistancePerPart = 2f;
    public float Width = 5f;
    public bool Knots = true;
    public bool FlatKnots = true;
    public float SpringForce = 1000;
    /// <summary>
    /// Used only when Half and Breakable are both set, for the springs of the vertical ropes' end
    /// joints.
    /// </summary>
    public float SpringForce_AfterBreaking = 100;
    /// <summary>
    /// Scales each horizontal segment's first-bone break force by the curve sampled at (index + 1)
    /// / NumberOfRopes. With four segments, index 1 samples the 0.5 key and gets 3750 of the
    /// default 7500, while the last segment samples 1 and keeps the full force.
    /// </summary>
    public AnimationCurve BreakForceDistribution = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1 / 2f, 1 / 2f), new Keyframe(1, 1));
    public int SolverIterationCount = 100;

    public GameObject Rope;
    public GameObject Board;
    public GameObject Log;
    public GameObject Knot;
    public GameObject Knot_flat;

    public Rigidbody FirstRigidbody;
    public Rigidbody SecondRigidbody;
    /// <summary>
    /// Scratch list of the seven bones of the segment CreateNewRope built last, root first. Every
    /// call overwrites it, so code that needs a segment's bones must read them before the next
    /// call.
    /// </summary>
    public GameObject[] Bones = new GameObject[7];
    public float mass = 1;
    public float rotationDamper = 10;

    public bool Half = false;
    public GameObject ParticleEffect = null;
    public float BreakForce = 7500;
    public float AngleLimit = 30;
    /// <summary>
    /// A joint gets a break force and a JointBreak reporter only when this field and the per-call
    /// breakable argument are both true.
    /// </summary>
    public bool Breakable = false;
    public bool h0_Broken = false;
    public bool h1_Broken = false;
    public bool h2_Broken = false;
    public bool h3_Broken = false;
    /// <summary>
    /// Extra length by which the whole segments overshoot Distance; written as a side effect of
    /// reading NumberOfRopes, and also by JointBreak.
    /// </summary>
    public float offset = 0;
    /// <summary>
    /// Index of the horizontal line being built, copied into each JointBreak; after CreateBridge's
    /// line loop it stays 3 for the vertical and diagonal ropes.
    /// </summary>
    private int ropeTracker = 0;

    /// <summary>
    /// Turns off collisions inside the base layer and between the base and extension layers; other
    /// layer pairs keep their current settings.
    /// </summary>
    public void SetCollisionMatrix(int Bridge_Base_Index, int Bridge_Extention_Index)
    {
        Physics.IgnoreLayerCollision(Bridge_Base_Index, Bridge_Base_Index, true);
        Physics.IgnoreLayerCollision(Bridge_Base_Index, Bridge_Extention_Index, true);
    }

    /// <summary>
    /// Straight-line span between the two anchor bodies, or 0 if either is unassigned.
    /// </summary>
    public float Distance
    {
        get
        {
            if (FirstRigidbody && SecondRigidbody)
            {
                return Vector3.Distance(FirstRigidbody.transform.position, SecondRigidbody.transform.position);
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Rounds the span up to whole segments and stores the shortfall in offset. For Distance 9 and
    /// DistancePerPart 2, 9 / 2 is 4.5 with remainder 1, so offset becomes 1 and 5 segments cover
    /// 10. A zero Distance gives 0 segments and offset 0.
    /// </summary>
    public int NumberOfRopes
    {
        get
        {
            float numb = Distance / DistancePerPart;
            if (Distance % DistancePerPart != 0)
            {
                offset = DistancePerPart - (Distance % DistancePerPart);
                numb = (int)(numb + 1);
            }
            else
            {
                offset = 0;
            }
            return (int)numb;
        }
    }


    /// <summary>
    /// Removes the box colliders that UpdateBoundingBox adds in the editor, so they take no part in
    /// play-mode physics.
    /// </summary>
    void Start()
    {

        var boxColliders = GetComponents<BoxCollider>();
        for (int i = 0; i < boxColliders.Length; i++)
        {
            Destroy(boxColliders[i]);
        }
    }

    public void CreateBridge()
    {
        // Points local +z from SecondRigidbody to FirstRigidbody and starts at SecondRigidbody, so
        // segment positions along forward run toward the first body.
        transform.forward = FirstRigidbody.transform.position - SecondRigidbody.transform.position;
        transform.position = SecondRigidbody.transform.position;
        transform.localScale = new Vector3(1, 1, 1);

        //Destroying all Childs
        int Numb = transform.childCount;
        for (int i = 0; i < Numb; i++)
        {
            // Always child 0, because DestroyImmediate removes it at once and shifts the rest
            // down; the count is taken before the loop.
            DestroyImmediate(transform.GetChild(0).gameObject);
        }

        GameObject[][] lines = new GameObject[4][];
        for (int i = 0; i < 4; i++)
        {
            // Set before the line is built, so every JointBreak added for it records this line's
            // number.
            ropeTracker = i;

            //Creating Parents
            GameObject go = new GameObject();
            go.transform.parent = transform;
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            go.name = "h" + i;

            //Creating One Hole Ropes

            if (i % 2 == 0)
            {
                // Even lines h0 and h2 get fixed joints on bones 3 to 5; odd lines h1 and h3 keep
                // hinges there and are raised above the even ones further down.
                CreateOneHoleRope(go, true);
            }
            else
            {
                CreateOneHoleRope(go, false);
            }
            lines[i] = StoreChildrenInArray(go);
        }

        //Moving It Sideways
        transform.GetChild(0).position += -transform.GetChild(1).transform.right * Width / 2;
        transform.GetChild(2).position += transform.GetChild(1).transform.right * Width / 2;
        transform.GetChild(1).position += -transform.GetChild(1).transform.right * Width / 2;
        transform.GetChild(3).position += transform.GetChild(1).transform.right * Width / 2;

        //Moving It out of place
        transform.GetChild(1).position += Vector3.up * DistancePerPart;
        transform.GetChild(3).position += Vector3.up * DistancePerPart;

        //Refining
        lines[0][0].transform.GetChild(0).GetChild(0).GetComponent<HingeJoint>().breakForce = Mathf.Infinity;
        lines[2][0].transform.GetChild(0).GetChild(0).GetComponent<HingeJoint>().breakForce = Mathf.Infinity;

        // Create Vertical Ropes
        for (int z = 0; z < 2; z++)
        {
            // z 0 pairs h1 over h0 into v0; z 1 pairs h3 over h2 into v1.
            CreateVerticalRope(lines[1 + 2 * z], lines[0 + 2 * z], z);
        }

        //Create Board
        CreateNewBoard(lines[0], lines[2]);

        //Create Diagonal Ropes
        GameObject holder = new GameObject();
        holder.transform.parent = transform;
        holder.name = "l";
        holder.transform.localPosition = Vector3.zero;
        for (int i = 0; i < 2; i++)
        {
            // Depth 2 below a segment root reaches its first bone, so each near log sits at the
            // SecondRigidbody end of h0 or h2.
            GameObject TempHolder = GetChild(lines[0 + i * 2][0], 2);

            GameObject log = CreateLog(TempHolder.transform.TransformPoint(new Vector3(0, 0, 0)), SecondRigidbody);
            CreateDiagonalRope(log, SecondRigidbody);
            log.transform.parent = holder.transform;
            log.transform.localEulerAngles = new Vector3(-90, 0, 0);
            if (!Half)
            {
                // Depth 8 is the last segment's seventh bone; the far logs exist only for a full
                // bridge.
                TempHolder = GetChild(lines[0 + i * 2][NumberOfRopes - 1], 8);
                log = CreateLog(TempHolder.transform.TransformPoint(new Vector3(-2, 0, 0)), FirstRigidbody);
                CreateDiagonalRope(log, FirstRigidbody);
                log.transform.parent = holder.transform;
                log.transform.localEulerAngles = new Vector3(-90, 0, 180);
            }

        }

        // Puts h1, h3, v0, v1 and b, with all their descendants, on Bridge_Extention; h0, h2 and l
        // are not changed.
        var children = transform.GetChild(1).GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Bridge_Extention");
        }
        children = transform.GetChild(3).GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Bridge_Extention");
        }
        children = transform.GetChild(4).GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Bridge_Extention");
        }
        children = transform.GetChild(5).GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Bridge_Extention");
        }
        children = transform.GetChild(6).GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Bridge_Extention");
        }
    }
    /// <summary>
    /// Lays NumberOfRopes segments end to end in Parent, each first bone hinged to the previous
    /// segment's last bone and the first one hinged to SecondRigidbody.
    /// </summary>
    public void CreateOneHoleRope(GameObject Parent, bool lower)
    {
        GameObject go = CreateNewRope(null, lower, 0);

        // Set while the segment is still parented to the root, so the value is in root space.
        // Starting offset/2 behind spreads the overshoot over both ends: for offset 1 on a span of
        // 9, the line runs from -0.5 to 9.5.
        go.transform.localPosition = Vector3.back * offset / 2;
        go.transform.parent = Parent.transform;
        go.name = "0";

        if (lower)
        {
            Bones[0].GetComponent<HingeJoint>().useSpring = false;
        }
        else
        {
            Bones[0].GetComponent<HingeJoint>().useSpring = false;
        }
        // The last bone becomes the LastBone for the next segment.
        go = Bones[6];

        Bones[0].GetComponent<HingeJoint>().connectedBody = SecondRigidbody;

        for (int i = 1; i < NumberOfRopes; i++)
        {
            go = CreateNewRope(go, lower, i);
            go.transform.localPosition = Vector3.forward * (DistancePerPart * i) + Vector3.back * offset / 2;

            go.name = "" + i;
            go.transform.parent = Parent.transform;
            go = Bones[6];

            Bones[1].GetComponent<HingeJoint>().useSpring = false;
            // With knots, each later segment's first-bone hinge becomes a fixed joint with the
            // same body and break force; the first segment keeps its hinge.
            if (Knots == true)
                CreateNewKnot(Bones[0], true);
        }
        if (!Half)
        {

            // Closes the line on FirstRigidbody. breakable is false here, so no break force is set
            // and no JointBreak is added on this end joint. A Half bridge leaves this end free.
            HingeJoint HJ = Bones[6].AddComponent<HingeJoint>();
            ApplySettingsToHingeJoint(HJ, new Vector3(0, 2, 0), FirstRigidbody, false, AngleLimit, false, SpringForce, false, BreakForce * BreakForceDistribution.Evaluate(1f));
        }
    }
    /// <summary>
    /// Drops one rope at each inner junction, between segment i + 1 of the upper line and of the
    /// lower line, so there are NumberOfRopes - 1 of them.
    /// </summary>
    public void CreateVerticalRope(GameObject[] upper, GameObject[] lower, int index)
    {


        //Creating Parents
        GameObject holder = new GameObject();
        holder.transform.parent = transform;
        holder.transform.position = transform.position;
        holder.transform.rotation = transform.rotation;
        holder.name = "v" + index;

        for (int i = 0; i < NumberOfRopes - 1; i++)
        {
            GameObject go = CreateNewRope(null, false, -1);


            // Placed at the first bone of upper segment i + 1, which is the junction between upper
            // segments i and i + 1.
            go.transform.position = upper[i + 1].transform.GetChild(0).GetChild(0).position;
            go.transform.localEulerAngles = new Vector3(0, -90, -90);
            go.transform.eulerAngles = new Vector3(0, go.transform.eulerAngles.y, go.transform.eulerAngles.z);

            DestroyImmediate(Bones[0].GetComponent<CapsuleCollider>());
            DestroyImmediate(Bones[1].GetComponent<CapsuleCollider>());
            Bones[0].GetComponent<HingeJoint>().connectedBody = GetChild(upper[i + 1], 2).GetComponent<Rigidbody>();

            if (Half && Breakable)
            {
                // GetComponent here returns the last bone's existing chain hinge, because the
                // second hinge is only added on the next line.
                JointSpring spr = Bones[6].GetComponent<HingeJoint>().spring;
                spr.spring = SpringForce_AfterBreaking;
                Bones[6].GetComponent<HingeJoint>().spring = spr;
            }
            HingeJoint HJ = Bones[6].AddComponent<HingeJoint>();
            // Half and Breakable together give a limitless, softer, breakable bottom joint;
            // otherwise the joint is limited, uses SpringForce and is unbreakable.
            if (Half == false || Breakable == false)
            {
                ApplySettingsToHingeJoint(HJ, new Vector3(0, 2, 0), lower[i + 1].transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>(), true, AngleLimit, true, SpringForce, false, BreakForce);
            }
            else if (Half)
            {
                ApplySettingsToHingeJoint(HJ, new Vector3(0, 2, 0), lower[i + 1].transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>(), false, AngleLimit, true, SpringForce_AfterBreaking, true, BreakForce);
            }
            else
            {
                ApplySettingsToHingeJoint(HJ, new Vector3(0, 2, 0), lower[i + 1].transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>(), false, AngleLimit, true, SpringForce, true, BreakForce);
            }

            // Resets the first hinge of the first six bones to SpringForce with limits, leaving
            // connected bodies as they are. It also strips the JointBreak that CreateNewRope may
            // have put on the first bone, so these joints no longer report breaks.
            for (int j = 0; j < 6; j++)
            {
                ApplySettingsToHingeJoint(Bones[j].GetComponent<HingeJoint>(), new Vector3(0, 0, 0), null, true, AngleLimit, true, SpringForce, false, BreakForce);
                if (Bones[j].GetComponent<JointBreak>())
                    DestroyImmediate(Bones[j].GetComponent<JointBreak>());
            }

            // Must follow the loop above, which would otherwise overwrite this weaker spring with
            // SpringForce.
            if (Half && Breakable)
            {
                JointSpring spr = Bones[0].GetComponent<HingeJoint>().spring;
                spr.spring = SpringForce_AfterBreaking;
                Bones[0].GetComponent<HingeJoint>().spring = spr;
            }

            go.transform.parent = holder.transform;

            // Bones[1]'s hinge becomes a fixed joint, while the knot on Bones[5] is added only as
            // a model.
            if (Knots)
            {
                CreateNewKnot(Bones[1], true);
                CreateNewKnot(Bones[5], false);

            }
        }
    }
    /// <summary>
    /// Builds two segments from a log: the first is pinned to the log, and the second hangs from
    /// its end and is hinged to Anchor at its last bone.
    /// </summary>
    public void CreateDiagonalRope(GameObject Parent, Rigidbody Anchor)
    {

        // Passing the log as LastBone gives the first bone a hinge to the log's Rigidbody, which
        // the lines below replace with a kinematic bone.
        GameObject go = CreateNewRope(Parent, false, -1);
        go.transform.parent = Parent.transform;
        go.transform.position = Parent.transform.position + Vector3.up * DistancePerPart;

        // asin(1/2) is 30 degrees, so the rope's local z rotation is 150.
        float angleDeg = Mathf.Asin(1f / 2f) * 180 / Mathf.PI;
        go.transform.localEulerAngles = new Vector3(-90, 0, 180 - angleDeg);

        DestroyImmediate(Bones[0].GetComponent<HingeJoint>());
        Bones[0].GetComponent<Rigidbody>().isKinematic = true;


        for (int i = 0; i < Bones.Length; i++)
        {
            if (Bones[i].GetComponent<JointBreak>())
                DestroyImmediate(Bones[i].GetComponent<JointBreak>());
        }

        // Bones[6] is read as the argument before the call refills Bones, so the second segment
        // chains to the first segment's last bone.
        GameObject go2 = CreateNewRope(Bones[6], false, -1);
        go2.transform.parent = go.transform;
        go2.transform.localPosition = Vector3.right * 2 * DistancePerPart;
        go2.transform.localEulerAngles = Vector3.zero;
        // From here on, Bones holds the second segment.
        Bones[6].GetComponent<CapsuleCollider>().enabled = false;

        HingeJoint HJ = Bones[6].AddComponent<HingeJoint>();
        ApplySettingsToHingeJoint(HJ, new Vector3(0, 2, 0), Anchor, false, AngleLimit, false, SpringForce, false, BreakForce);

        // The first sweep covered the first segment's bones; this one covers the second's.
        for (int i = 0; i < Bones.Length; i++)
        {
            if (Bones[i].GetComponent<JointBreak>())
                DestroyImmediate(Bones[i].GetComponent<JointBreak>());
        }


    }
    /// <summary>
    /// Instantiates one Rope segment under the root and fills Bones with its seven-bone chain, each
    /// bone physics-enabled. index is the segment's position along a horizontal line, or -1 for
    /// vertical and diagonal ropes, whose first-bone break force is then plain BreakForce.
    /// </summary>
    GameObject CreateNewRope(GameObject LastBone, bool Rigid, int index)
    {
        GameObject go = Instantiate(Rope);
        go.transform.parent = transform;
        go.transform.localEulerAngles = new Vector3(0, -90, 0);
        go.transform.FindChild("Armature").localPosition = Vector3.zero;
        // The armature must nest at least seven bones, each the first child of the one before.
        Bones[0] = go.transform.FindChild("Armature").GetChild(0).gameObject;

        // Scaling the root bone scales the whole chain; DistancePerPart 2 gives 2/7, about 0.29.
        Bones[0].transform.localScale = Vector3.one * (DistancePerPart / Bones.Length);

        for (int i = 1; i < Bones.Length; i++)
        {
            Bones[i] = Bones[i - 1].transform.GetChild(0).gameObject;
        }
        for (int i = 0; i < Bones.Length; i++)
        {
            Bones[i].AddComponent<Rigidbody>();
            Bones[i].GetComponent<Rigidbody>().mass = mass;
            Bones[i].GetComponent<Rigidbody>().angularDrag = rotationDamper;

            Bones[i].AddComponent<CapsuleCollider>();
            Bones[i].GetComponent<CapsuleCollider>().radius = 1f;
            Bones[i].GetComponent<CapsuleCollider>().height = 4f;
            // Direction 0 lays the capsule along the bone's local x axis.
            Bones[i].GetComponent<CapsuleCollider>().direction = 0;
        }
        Bones[0].AddComponent<HingeJoint>();

        float BreakForceMultiple = BreakForce;
        //If it is not the board connecting ropes
        if (index != -1)
        {
            BreakForceMultiple *= BreakForceDistribution.Evaluate(((float)index + 1) / NumberOfRopes);
        }
        // Only the first bone's hinge is passed as breakable, with no limits and a 1e13 spring.
        // Without LastBone, its connected body stays empty for the caller to set.
        ApplySettingsToHingeJoint(Bones[0].GetComponent<HingeJoint>(), Vector3.zero, null, false, AngleLimit, true, 1e+13f, true, BreakForceMultiple);


        if (LastBone)
        {
            Bones[0].GetComponent<HingeJoint>().connectedBody = LastBone.GetComponent<Rigidbody>();
        }

        for (int i = 1; i < Bones.Length; i++)
        {
            // With Rigid, bones 3 to 5 are welded to their predecessor; every other hinge uses a
            // fixed 30 degree limit rather than AngleLimit.
            if (i >= 3 && i <= 5 && Rigid)
            {
                Bones[i].AddComponent<FixedJoint>();
                Bones[i].GetComponent<FixedJoint>().connectedBody = Bones[i - 1].GetComponent<Rigidbody>();
            }
            else
            {
                Bones[i].AddComponent<HingeJoint>();
                ApplySettingsToHingeJoint(Bones[i].GetComponent<HingeJoint>(), Vector3.zero, Bones[i - 1].GetComponent<Rigidbody>(), false, 30, true, 1e+13f, false, BreakForce);

            }
        }
        return go;
    }
    /// <summary>
    /// Lays one board per segment between matching segments of left and right, welding each board
    /// to three bones of both lines.
    /// </summary>
    public void CreateNewBoard(GameObject[] left, GameObject[] right)
    {
        //Creating Parent
        GameObject holder = new GameObject();
        holder.transform.parent = transform;
        holder.transform.position = transform.position;
        holder.transform.rotation = transform.rotation;
        holder.name = "b";

        for (int i = 0; i < NumberOfRopes; i++)
        {
            GameObject go = Instantiate(Board);
            go.transform.parent = transform;


            //Setting Rotation - Scale - Position
            go.transform.localEulerAngles = new Vector3(90, 90, 0);
            // Scale follows the segment size; DistancePerPart 2 and Width 5 give 1.7 by 6 by 0.4.
            go.transform.localScale = new Vector3(DistancePerPart * 0.85f, Width * 1.2f, DistancePerPart / 5);
            // Centred between Bones[3] and Bones[4] of the left segment (depths 5 and 6), then
            // moved half a Width along the board's own up axis, which this rotation turns toward
            // the right line.
            go.transform.position = (GetChild(left[i], 6).transform.position + GetChild(left[i], 5).transform.position) / 2 + go.transform.up * Width / 2;



            go.transform.parent = holder.transform;

            // Depths 4 to 6 are bones 2 to 4 of each segment.
            for (int j = 4; j < 7; j++)
            {
                FixedJoint FJ = go.AddComponent<FixedJoint>();
                FJ.connectedBody = GetChild(left[i], j).GetComponent<Rigidbody>();
            }
            for (int j = 4; j < 7; j++)
            {
                FixedJoint FJ = go.AddComponent<FixedJoint>();
                FJ.connectedBody = GetChild(right[i], j).GetComponent<Rigidbody>();
            }
            // FixedJoint requires a Rigidbody, so one is present here even if the prefab lacked
            // it.
            go.GetComponent<Rigidbody>().mass = mass * 5;

            if (FlatKnots)
            {
                // Flat knots go on the left and right lines at the board's two edges, each
                // parented to bone 2 of its segment.
                CreateNewFlatKnot(GetChild(left[i], 4), go.transform.position - go.transform.up * Width / 2f);
                CreateNewFlatKnot(GetChild(right[i], 4), go.transform.position + go.transform.up * Width / 2);
            }
        }
    }
    /// <summary>
    /// Spawns a log at pos, welded to Anchor; the caller parents and rotates it.
    /// </summary>
    public GameObject CreateLog(Vector3 pos, Rigidbody Anchor)
    {
        GameObject go = Instantiate(Log);

        go.transform.localScale = Vector3.one * DistancePerPart;
        go.transform.position = pos;

        FixedJoint FJ = go.AddComponent<FixedJoint>();
        FJ.connectedBody = Anchor;

        return go;

    }
    /// <summary>
    /// With SetFixed, swaps Parent's hinge for a fixed joint to the same body with the same break
    /// force; a JointBreak on Parent stays and still hears that joint break.
    /// </summary>
    public void CreateNewKnot(GameObject Parent, bool SetFixed)
    {
        if (SetFixed)
        {
            Parent.AddComponent<FixedJoint>();
            Parent.GetComponent<FixedJoint>().connectedBody = Parent.GetComponent<HingeJoint>().connectedBody;
            Parent.GetComponent<FixedJoint>().breakForce = Parent.GetComponent<HingeJoint>().breakForce;
            DestroyImmediate(Parent.GetComponent<HingeJoint>());
        }

        GameObject go = Instantiate(Knot);

        // Scale is set before parenting, so the knot keeps DistancePerPart in world units under
        // the scaled bone.
        go.transform.localScale = Vector3.one * DistancePerPart;
        go.transform.parent = Parent.transform;
        go.transform.localEulerAngles = new Vector3(-90, 0, 90);
        go.transform.localPosition = Vector3.zero;
    }
    public GameObject CreateNewFlatKnot(GameObject Parent, Vector3 pos)
    {
        GameObject go = Instantiate(Knot_flat);

        go.transform.localScale = Vector3.one * DistancePerPart;
        go.transform.position = pos;
        go.transform.parent = Parent.transform;
        go.transform.localEulerAngles = new Vector3(180, 180, 0);

        return go;
    }
    /// <summary>
    /// Collects the first NumberOfRopes children, which are the segments in build order; Parent
    /// must have at least that many.
    /// </summary>
    public GameObject[] StoreChildrenInArray(GameObject Parent)
    {
        GameObject[] array = new GameObject[NumberOfRopes];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = Parent.transform.GetChild(i).gameObject;
        }
        return array;
    }
    /// <summary>
    /// Writes the global Physics default rather than a per-body setting.
    /// </summary>
    public void SetSolverIterationCount()
    {
        Physics.defaultSolverIterations = SolverIterationCount;
    }
    /// <summary>
    /// Follows the first child numberOfTimes, and 0 returns Source. From a segment root, depth 2 is
    /// bone 0 and depth 2 + k is bone k.
    /// </summary>
    public GameObject GetChild(GameObject Source, int numberOfTimes)
    {
        GameObject go = Source;
        for (int i = 0; i < numberOfTimes; i++)
        {
            go = go.transform.GetChild(0).gameObject;
        }
        return go;
    }
    /// <summary>
    /// Configures a hinge around local z. The AngleLimit parameter hides the field of the same
    /// name, and a null Anchor leaves connectedBody unchanged.
    /// </summary>
    public void ApplySettingsToHingeJoint(HingeJoint HJ, Vector3 AnchorPos, Rigidbody Anchor, bool UseLimit, float AngleLimit, bool UseSpring, float springForce, bool breakable, float breakForce)
    {
        HJ.axis = new Vector3(0, 0, 1);
        HJ.anchor = AnchorPos;
        if (Anchor)
        {
            HJ.connectedBody = Anchor;
        }

        if (UseLimit)
        {
            JointLimits jointLimits = HJ.limits;
            jointLimits.min = -AngleLimit;
            jointLimits.max = AngleLimit;
            HJ.limits = jointLimits;
            HJ.useLimits = true;
        }
        else
        {
            HJ.useLimits = false;
        }

        if (UseSpring)
        {
            JointSpring spr = HJ.spring;
            spr.spring = springForce;
            HJ.spring = spr;
            HJ.useSpring = true;
        }
        else
        {
            HJ.useSpring = false;
        }

        // Breakable is the field and breakable the argument, and both must hold. Otherwise
        // breakForce is not touched, so an earlier value stays.
        if (Breakable && breakable)
        {
            HJ.breakForce = breakForce;

            JointBreak JB = HJ.gameObject.AddComponent<JointBreak>();
            JB.Parent = this.gameObject;
            JB.ropeNumber = ropeTracker;
            JB.ParticleEffect = ParticleEffect;
        }
    }
    public void SelectAllBones()
    {
        GameObject[] Bones = new GameObject[6 * NumberOfRopes * 7];
        // Only the six rope holders h0 to h3, v0 and v1 (children 0 to 5) hold bone chains; the
        // boards and logs after them do not. Each bone lands at k + 7 * (j + i * NumberOfRopes).
        for (int i = 0; i < 6; i++)
        {

            int NumberToUse = 0;
            // Horizontal holders (h) have NumberOfRopes segments, and vertical ones (v) one fewer,
            // as CreateVerticalRope builds them.
            if (transform.GetChild(i).name[0] == 'h')
            {
                NumberToUse = NumberOfRopes;
            }
            else
            {
                NumberToUse = NumberOfRopes - 1;
            }
            for (int j = 0; j < NumberToUse; j++)
            {
                GameObject go = transform.GetChild(i).GetChild(j).GetChild(0).gameObject;
                for (int k = 0; k < 7; k++)
                {

                    // Descending before storing skips the Armature, so k 0 is bone 0.
                    go = go.transform.GetChild(0).gameObject;
                    Bones[k + i * NumberOfRopes * 7 + j * 7] = go;
                }
            }
        }
    }
    /// <summary>
    /// Editor-only: keeps three box colliders sized to the bridge and realigns the root to the
    /// anchors. In play mode, including calls from JointBreak, it does nothing.
    /// </summary>
    public void UpdateBoundingBox()
    {
        if (!Application.isPlaying)
        {
            if (GetComponents<BoxCollider>().Length > 2)
            {
                var boxColliders = GetComponents<BoxCollider>();
                // Collider 0 spans the deck Width, collider 1 the 1.2x board width, and collider 2
                // adds 2·DistancePerPart/tan 30° to the length, about 6.93 for DistancePerPart 2.
                // All three share a centre halfway along Distance, and any later collider is
                // destroyed.
                for (int i = 0; i < boxColliders.Length; i++)
                {
                    //Center
                    boxColliders[i].center = new Vector3(0, DistancePerPart / 2f, Distance / 2f);
                    //Size
                    if (i == 0)
                        boxColliders[i].size = new Vector3(Width, DistancePerPart, Distance + offset);
                    else if (i == 1)
                        boxColliders[i].size = new Vector3(Width * 1.2f, DistancePerPart, Distance + offset);
                    else if (i == 2)
                        boxColliders[i].size = new Vector3(Width, DistancePerPart, Distance + offset + (2 * Mathf.Abs(DistancePerPart / Mathf.Tan(3 * Mathf.PI / 18f))));

                    //Deleting All Others
                    if (i > 2)
                    {
                        DestroyImmediate(boxColliders[i]);
                    }
                }

                //Moving It
                if (SecondRigidbody)
                {
                    // Same placement as CreateBridge, with each step done only if its bodies are
                    // set.
                    transform.position = SecondRigidbody.transform.position;
                }

                //Rotating It
                if (FirstRigidbody && SecondRigidbody)
                {
                    transform.forward = FirstRigidbody.transform.position - SecondRigidbody.transform.position;
                }
            }
            else
            {
                // With fewer than three colliders, adds three more, which the next call sizes.
                gameObject.AddComponent<BoxCollider>();
                gameObject.AddComponent<BoxCollider>();
                gameObject.AddComponent<BoxCollider>();
            }
        }
    }
}
