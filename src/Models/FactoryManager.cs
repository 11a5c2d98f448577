/*
 * Gives shared access to three factories through static properties, each creating its single
 * instance on first read and returning that same instance afterwards. Because the fields are
 * static, the instances belong to the type, not to any FactoryManager component placed in a scene.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class FactoryManager : MonoBehaviour
    {
        private static ItemHolderFactory _itemHolderFactory;
        public static ItemHolderFactory ItemHolderFactory
        {
            get
            {
                if (_itemHolderFactory == null)
                {
                    _itemHolderFactory = new ItemHolderFactory();
                }
                return _itemHolderFactory;
            }
        }

        private static ItemBaseFactory _itemBaseFactory;
        public static ItemBaseFactory ItemBaseFactory
        {
            get
            {
                if (_itemBaseFactory == null)
                {
                    _itemBaseFactory = new ItemBaseFactory();
                }
                return _itemBaseFactory;
            }
        }

        private static JsonMessageFactory _jsonMessageFactory;
        public static JsonMessageFactory JsonMessageFactory
        {
            get
            {
                if (_jsonMessageFactory == null)
                {
                    _jsonMessageFactory = new JsonMessageFactory();
                }
                return _jsonMessageFactory;
            }
        }
    }
}
