// Stand-in for UFPS's vp_FPBodyAnimator: the body's Animator has its IsMoving bool set while the player walks (his body moved this frame), so the body's walk clip plays.
using UnityEngine;

public class vp_FPBodyAnimator : MonoBehaviour
{
    Animator animator;
    Transform player;
    Vector3 lastPosition;

    void Start()
    {
        animator = GetComponent<Animator>();
        vp_FPController controller = GetComponentInParent<vp_FPController>();
        player = controller ? controller.transform : transform;
        lastPosition = player.position;
    }

    void LateUpdate()
    {
        Vector3 position = player.position;
        animator.SetBool("IsMoving", (position - lastPosition).sqrMagnitude > 0.000001f);
        lastPosition = position;
    }
}
