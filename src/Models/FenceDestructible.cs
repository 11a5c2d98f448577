/*
 * A fence that can be broken: Start sets 2000 hit points, each Hit subtracts the DamagePoints of
 * the held item, and at zero or below the fence's whole GameObject is destroyed. GetHp and
 * GetMaxHp report the current and maximum values.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts.Models
{
    public class FenceDestructible : MonoBehaviour, IDestructibleThing
    {

        private float _maxHp;
        private float _currentHp;

        private void Start()
        {
            _maxHp = 2000;
            _currentHp = _maxHp;
        }

        public void Hit(ItemHolder item)
        {
            _currentHp -= item.Item.DamagePoints;

            if (_currentHp <= 0)
            {
                SelfDestroy();
            }
        }

        public float GetHp()
        {
            return _currentHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        private void SelfDestroy()
        {
            Destroy(this.gameObject);
        }
    }
}
