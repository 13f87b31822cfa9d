/*
 * Wraps a GameObject and keeps its Transform, exposed as root and Content. Destroy destroys the
 * object and clears Content, but root still holds the old Transform.
 */
using UnityEngine;


namespace Client.UIScript
{
    public class UIItem
    {
        public UIItem(GameObject gameObject)
        {
            this._gameObject = gameObject;
            this._root = gameObject.transform;
        }

        public Transform root
        {
            get
            {
                return this._root;
            }
        }

        public GameObject Content
        {
            get
            {
                return _gameObject;
            }
        }

        public virtual void Destroy()
        {
            GameObject.Destroy(this._gameObject);
            this._gameObject = null;
        }

        protected GameObject _gameObject;

        private Transform _root;
    }
}
