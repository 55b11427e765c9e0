namespace Sellaro.FootstepPro
{
    using System.Collections.Generic;
    using System.Linq;
    using Sellaro.Utils;
    using UnityEngine;
    using UnityEngine.Rendering;

    [AddComponentMenu("FootprintSystem/System")]
    [ExecuteInEditMode]
    public class FootprintSystem : Singleton<FootprintSystem>
    {
        /// <summary>
        /// Renders registered footprints into the GBuffer through one command buffer per camera,
        /// and limits how many exist.
        /// </summary>
        public FadeType Fade;
        [Header("Time fade settings")]
        public float FadeLength;
        [Header("Count fade settings")]
        public int FadeCount = 100;

        [Header("Settings")]
        public bool HideInHierarchy = true;
        public bool FrustumCulling = true;

        [Header("Debug")]
        public bool DrawEditorGizmos = true;

        [SerializeField]
        private Mesh _CubeMesh;

        [SerializeField]
        private Material _MaskMaterial;

        private List<Footprint> _Footprints = new List<Footprint>();
        private Dictionary<Camera, CommandBuffer> _Cameras = new Dictionary<Camera, CommandBuffer>();
        private List<Camera> _CameraSettings = new List<Camera>();
        private List<DynamicMask> _Masks = new List<DynamicMask>();

        private void Update()
        {
            for (int i = 0; i < _Footprints.Count; i++)
            {
                var current = _Footprints[i];
                current.Advance();
            }
        }

        private void OnWillRenderObject()
        {
            // The camera's buffer is rebuilt on every render call, so footprint and mask changes
            // appear in the same frame.
            var currentCamera = Camera.current;
            var cameraSettings = currentCamera.GetComponent<CameraSettings>();
            if (cameraSettings != null && cameraSettings.Disable)
            {
                ReleaseCamera(currentCamera);
                return;
            }

            var frustumPlanes = GeometryUtility.CalculateFrustumPlanes(currentCamera);

            CreateCameraCommandBuffer(currentCamera);
            Render(_Cameras[currentCamera], frustumPlanes);
        }

        private void OnDisable()
        {
            // The cameras are released with removeFromList false because removing entries while
            // enumerating the dictionary would throw; the dictionary is cleared afterwards.
            foreach (var entry in _Cameras)
            {
                ReleaseCamera(entry, false);
            }
            _Cameras.Clear();
        }

        private void OnValidate()
        {
            foreach (var footprint in _Footprints)
            {
                HierarchyHide(footprint);
            }
        }

        /// <summary>
        /// Registers a footprint to the footprint system
        /// </summary>
        public void Register(Footprint footprint)
        {
            // When the count limit is reached, the oldest footprint is destroyed before the new one
            // is registered.
            RemoveByCount();
            if (_Footprints.Contains(footprint)) return;
            HierarchyHide(footprint);
            AddToRenderQueue(footprint);
        }

        /// <summary>
        /// Unregisters a footprint from the footprint system
        /// </summary>
        public void Unregister(Footprint footprint)
        {
            RemoveFromRenderQueue(footprint);
        }

        public void RegisterMask(DynamicMask mask)
        {
            if (_Masks.Contains(mask)) return;
            _Masks.Add(mask);
        }

        public void UnregisterMask(DynamicMask mask)
        {
            _Masks.Remove(mask);
        }

        /// <summary>
        /// Removes a footprint when a certain amount of footprints is reached
        /// </summary>
        /// <returns></returns>
        private bool RemoveByCount()
        {
            if (Fade == FadeType.Count || Fade == FadeType.TimeOrCount)
            {
                // The second test is redundant, since FadeCount is never below zero in use; the
                // limit applies only once Count exceeds FadeCount.
                if (_Footprints.Count > FadeCount && _Footprints.Count > 0)
                {
                    // This destroys the footprint's GameObject, and the component's OnDestroy
                    // removes it from the list.
                    Destroy(_Footprints[0].gameObject);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renders all footprints
        /// </summary>
        /// <param name="commandBuffer"></param>
        /// <param name="frustumPlanes"></param>
        private void Render(CommandBuffer commandBuffer, Plane[] frustumPlanes)
        {
            var normalsID = Shader.PropertyToID("_NormalsCopy");
            var maskID = Shader.PropertyToID("_MaskTexture");
            // A width and height of -1 mean camera resolution; the mask target uses a fixed 800 by
            // 600.
            commandBuffer.GetTemporaryRT(normalsID, -1, -1);
            commandBuffer.GetTemporaryRT(maskID, 800, 600);


            // The mask is drawn first because it changes the active render target, and the
            // multiple render target set below must come after it.
            RenderMaskTexture(commandBuffer, maskID);

            // The normals buffer is copied before decals write onto it so the decal shader
            // can read the unmodified normals.
            commandBuffer.Blit(BuiltinRenderTextureType.GBuffer2, normalsID);
            RenderTargetIdentifier[] mrt = { BuiltinRenderTextureType.GBuffer0, BuiltinRenderTextureType.GBuffer2 };
            // The decals write diffuse into GBuffer0 and normals into GBuffer2, using the
            // camera depth.
            commandBuffer.SetRenderTarget(mrt, BuiltinRenderTextureType.CameraTarget);

            for (int i = 0; i < _Footprints.Count; i++)
            {
                var footprint = _Footprints[i];

                // Culling uses the mesh's size centred on the footprint position without rotation
                // or scale, so large or rotated decals may be culled wrongly.
                if (!FrustumCulling || IsDecalVisible(frustumPlanes, _CubeMesh, footprint.transform.position))
                {
                    commandBuffer.DrawMesh(_CubeMesh, footprint.transform.localToWorldMatrix, footprint.Material);
                }
            }

            commandBuffer.ReleaseTemporaryRT(normalsID);
        }

        /// <summary>
        /// Gets a CommandBuffer for a camera. Creates one if a camera doesn't have one yet
        /// </summary>
        /// <param name="camera"></param>
        private void CreateCameraCommandBuffer(Camera camera)
        {
            if (_Cameras.ContainsKey(camera))
            {
                _Cameras[camera].Clear();
            }
            else
            {
                _Cameras[camera] = new CommandBuffer();
                _Cameras[camera].name = "Screen Space Decals";
                // The buffer is attached once per camera; later frames only clear it and fill it
                // again.
                camera.AddCommandBuffer(CameraEvent.BeforeDepthNormalsTexture, _Cameras[camera]);
            }
        }

        /// <summary>
        /// Adds a footprint to the render queue
        /// </summary>
        /// <param name="footprint"></param>
        private void AddToRenderQueue(Footprint footprint)
        {
            if (_Footprints.Contains(footprint)) return;
            _Footprints.Add(footprint);
        }

        /// <summary>
        /// Removes a footprint from the render queue
        /// </summary>
        /// <param name="footprint"></param>
        private void RemoveFromRenderQueue(Footprint footprint)
        {
            if (!_Footprints.Contains(footprint)) return;
            _Footprints.Remove(footprint);
        }

        /// <summary>
        /// Renders all masks onto a custom texture
        /// </summary>
        /// <param name="commandBuffer"></param>
        /// <param name="maskID"></param>
        private void RenderMaskTexture(CommandBuffer commandBuffer, int maskID)
        {
            commandBuffer.SetRenderTarget(maskID);
            commandBuffer.ClearRenderTarget(false, true, Color.black);

            for (int i = 0; i < _Masks.Count; i++)
            {
                var renderer = _Masks[i].GetComponent<Renderer>();
                if (renderer != null)
                {
                    commandBuffer.DrawRenderer(renderer, _MaskMaterial);
                }
            }
        }

        /// <summary>
        /// Releases a camera
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="removeFromList"></param>
        private void ReleaseCamera(KeyValuePair<Camera, CommandBuffer> entry, bool removeFromList = true)
        {
            if (entry.Key != null && entry.Value != null)
            {
                entry.Key.RemoveCommandBuffer(CameraEvent.BeforeDepthNormalsTexture, entry.Value);
                entry.Value.Release();
                if (removeFromList)
                {
                    _Cameras.Remove(entry.Key);
                }
            }
        }

        private void ReleaseCamera(Camera camera)
        {
            if (!_Cameras.ContainsKey(camera)) return;
            ReleaseCamera(_Cameras.First(x => x.Key == camera));
        }

        /// <summary>
        /// Hides the footprint in the unity hierarchy
        /// </summary>
        /// <param name="footprint"></param>
        private void HierarchyHide(Footprint footprint)
        {
            footprint.gameObject.hideFlags = HideInHierarchy ? HideFlags.HideInHierarchy : HideFlags.None;
        }

        /// <summary>
        /// Checks if the footprint is visible on screen
        /// </summary>
        /// <param name="frustumPlanes"></param>
        /// <param name="mesh"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        private bool IsDecalVisible(Plane[] frustumPlanes, Mesh mesh, Vector3 position)
        {
            // The mesh bounds are recentred on the position, ignoring the mesh's own bounds
            // offset.
            var bounds = new Bounds(position, mesh.bounds.size);
            return GeometryUtility.TestPlanesAABB(frustumPlanes, bounds);
        }


        public enum FadeType
        {
            Time,
            Count,
            TimeOrCount,
        }
    }
}
