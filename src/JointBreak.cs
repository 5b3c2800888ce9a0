using UnityEngine;

public class JointBreak : MonoBehaviour {

    public GameObject Parent;
    public GameObject ParticleEffect;
    public int ropeNumber;


    void OnJointBreak(float breakForce)
    {
        // Unity calls this when a joint on this object snaps. Parent must carry a BridgeCreation.
        if (Parent)
        {
            BridgeCreation ass = Parent.GetComponent<BridgeCreation>();
            ass.UpdateBoundingBox();

            // Example: Distance 9 and DistancePerPart 2 give offset 1. An exact multiple gives
            // DistancePerPart, which is reset to 0.
            ass.offset = ass.DistancePerPart - (ass.Distance % ass.DistancePerPart);
            if (ass.offset == ass.DistancePerPart)
                ass.offset = 0;

            if (ropeNumber == 0)
                ass.h0_Broken = true;
            else if (ropeNumber == 1)
                ass.h1_Broken = true;
            else if (ropeNumber == 2)
                ass.h2_Broken = true;
            else if (ropeNumber == 3)
                ass.h3_Broken = true;
        }
        if (ParticleEffect)
        {
            var temp = Instantiate(ParticleEffect);
            temp.transform.position = transform.position;
        }
    }
}
