/*
 * Toggles a group of lamps when the player is looking at this switch and presses BOAT_ENTER, and
 * shows a cursor hint while it is looked at. Start turns all the lamps on.
 */
using System.Collections.Generic;
using UnityEngine;
using BitStrap;

public class LampSwitchController : vp_Interactable
{
  [SerializeField] private List<InteractableLamp> _lamps;
  [SerializeField] private GameObject _cursorTurnLights;

  public bool canInteract = true;

  private bool _turnedOn = true;

  private void Start()
  {
    TurnOn(true);
  }

  public void TurnOn(bool value)
  {
    foreach (var lamp in _lamps)
    {
      lamp.TurnOn(value);
    }

    _turnedOn = value;
  }

  private void Update()
  {
    // Null must be passed, because TryInteract rejects any player that is not null.
    if (UtilitiesInput.GetButtonDown("BOAT_ENTER") && TryInteract(null))
    {
      TurnOn(!_turnedOn);
    }
  }

  public override void UpdateSeeing(bool isSeeing)
  {
    // Skips the cursor update when the seeing state has not changed.
    if (isSeeingMe == isSeeing) return;

    _cursorTurnLights.gameObject.SetActive(isSeeing);

    base.UpdateSeeing(isSeeing);
  }

  public override bool TryInteract(vp_PlayerEventHandler player)
  {
    if (player != null) return false;
    if (!isSeeingMe) return false;
    if (!canInteract) return false;
    if (!UtilitiesInput.GetButtonDown("BOAT_ENTER")) return false;

    return true;
  }
}
