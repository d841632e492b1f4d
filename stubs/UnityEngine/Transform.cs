// Stand-in for the Unity engine's Transform: position and scale through the parents; rotation is kept, not applied.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Setting parent keeps the world position, moves the object between the parent's Children and
    /// the root list, and reapplies activity through Refresh.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                if (_parent != null) _parent.Children.Remove(this);
                else GameObject.Roots.Remove(gameObject);
                _parent = value;
                if (_parent != null) _parent.Children.Add(this);
                else GameObject.Roots.Add(gameObject);
                position = world;
                gameObject.Refresh();
            }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = _parent.lossyScale;
                Vector3 offset = value - _parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }
    }
}
