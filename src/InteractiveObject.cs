/*
 * Relays a player interaction to scene objects by sending each entry's message name to each of
 * that entry's targets, in list order. The first player who interacts is kept in the inherited
 * player field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this wrapper script extends vp_Interactable
/// </summary>
public class InteractiveObject : vp_Interactable
{
    public List<Information> informTargets = new List<Information>();

    protected override void Start()
    {
        base.Start();
    }

    public override bool TryInteract(vp_PlayerEventHandler player)
    {
        // With no entries nothing is sent, and false reports the interaction as not handled.
        if (informTargets.Count == 0) return false;
        if (m_Player == null)
        {
            m_Player = player;
        }

        // loop trough all information and notify all targets
        foreach (Information info in informTargets)
        {
            // hard call to targets
            foreach (GameObject target in info.targets)
            {
                // SendMessage with default options requires a receiver, so a target without a
                // matching method logs Unity's missing-receiver error.
                target.SendMessage(info.message);
            }
        }

        return true;

    }

    protected override void OnTriggerEnter(Collider col)
    {
        if (InteractType != vp_Interactable.vp_InteractType.Trigger)
            return;
    }

    [Serializable]
    public class Information
    {
        public List<GameObject> targets = new List<GameObject>();
        public string message = String.Empty;
    }

}
