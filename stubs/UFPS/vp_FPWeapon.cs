// Stand-in for UFPS's vp_FPWeapon and vp_FPWeaponHandler: spring, bob and shake settings and the current weapon index as holders.
using UnityEngine;

public class vp_FPWeapon : MonoBehaviour
{
    public float RotationSpringStiffness = 0.01f;
    public float RotationSpringDamping = 0.25f;
    public float RotationPivotSpringDamping = 0.25f;
    public float RotationSpring2Damping = 0.25f;
    public float PositionSpringDamping = 0.25f;
    public float PositionPivotSpringDamping = 0.25f;
    public float PositionSpring2Damping = 0.25f;
    public float ShakeSpeed = 0.05f;
    public Vector3 ShakeAmplitude = new Vector3(0.25f, 0f, 2f);
    public Vector4 BobRate = new Vector4(0.9f, 0.45f, 0f, 0f);
    public Vector4 BobAmplitude = new Vector4(0.35f, 0.5f, 0f, 0f);
    public Vector3 StepPositionForce = new Vector3(0f, -0.0012f, -0.0012f);
    public Vector3 StepRotationForce = Vector3.zero;
    public float StepForceScale = 1f;

    /// <summary>
    /// UFPS applies changed spring and bob settings to the weapon here. This stub does nothing, so
    /// changing the fields has no effect.
    /// </summary>
    public void Refresh()
    {
    }
}

public class vp_FPWeaponHandler : MonoBehaviour
{
    public int CurrentWeaponIndex;

    public void SetWeapon(int weaponIndex)
    {
        CurrentWeaponIndex = weaponIndex;
    }
}
