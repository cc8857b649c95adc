// Stand-in for UnityEngine.Transform and RectTransform (the engine is not rebuilt here): parent/children and local/world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = new Vector3(1, 1, 1);
        internal List<Transform> ChildList = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 position
        {
            get
            {
                return _parent == null
                    ? _localPosition
                    : _parent.position + Quaternion.Rotate(_parent.rotation, Vector3.Scale(_parent.lossyScale, _localPosition));
            }
            set
            {
                _localPosition = _parent == null
                    ? value
                    : Vector3.Unscale(Quaternion.Rotate(Quaternion.Inverse(_parent.rotation), value - _parent.position), _parent.lossyScale);
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : Quaternion.Multiply(_parent.rotation, _localRotation); }
            set { _localRotation = _parent == null ? value : Quaternion.Multiply(Quaternion.Inverse(_parent.rotation), value); }
        }

        public Vector3 right
        {
            get { return Quaternion.Rotate(rotation, new Vector3(1, 0, 0)); }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent == _parent)
            {
                return;
            }
            var go = gameObject;
            var was = go.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            if (_parent != null)
            {
                _parent.ChildList.Remove(this);
                if (parent == null)
                {
                    go.Scene = _parent.gameObject.Root.Scene;
                }
            }
            _parent = parent;
            parent?.ChildList.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            go.ActivationChanged(was);
        }

        public IEnumerator GetEnumerator()
        {
            // The loop walks a copy of the child list taken at this call, so reparenting children
            // during a foreach does not skip any. In Unity, doing the same can skip some.
            return ChildList.ToArray().GetEnumerator();
        }

        internal void CopyLocal(Transform from)
        {
            _localPosition = from._localPosition;
            _localRotation = from._localRotation;
            _localScale = from._localScale;
        }

        internal void ReplaceWith(Transform next)
        {
            next.CopyLocal(this);
            next._parent = _parent;
            next.ChildList = ChildList;
            if (_parent != null)
            {
                _parent.ChildList[_parent.ChildList.IndexOf(this)] = next;
            }
            foreach (var child in ChildList)
            {
                child._parent = next;
            }
            Destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
