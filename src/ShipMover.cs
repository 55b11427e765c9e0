/*
 * Moves an object once along a LeanTween spline through the waypoint positions. The duration is
 * the path length divided by speed, and the tween can loop by clamping or ping-pong.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipMover : MonoBehaviour
{
    public class Waypoint
    {
        public float standTime;
        public LeanTweenType tweenType = LeanTweenType.linear;
        public bool useItsRotation;
    }

    public GameObject objectToMove;
    public List<GameObject> waypoints = new List<GameObject>();
    public float speed = 1;
    public LeanTweenType easeType = LeanTweenType.linear;
    public bool loopClamp;
    public bool loopPingPong;
    public bool orientToPath;

    [HideInInspector] public int tweenId = -1;
    [HideInInspector] public Vector3[] tweenPoints;
    public LTDescr tween;

    public void Start()
    {
        if (objectToMove == null)
            objectToMove = gameObject;

        tweenPoints = new Vector3[waypoints.Count];
        for (int i = 0; i < waypoints.Count; i++)
        {
            tweenPoints[i] = waypoints[i].transform.position;
        }

        // Duration comes from PathDistance. For example, a measured length of 20 at speed 2 takes
        // 10 s.
        tween = LeanTween.moveSpline(objectToMove, tweenPoints, PathDistance()/speed).setEase(easeType).setOrientToPath(orientToPath);

        // Clamp looping takes precedence; ping-pong is used only if clamp looping is off.
        if (loopClamp)
            tween.setLoopClamp();
        else if (loopPingPong)
            tween.setLoopPingPong();
    }

    /// <summary>
    /// Sums the segment lengths from point 1 to point Length-2. With points at x 0, 1, 3, 6 and 10,
    /// only 1 to 3 and 3 to 6 count, giving 5.
    /// </summary>
    public float PathDistance()
    {        
        float distance = 0;

        for (int i = 1; i < tweenPoints.Length - 2; i++)//first and last are not used to calculation
        {
            distance += Vector3.Distance(tweenPoints[i], tweenPoints[i+1]);
        }

        return distance;
    }
            
}
