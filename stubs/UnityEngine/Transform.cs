// Stand-in for the Unity engine: transforms and the value types the scripts use. World position
// is the parent's position plus the local one; rotation and scale do not move children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>
        /// Kept apart from rotation: Rotate changes only this field and never rotation, while in
        /// Unity both describe one orientation.
        /// </summary>
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent != null)
                parent.children.Remove(this);
            else
                PlayerLoop.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
            else if (!gameObject.destroyed)
                PlayerLoop.roots.Add(gameObject);
            if (worldPositionStays)
                position = world;
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }

        public void Translate(Vector3 translation)
        {
            // Moves along the world axes, ignoring the object's rotation; Unity's Translate moves
            // along the object's own axes by default.
            localPosition += translation;
        }

        internal override Component Clone()
        {
            var t = (Transform)base.Clone();
            t.parent = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // This is the local x and y in this stub; Unity measures it from the anchors'
            // reference point to the pivot.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    [Serializable]
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>
        /// Both ends are included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second per frame; in Unity it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static float time { get; internal set; }
    }
}
