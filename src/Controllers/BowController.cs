/*
 * Drives the player's bow: Attack plays the attack animation and mounts a new arrow on
 * ArrowPlacer, then Shoot launches that stored arrow toward the screen centre, damages a hit
 * animal, uses up one Arrow item and plays a sound, so Attack must run before Shoot.
 */
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Weapon;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class BowController : MonoBehaviour
    {
        public Animation AttackAnimation;
        public GameObject ArrowPlacer;
        public GameObject ArrowPrefab;
        public ItemBase Item;
        private GameObject _arrow;
        private GameObject _player;
        private Camera _playerCamera;
        private PlayerViewController _playerController;

        // Use this for initialization
        private void Start()
        {
             // Needs a scene object named exactly "Player" that carries FpsControlsNew and
             // PlayerViewController components.
             _player = GameObject.Find("Player");
             _playerCamera = _player.GetComponent<FpsControlsNew>().CameraPivot.gameObject.GetComponent<Camera>();
            _playerController = _player.GetComponent<PlayerViewController>();
        }

        // Update is called once per frame
        private void Update()
        {
        }

        public void Attack()
        {
            AttackAnimation.Play();
            _arrow = Instantiate(ArrowPrefab);
            // Setting transform.parent keeps the world transform, so local rotation, scale and
            // position are reset afterwards to seat the arrow exactly on the placer.
            _arrow.transform.parent = ArrowPlacer.transform;
            _arrow.transform.localRotation = Quaternion.identity;
            _arrow.transform.localScale = ArrowPrefab.transform.localScale;
            _arrow.transform.localPosition = Vector3.zero;
        }

        public void Shoot()
        {
            // Viewport point (0.5, 0.5) is the centre of the player camera's view; the raycast
            // below reaches 500 units.
            var ray = _playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
            RaycastHit hit;
            Vector3 direction;
            if (Physics.Raycast(ray, out hit, 500))
            {
                direction = (hit.point - ArrowPlacer.transform.position).normalized;
                var animalColliderLink = hit.collider.gameObject.GetComponent<AnimalColliderLink>();
                if (animalColliderLink != null)
                {
                    // Damage is applied here at the moment of shooting, not when the arrow reaches
                    // the target.
                    animalColliderLink.Animal.Hit(Item, true);
                }
            }
            else
            {
               direction = ray.direction;
            }
            _arrow.GetComponent<ArrowController>().Shoot(direction);
            var itemHolder = _player.GetComponent<PlayerViewController>().Inventory.GetItemHolder(typeof(Arrow), 1);
            // One Arrow item is used only when the inventory holds one; the shot happens either
            // way.
            if (itemHolder != null)
            {
                _playerController.UseEquipmentItem(itemHolder);
                _playerController.Interface.QuickslotsPanel.Refresh();
            }

            _playerController.GameManager.SoundManager.PlaySound("arrow", null);
        }

        public void AttackIsPlayed()
        {
            _playerController.AttackPlayed = false;
        }

    }
}
