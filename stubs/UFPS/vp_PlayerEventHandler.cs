// Stand-in for UFPS's player event handlers (vp_PlayerEventHandler and the first-person vp_FPPlayerEventHandler): marker components that identify the player.
using UnityEngine;

public class vp_PlayerEventHandler : MonoBehaviour
{
}

public class vp_FPPlayerEventHandler : vp_PlayerEventHandler
{
}
