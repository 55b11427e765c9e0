/*
 * Keyboard test harness for a fishing rope: T throws the bait with a physics force, R returns it
 * to its start and retracts the rope, and Z/X shorten or lengthen the rope by 0.1 per press. While
 * the bait is thrown, Update calls UpdateRope every frame so the rope pays out as the bait moves
 * away from the rod tip.
 */
using UnityEngine;

public class RopeTestLogic : MonoBehaviour
{
    public GameObject fishingRod;

    public GameObject bait;
    public GameObject baitStartPos;
    public GameObject rodEndPos;

    public UltimateRope rope;
    /// <summary>
    /// Set by ThrowBait and cleared by ResetBait; gates the per-frame rope growth.
    /// </summary>
    bool isThrown = false;

    public float throwStrength = 10f;
    public float ropeLengthMargin = 3f;

    // Start is called before the first frame update
    void Start()
    {
        rope.Regenerate(false);
        rope.GetComponent<RopeAdditionalParams>().UpdateNodes(rope);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.T))
        {
            ThrowBait();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetBait();
        }
        if(Input.GetKeyDown(KeyCode.Z))
        {
            rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, -0.1f);
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, 0.1f);
        }

        if(isThrown)
        {
            UpdateRope();
        }
    }

    public void UpdateRope()
    {
        float distance = Vector3.Distance(rodEndPos.transform.position, bait.transform.position);

        // The target extension is the rod-to-bait distance plus the margin minus the first node's
        // length. For example, distance 5, margin 3 and node length 2 give 6, so at a current
        // extension of 4 the rope is extended by 2. The rope only grows here and never shortens.
        if(rope.m_fCurrentExtension < distance + ropeLengthMargin - rope.RopeNodes[0].fLength)
        {
            rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, distance + ropeLengthMargin - rope.RopeNodes[0].fLength - rope.m_fCurrentExtension);
        }
    }

    public void ThrowBait()
    {
        bait.transform.localRotation = Quaternion.Euler(0,0,0);

        Vector3 throwDirection = transform.forward;
            
        bait.GetComponent<Rigidbody>().isKinematic = false;
        bait.GetComponent<Rigidbody>().AddForce(throwDirection * throwStrength);

        isThrown = true;
    }

    public void ResetBait()
    {
        bait.transform.position = baitStartPos.transform.position;

        bait.GetComponent<Rigidbody>().isKinematic = true;

        bait.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bait.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        rope.ExtendRope(UltimateRope.ERopeExtensionMode.LinearExtensionIncrement, -rope.m_fCurrentExtension);

        isThrown = false;
    }
}
