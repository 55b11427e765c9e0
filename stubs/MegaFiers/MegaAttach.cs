// Stand-in for MegaFiers' MegaAttach: pins a transform to a deformed mesh; headless it counts as bound once it has a target.
using UnityEngine;

public class MegaAttach : MonoBehaviour
{
    private MegaModifyObject _target;

    public float radius;
    public bool worldSpace;
    public bool updateRotation = true;
    public bool attached;
    public Vector3 attachPosition;

    public MegaModifyObject target
    {
        get { return _target; }
        set
        {
            _target = value;
            attached = value != null;
        }
    }

    public void AttachIt(Vector3 position)
    {
        attachPosition = position;
        attached = _target != null;
    }
}
