/*
 * Copies this component's mass, drag and angular drag onto the Rigidbody of every segment link in
 * each node of an UltimateRope, optionally on Start.
 */
using UnityEngine;

public class RopeAdditionalParams : MonoBehaviour
{
    public bool updateOnStart;
    public float nodeMass = 1;
    public float nodeDrag = 1;
    public float nodeAngularDrag = 1;

    void Start ()
    {
        if (updateOnStart)
            UpdateNodes(GetComponent<UltimateRope>());
    }

	public void UpdateNodes(UltimateRope rope)
    {
        for (int i = 0; i < rope.RopeNodes.Count; i++)
        {
            UltimateRope.RopeNode node = rope.RopeNodes[i];
            foreach (var item in node.segmentLinks)
            {
                // Every segment link must carry a Rigidbody for this loop to finish.
                Rigidbody rb = item.GetComponent<Rigidbody>();
                rb.mass = nodeMass;
                rb.drag = nodeDrag;
                rb.angularDrag = nodeAngularDrag;
            }
        }
    }
}
