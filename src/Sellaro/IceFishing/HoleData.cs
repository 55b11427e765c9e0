/*
 * Serializable state of one hole, written to and read from JSON by HolesController. Rotation is in
 * degrees about Y, and Radius is half the hole's X/Z scale.
 */
using System;
using UnityEngine;

namespace Sellaro.IceFishing
{
    [Serializable]
    public class HoleData
    {
        public Vector3 Position;
        public float Radius;
        public float Depth;
        public float Rotation;
        public HoleState State;

        public bool IsFinished
        {
            get { return State == HoleState.Finished; }
        }

        public enum HoleState
        {
            Drilling,
            Finished,
        }
    }
}
