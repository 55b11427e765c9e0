/*
 * Serializable settings for rope segments, split into shared physics values in a base class and
 * shape-specific dimensions in cylinder and box subclasses. SegmentProperties pairs a shape tag
 * with a matching properties object and starts as a cylinder.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PhysicsTools {

    [Serializable]
    public class SegmentProperties
    {
        [Serializable]
        public enum Type
        {
            CYLINDER,
            BOX
        }

		public Type type;
		public SegmentPropertiesBase properties;

		public SegmentProperties() {
			properties = new SegmentPropertiesCylinder();
			type = Type.CYLINDER;
        }

        /// <summary>
        /// Any switch replaces the properties with fresh defaults, discarding earlier edits even
        /// when t matches the current type.
        /// </summary>
        public void setType(Type t)
        {
            switch (t)
            {
                case Type.BOX:
                    properties = new SegmentPropertiesBox();
                    break;
                case Type.CYLINDER:
                    properties = new SegmentPropertiesCylinder();
                    break;
                // An unlisted value still updates type but keeps the old properties object.
                default:
                    break;
            }

            type = t;
        }
	}

    [Serializable]
	public class SegmentPropertiesBase
    {
		public float massPerUnitLength;
		public int solverCount;
		public float length;
		public float linearDamping;
		public float angularDamping;

		public SegmentPropertiesBase() {
            massPerUnitLength = 10.0f;
            // Each subclass runs this constructor first, so these values apply to both shapes.
            solverCount = 255;
            length = 1.0f;
            linearDamping = 0.01f;
            angularDamping = 0.01f;
        }
    }

    [Serializable]
    public class SegmentPropertiesCylinder : SegmentPropertiesBase
    {
		public float radius;

        public SegmentPropertiesCylinder()
        {
			length = 1;
			radius = 0.1f;
        }
    }

    [Serializable]
    public class SegmentPropertiesBox : SegmentPropertiesBase
    {
        public float width;
        public float height;

        public SegmentPropertiesBox()
        {
            length = 1;
            width = 0.05f;
            height = 0.2f;
        }
    }
}
