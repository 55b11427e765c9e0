/*
 * Turns mouse motion into rotation of a pivot, then each frame hands CurvedUIInputModule a ray
 * along this object's forward direction plus the Fire1 state, acting as a mouse-aimed controller.
 */
using UnityEngine;

namespace CurvedUI
{
    public class CUI_GunMovement : MonoBehaviour
    {

        [SerializeField] private CurvedUISettings mySettings;
        [SerializeField] private Transform pivot;
        [SerializeField] private float sensitivity = 0.1f;

        private Vector3 lastMouse;

         void Start()

        {
            
            // Seeding here keeps the first Update delta small instead of the whole screen
            // position.
            lastMouse = Input.mousePosition;

        }
        void Update()
        {
            Vector3 offset = Input.mousePosition - lastMouse;
            lastMouse = Input.mousePosition;

            // Vertical motion drives pitch (negated), horizontal drives yaw; e.g. a 10-pixel
            // rightward move at 0.1 sensitivity adds 1 degree of yaw.
            pivot.localEulerAngles += new Vector3(-offset.y, offset.x, 0) * sensitivity;

            // Create ray from this object, along its forward direction
            Ray ray = new Ray(transform.position, transform.forward);

            // Pass the ray to the module
            CurvedUIInputModule.CustomControllerRay = ray;
            CurvedUIInputModule.CustomControllerButtonState = Input.GetButton("Fire1");
        }

    }
}
