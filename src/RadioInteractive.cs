/*
 * Sends one configured message to a single target object when the player interacts and remembers
 * the first interacting player. Without a target the interaction reports false, and a target
 * lacking the method is ignored.
 */
using UnityEngine;

public class RadioInteractive : vp_Interactable
{
    public GameObject Target;
    public string TargetMessage = string.Empty;

    protected override void Start()
    {
        base.Start();
    }

    public override bool TryInteract(vp_PlayerEventHandler player)
    {
        if (Target == null)
            return false;

        if (m_Player == null)
        {
            m_Player = player;
        }

        // hard call to targets
        Target.SendMessage(TargetMessage, SendMessageOptions.DontRequireReceiver);

        return true;

    }

    protected override void OnTriggerEnter(Collider col)
    {
        if (InteractType != vp_Interactable.vp_InteractType.Trigger)
            return;
    }
}
