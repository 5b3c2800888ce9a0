/*
 * Reports a joint break on its GameObject to the owning bridge: it refreshes the bridge's box
 * colliders and offset, flags the broken horizontal line, and spawns an optional particle effect.
 */
using UnityEngine;

public class JointBreak : MonoBehaviour {

    public GameObject Parent;
    public GameObject ParticleEffect;
    public int ropeNumber;


    /// <summary>
    /// Unity calls this when a joint on this object breaks; ropeNumber 0 to 3 sets the matching
    /// flag, and other values set none.
    /// </summary>
    void OnJointBreak(float breakForce)
    {
        if (Parent)
        {
            BridgeCreation bridge = Parent.GetComponent<BridgeCreation>();
            bridge.UpdateBoundingBox();

            bridge.offset = bridge.DistancePerPart - (bridge.Distance % bridge.DistancePerPart);
            if (bridge.offset == bridge.DistancePerPart)
                bridge.offset = 0;

            if (ropeNumber == 0)
                bridge.h0_Broken = true;
            else if (ropeNumber == 1)
                bridge.h1_Broken = true;
            else if (ropeNumber == 2)
                bridge.h2_Broken = true;
            else if (ropeNumber == 3)
                bridge.h3_Broken = true;
        }
        if (ParticleEffect)
        {
            var effect = Instantiate(ParticleEffect);
            effect.transform.position = transform.position;
        }
    }
}
