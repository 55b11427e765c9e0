// Stand-in for UFPS's vp_Interactable (with the game's gaze additions isSeeingMe / UpdateSeeing): the base the game's interactive objects override.
using UnityEngine;

public class vp_Interactable : MonoBehaviour
{
    public enum vp_InteractType { Normal, Trigger, CollisionTrigger }

    public vp_InteractType InteractType = vp_InteractType.Normal;
    public float InteractDistance = 2f;
    public Texture m_InteractCrosshair;

    // True while the player's gaze rests on this object; kept current by UpdateSeeing.
    public bool isSeeingMe;

    protected vp_PlayerEventHandler m_Player;

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    // A Trigger interactable is used by the player that walks into it.
    protected virtual void OnTriggerEnter(Collider col)
    {
        if (InteractType != vp_InteractType.Trigger)
            return;
        vp_PlayerEventHandler player = col.GetComponentInParent<vp_PlayerEventHandler>();
        if (player != null)
            TryInteract(player);
    }

    public virtual bool TryInteract(vp_PlayerEventHandler player)
    {
        return false;
    }

    public virtual void UpdateSeeing(bool isSeeing)
    {
        isSeeingMe = isSeeing;
    }
}
