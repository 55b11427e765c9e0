/*
 * Marks one point on a foot and draws it in the Scene view. Foot rewrites IsTriggered on every
 * check, setting it true when the point lies below the foot's trigger plane. The gizmo then shows
 * the point red when not triggered and green when triggered.
 */
using UnityEngine;

public class FootTrigger : MonoBehaviour
{
    /// <summary>
    /// Foot sets this on every evaluation and reads it back straight away for its all-triggers
    /// test, so values set in the Inspector are overwritten at runtime.
    /// </summary>
    public bool IsTriggered;

    private void Reset()
    {
        // Foot.ResetRotation also puts every trigger back to this world identity rotation.
        transform.rotation = Quaternion.identity;
    }

    private void OnDrawGizmos()
    {
        if (!IsTriggered)
        {
            // Multiplying by a colour with alpha 0.2 keeps the hue but fades the unselected gizmo;
            // the selected version below uses full alpha.
            Gizmos.color = Color.red * new Color(1, 1, 1, 0.2f);
        }
        else
        {
            Gizmos.color = Color.green * new Color(1, 1, 1, 0.2f);
        }
        // A 0.01 radius sphere and three 0.2-long lines centred on the point, aligned to world
        // axes whatever the object's rotation.
        Gizmos.DrawWireSphere(transform.position, .01f);
        Gizmos.DrawLine(transform.position - Vector3.up * .1f, transform.position + Vector3.up * .1f);
        Gizmos.DrawLine(transform.position - Vector3.right * .1f, transform.position + Vector3.right * .1f);
        Gizmos.DrawLine(transform.position - Vector3.forward * .1f, transform.position + Vector3.forward * .1f);
    }

    private void OnDrawGizmosSelected()
    {
        if (!IsTriggered)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        Gizmos.DrawWireSphere(transform.position, .01f);
        Gizmos.DrawLine(transform.position - Vector3.up * .1f, transform.position + Vector3.up * .1f);
        Gizmos.DrawLine(transform.position - Vector3.right * .1f, transform.position + Vector3.right * .1f);
        Gizmos.DrawLine(transform.position - Vector3.forward * .1f, transform.position + Vector3.forward * .1f);
    }


}
