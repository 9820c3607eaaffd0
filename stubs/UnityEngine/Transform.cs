// Stand-in for the Unity engine: the transform hierarchy with local and world placement.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get
            {
                return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scaled = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 scale = parent.lossyScale;
                localPosition = new Vector3(scaled.x / scale.x, scaled.y / scale.y, scaled.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return parent == null ? localRotation : parent.rotation * localRotation;
            }
            set
            {
                localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
            }
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Matches only a direct child by exact name; Unity's Transform.Find also takes a
        /// slash-separated path to deeper children.
        /// </summary>
        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);

        /// <summary>
        /// Moves the transform under parent, or to the scene's root for null, keeping its local values.
        /// </summary>
        public void SetParent(Transform parent)
        {
            // Keeping local values differs from Unity, whose SetParent(parent) keeps the world
            // position by default.
            if (this.parent == null)
            {
                Engine.Roots.Remove(gameObject);
            }
            else
            {
                this.parent.children.Remove(this);
            }
            this.parent = parent;
            if (parent == null)
            {
                Engine.Roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        /// <summary>
        /// Turns the transform by angle degrees about the axis through the world point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public class RectTransform : Transform
    {
    }
}
