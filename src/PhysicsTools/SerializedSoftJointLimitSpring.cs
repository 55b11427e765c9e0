/*
 * Serializable mirror of Unity's SoftJointLimitSpring struct so spring and damper values can be
 * stored, converting implicitly to the Unity type and explicitly from it. Both values default to
 * 30000.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

namespace PhysicsTools {
    /**
    * Serializable SoftJointLimitSpring
    */
    [Serializable]
    public class SerializedSoftJointLimitSpring {
        public float spring = 30000.0f;
        public float damper = 30000.0f;

        public SerializedSoftJointLimitSpring() {
            spring = 30000.0f;
            damper = 30000.0f;
        }

        //copy
        SerializedSoftJointLimitSpring(SoftJointLimitSpring c) {
            damper = c.damper;
            spring = c.spring;
        }

        //cast to SoftJointLimitSpring
        public static implicit operator SoftJointLimitSpring(SerializedSoftJointLimitSpring c) {
            // Implicit, so an instance can be assigned directly wherever a SoftJointLimitSpring is
            // expected.
            return new SoftJointLimitSpring() { spring = c.spring, damper = c.damper };
        }

        //cast from SoftJointLimitSpring
        public static explicit operator SerializedSoftJointLimitSpring(SoftJointLimitSpring c) {
            return new SerializedSoftJointLimitSpring(c);
        }
    }
}
