/*
 * Holds a capsule's position, direction and length, plus the previous frame's position and
 * direction; every field starts at zero, so the previous values match the current ones until
 * something sets them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Object = UnityEngine.Object;



namespace PhysicsTools {
    class SCapsulePos {
        public UnityEngine.Vector3 vPos;
        public UnityEngine.Vector3 vDir;
        public UnityEngine.Vector3 vPrevPos;
        public UnityEngine.Vector3 vPrevDir;

        public float fLen;

        public SCapsulePos() {
            vPos = new UnityEngine.Vector3(0, 0, 0);
            vDir = new UnityEngine.Vector3(0, 0, 0);
            vPrevPos = new UnityEngine.Vector3(0, 0, 0);
            vPrevDir = new UnityEngine.Vector3(0, 0, 0);
            fLen = 0;
        }
    };
}
