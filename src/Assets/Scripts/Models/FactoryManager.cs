/*
 * Holds one shared instance each of the item holder, item base and JSON message factories. Each is
 * created on the first read of its property and returned on every later read.
 */
using UnityEngine;
using Assets.Scripts.Models.Effects;

namespace Assets.Scripts.Models
{
    public class FactoryManager : MonoBehaviour 
    {

        /// <summary>
        /// Static, so all code shares one instance no matter how many FactoryManager components
        /// exist.
        /// </summary>
        static ItemHolderFactory _itemHolderFactory;

        public static ItemHolderFactory ItemHolderFactory 
        {
            get 
            {
                if(_itemHolderFactory == null)
                    _itemHolderFactory = new ItemHolderFactory();

                return _itemHolderFactory;
            }

        }

        static ItemBaseFactory _itemBaseFactory;
        public static ItemBaseFactory ItemBaseFactory 
        {
            get 
            {
                if(_itemBaseFactory == null)
                    _itemBaseFactory = new ItemBaseFactory();

                return _itemBaseFactory;
            }
        }

        static JsonMessageFactory _jsonMessageFactory;
        public static JsonMessageFactory JsonMessageFactory 
        {
            get 
            {
                if(_jsonMessageFactory == null)
                    _jsonMessageFactory = new JsonMessageFactory();

                return _jsonMessageFactory;
            }
        }
    }
}
