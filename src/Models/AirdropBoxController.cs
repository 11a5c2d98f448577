/*
 * Lowers the box under a parachute by moving its transform directly, with gravity off. The first
 * collision lands it: movement stops, the parachute hides, and gravity and a 10-unit mass take
 * over.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class AirdropBoxController : MonoBehaviour
    {
        public GameObject ParachuteObj;
        public Rigidbody RigBody;

        private Transform _cachedTransform;
        private Vector3 _fallSpeed;
        private bool _grounded;

        private void Start()
        {
            ParachuteObj.SetActive(true);
            RigBody.useGravity = false;
            RigBody.mass = 0f;
            _cachedTransform = transform;
            // The box falls 4 units per second in local space, with a slight x and z drift.
            _fallSpeed = new Vector3(.02f, -4f, .01f);
        }

        private void Update()
        {
            if (!_grounded)
            {
                _cachedTransform.localPosition += _fallSpeed * Time.deltaTime;
            }
        }

        private void OnCollisionEnter(Collision obj)
        {
            if (!_grounded)
            {
                _grounded = true;
                ParachuteObj.SetActive(false);
                RigBody.useGravity = true;
                RigBody.mass = 10f;
            }
        }
    }
}
