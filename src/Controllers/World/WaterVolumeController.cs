/*
 * Switches the water between a plain mesh and a high-quality mesh, and changes the rendering when
 * a player head enters or leaves this trigger volume. SetWaterQuality stores which mesh is active.
 * EnableWaterMesh reads that choice, so the quality must be set before any head crosses the
 * surface. On entry, OnTriggerEnter calls EnableWaterMesh(false) and switches the head camera to a
 * solid blue-green background. OnTriggerExit undoes this with EnableWaterMesh(true). The
 * high-quality mesh moves up 0.3 on entry and down 0.3 on exit, so only paired enter and exit
 * events leave it where it started.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WaterVolumeController : MonoBehaviour
    {
        public MeshRenderer WaterMeshHiQuality;
        public MeshRenderer WaterMeshOld;
        public AQUAS_Reflection ReflectionScript;

        private bool _hiQualityWater;
        private bool _enableReflections;

        /// <summary>
        /// 0 selects the plain mesh with no reflections, 1 the high-quality mesh without
        /// reflections, and 2 the high-quality mesh with reflections. Any other value leaves both
        /// flags as they were but still applies them to the meshes below.
        /// </summary>
        public void SetWaterQuality(int waterQuality)
        {
            switch (waterQuality)
            {
                case 0:
                    _hiQualityWater = false;
                    _enableReflections = false;
                    break;
                case 1:
                    _hiQualityWater = true;
                    _enableReflections = false;
                    break;
                case 2:
                    _hiQualityWater = true;
                    _enableReflections = true;
                    break;
            }

            WaterMeshOld.gameObject.SetActive(!_hiQualityWater);
            WaterMeshHiQuality.gameObject.SetActive(_hiQualityWater);
            ReflectionScript.enabled = _enableReflections;
            // The shader float is set on the high-quality material even when that mesh is
            // inactive, so it is already correct if quality is raised later.
            WaterMeshHiQuality.material.SetFloat("_EnableReflections", _enableReflections ? 0.6f : 0f);
        }

        /// <summary>
        /// The PlayerViewController check is separate from the head checks, so one collider can
        /// trigger both. Heads take exactly one of two paths: the dummy head or the real head.
        /// </summary>
        private void OnTriggerEnter(Collider otherCollider)
        {
            var playerCtrl = otherCollider.GetComponent<PlayerViewController>();
            if (playerCtrl != null)
            {
                playerCtrl.GetComponentInChildren<PlayerHeadObject>().InWaterMode(true);
            }

            // A dummy head is handled through its PlayerRealHead, so the underwater state and the
            // camera change apply to the real head, not the dummy.
            var dummyPlayerHeadObject = otherCollider.GetComponent<DummyPlayerHeadObject>();
            if (dummyPlayerHeadObject != null)
            {
                EnableWaterMesh(false);
                dummyPlayerHeadObject.PlayerRealHead.UnderWater(true);
                
                Camera realCameraComponent =
                    dummyPlayerHeadObject.PlayerRealHead.GetComponent<Camera>();
                realCameraComponent.clearFlags = CameraClearFlags.SolidColor;
                // This is the same blue-green that EnableWaterMesh uses as fog colour, so the
                // cleared background and distant fog blend together.
                realCameraComponent.backgroundColor = new Color(0.1f, 0.3f, 0.4f, 1f);
                return;
            }
            else
            {
                var playerHeadObj = otherCollider.GetComponent<PlayerHeadObject>();
                if (playerHeadObj != null)
                {
                    EnableWaterMesh(false);
                    playerHeadObj.UnderWater(true);

                    Camera realCameraComponent =
                        playerHeadObj.GetComponent<Camera>();
                    realCameraComponent.clearFlags = CameraClearFlags.SolidColor;
                    realCameraComponent.backgroundColor = new Color(0.1f, 0.3f, 0.4f, 1f);
                }
            }

        }

        /// <summary>
        /// Mirrors OnTriggerEnter. The camera is set to CameraClearFlags.Nothing instead of having
        /// any earlier clear mode restored.
        /// </summary>
        private void OnTriggerExit(Collider otherCollider)
        {
            var playerCtrl = otherCollider.GetComponent<PlayerViewController>();
            if (playerCtrl != null)
            {
                playerCtrl.GetComponentInChildren<PlayerHeadObject>().InWaterMode(false);
            }

            var dummyPlayerHeadObject = otherCollider.GetComponent<DummyPlayerHeadObject>();
            if (dummyPlayerHeadObject != null)
            {
                EnableWaterMesh(true);
                dummyPlayerHeadObject.PlayerRealHead.UnderWater(false);

                Camera realCameraComponent = dummyPlayerHeadObject.PlayerRealHead.GetComponent<Camera>();
                realCameraComponent.clearFlags = CameraClearFlags.Nothing;
            }
            else
            {
                var playerHeadObj = otherCollider.GetComponent<PlayerHeadObject>();
                if (playerHeadObj != null)
                {
                    EnableWaterMesh(true);
                    playerHeadObj.UnderWater(false);

                    Camera realCameraComponent = playerHeadObj.GetComponent<Camera>();
                    realCameraComponent.clearFlags = CameraClearFlags.Nothing;
                }
            }
        }

        /// <summary>
        /// false means "view from below". The high-quality mesh is flipped 180° around z so its
        /// surface faces down, its render queue becomes -1, linear fog from 0 to 20 is turned on,
        /// Density drops to 0.25 and the mesh rises 0.3. true sets z to 0, the queue to 2800, fog
        /// off, Density to 1.05 and lowers the mesh 0.3. The plain mesh only has its renderer
        /// toggled.
        /// </summary>
        private void EnableWaterMesh(bool enableMesh)
        {
            if (_hiQualityWater)
            {
                Vector3 localEulerAngles = WaterMeshHiQuality.gameObject.transform.localEulerAngles;

                // A RenderQueueWaterEditor component is expected on the high-quality mesh object.
                RenderQueueWaterEditor waterRender =
                    WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();

                if (enableMesh)
                {
                    localEulerAngles.z = 0f;
                    waterRender.renderQueueIndex = 2800;
                    RenderSettings.fog = false;
                    WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
                    Vector3 localPos = WaterMeshHiQuality.gameObject.transform.localPosition;
                    localPos.y -= .3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = localPos;
                }
                else
                {
                    localEulerAngles.z = 180f;
                    waterRender.renderQueueIndex = -1;
                    RenderSettings.fogMode = FogMode.Linear;
                    RenderSettings.fogStartDistance = 0f;
                    RenderSettings.fogEndDistance = 20f;
                    RenderSettings.fogColor = new Color(0.1f, 0.3f, 0.4f, 1f);
                    RenderSettings.fog = true;
                    WaterMeshHiQuality.material.SetFloat("Density", .25f);
                    Vector3 localPos = WaterMeshHiQuality.gameObject.transform.localPosition;
                    localPos.y += .3f;
                    WaterMeshHiQuality.gameObject.transform.localPosition = localPos;
                }

                // The rotation is written back once, after either branch has set z.
                WaterMeshHiQuality.gameObject.transform.localEulerAngles = localEulerAngles;
            }
            else
            {
                WaterMeshOld.enabled = enableMesh;
            }
        }

        /// <summary>
        /// RenderSettings.fog is scene-wide and outlives this object. This restores the above-water
        /// fog, render queue and Density so a destroyed volume does not leave the scene fogged.
        /// </summary>
        private void OnDestroy()
        {
            if (WaterMeshHiQuality != null)
            {
                Vector3 localEulerAngles = WaterMeshHiQuality.gameObject.transform.localEulerAngles;

                RenderQueueWaterEditor waterRender =
                    WaterMeshHiQuality.gameObject.GetComponent<RenderQueueWaterEditor>();

                localEulerAngles.z = 0f;
                waterRender.renderQueueIndex = 2800;
                RenderSettings.fog = false;
                WaterMeshHiQuality.material.SetFloat("Density", 1.05f);
            }
        }
    }
}
