/*
 * Sets up a second camera that copies the main camera's projection and renders only the mask
 * layer, using a replacement shader on a white background. It writes into a screen-sized render
 * texture published to all shaders as the global _Mask. Its depth sits one below the main camera,
 * so the mask is drawn before the main camera renders. The texture size is fixed in Awake, while
 * Update keeps the field of view in step with _MainCamera each frame.
 */
using UnityEngine;

namespace Sellaro.IceFishing
{
    [RequireComponent( typeof( Camera ) )]
    public class MaskCamera : MonoBehaviour
    {
        [SerializeField]
        public Camera _MainCamera;
        [SerializeField]
        private Shader _Shader;
        [SerializeField]
        private string _MaskLayer = "Mask";

        private Camera _Camera;
        private RenderTexture _MaskTexture;

        private void Awake()
        {
            if( _MainCamera == null )
            {
                Debug.LogError( "_MainCamera not set" );
                return;
            }

            if( _Shader == null )
            {
                Debug.LogError( "_Shader not set" );
                return;
            }

            _MaskTexture = new RenderTexture( _MainCamera.pixelWidth, _MainCamera.pixelHeight, 0, GetSupportedFormat() );

            _Camera = GetComponent<Camera>();
            _Camera.depth = _MainCamera.depth - 1;
            _Camera.fieldOfView = _MainCamera.fieldOfView;
            _Camera.aspect = _MainCamera.aspect;
            _Camera.nearClipPlane = _MainCamera.nearClipPlane;
            _Camera.farClipPlane = _MainCamera.farClipPlane;
            _Camera.clearFlags = CameraClearFlags.SolidColor;
            _Camera.backgroundColor = Color.white;
            _Camera.cullingMask = LayerMask.GetMask(_MaskLayer);
            _Camera.targetTexture = _MaskTexture;
            // An empty replacement tag draws every object on the mask layer with _Shader.
            _Camera.SetReplacementShader(_Shader, string.Empty );

            Shader.SetGlobalTexture( "_Mask", _MaskTexture );
        }

        public void ChangeCamera( Camera newCamera )
        {
            // Copies projection and depth only; the render texture and the camera that Update
            // tracks stay as set in Awake.
            _Camera.depth = newCamera.depth - 1;
            _Camera.fieldOfView = newCamera.fieldOfView;
            _Camera.aspect = newCamera.aspect;
            _Camera.nearClipPlane = newCamera.nearClipPlane;
            _Camera.farClipPlane = newCamera.farClipPlane;
        }

        private void Update()
        {
            _Camera.fieldOfView = _MainCamera.fieldOfView;
        }

        private RenderTextureFormat GetSupportedFormat()
        {
            return RenderTextureFormat.Default;
        }
    }
}
