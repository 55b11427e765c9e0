/*
 * Switches the fishing rod's physics tuning between fly, normal and ice parameter sets and applies
 * the chosen set to the rod's top joint drive, rigidbody mass and cube scale. Initialize must run
 * before Update, because it fetches the game controller, joints and rigidbody that Update and
 * Refresh use. Update picks a set each frame, and Refresh runs only when that choice changes.
 */
using UnityEngine;
using BitStrap;
using KGFUtils.Settings;

public class FishingRodController : MonoBehaviour
{
    [BitStrap.ReadOnly] public FishingRod fishingRod;
    [BitStrap.ReadOnly] public ConfigurableJoint jointTop;
    [BitStrap.ReadOnly] public ConfigurableJoint jointBottom;
    [BitStrap.ReadOnly] public Rigidbody rigidbody;

    public float distanceToAttachedFactor = 5.0f; // - * dimensions

    [System.Serializable] public class PhysicsParameters 
    {
        public float jointTopDrivePositionSpring = 1500.0f;
        public float jointTopDrivePositionDamper = 1.0f;
        public float jointTopDriveMaximumForce = float.MaxValue;
        
        public float rigidbodyMass = 130.0f;
    }

    public bool clampBendDir;

    public float dirAddHack = 0.04f;
    public Vector2 maxBendAngle = new Vector2(-45.0f, 110.0f);
    public Vector2 maxBendAngleIce = new Vector2(-45.0f, 190.0f);

    public float physicsCubeWidth = 0.05f;

    public PhysicsParameters normalParams = new PhysicsParameters();
    public PhysicsParameters iceParams = new PhysicsParameters();
    public PhysicsParameters flyParams = new PhysicsParameters();
    public PhysicsParameters junkParams = new PhysicsParameters();

    [HideInInspector] public PhysicsParameters currentParams;
    [HideInInspector] public PhysicsParameters nextParams;

    [BitStrap.ReadOnly] public JointDrive jointTopDrive = new JointDrive();

    [HideInInspector] public GameController gameController;

    public void Initialize()
    {
        gameController = GameController.Instance;

        if (fishingRod.rodPhysics)
        {
            ConfigurableJoint[] joints = fishingRod.rodPhysics.GetComponents<ConfigurableJoint>();

            // The joint whose anchor sits at y zero is treated as the bottom one. rodPhysics needs
            // at least two ConfigurableJoints, or the indexing throws.
            if (joints[0].anchor.y == 0.0f)
            {
                jointBottom = joints[0];
                jointTop = joints[1];
            }
            else
            {
                jointBottom = joints[1];
                jointTop = joints[0];
            }

            rigidbody = fishingRod.rodPhysics.GetComponent<Rigidbody>();

            // Gives Refresh a non-null set to apply before the first Update picks the real one.
            currentParams = flyParams; // set some temp

            // With GlobalSettings present, Refresh sets the physics cube's X and Z scale to zero.
            if (GlobalSettings.Instance)
                physicsCubeWidth = 0.0f;

            Refresh(); // finnaly refresh
        }
    }

    private void Update()
    {
        // if asked or nothing on hand
        if (!gameController.iceLevel && !fishingRod.fishingHands.ThrowObjectOnWater())
        {
            // Off ice, when the hands report nothing thrown on the water, the rod uses the fly
            // set.
            nextParams = flyParams;
        }
        else // ice or current rod
        {
            nextParams = gameController.iceLevel ? iceParams : normalParams;
        }

        // Compares references, so the drives are reapplied only when the mode changes, not every
        // frame.
        if (currentParams != nextParams)
        {
            currentParams = nextParams;
            Refresh();
        }
    }

    public void Refresh()
    {
        if (fishingRod.rodPhysics == null) return;

        jointTopDrive.positionSpring = currentParams.jointTopDrivePositionSpring;
        jointTopDrive.positionDamper = currentParams.jointTopDrivePositionDamper;
        jointTopDrive.maximumForce = currentParams.jointTopDriveMaximumForce;

        // JointDrive is a struct, so each axis gets a copy; later edits to jointTopDrive take
        // effect only when Refresh runs again.
        jointTop.xDrive = jointTopDrive;
        jointTop.yDrive = jointTopDrive;
        jointTop.zDrive = jointTopDrive;

        rigidbody.mass = currentParams.rigidbodyMass;
        // Keeps the Y scale and sets only X and Z to physicsCubeWidth.
        fishingRod.rodPhysics.transform.localScale = new Vector3(physicsCubeWidth, fishingRod.rodPhysics.transform.localScale.y, physicsCubeWidth);
    }
}
