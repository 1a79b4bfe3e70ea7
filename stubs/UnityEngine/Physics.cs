// Stand-in for Unity 4's engine physics (UnityEngine.Rigidbody, Collider, BoxCollider, SphereCollider, Physics): axis-aligned bounds, velocity moves, trigger overlaps (stepped in Engine.cs) between layers the collision matrix lets meet; no gravity, no collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        internal Vector3 m_Velocity;
        Vector3 m_AngularVelocity;
        bool m_IsKinematic;
        [NonSerialized] internal bool m_Sleeping;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        public void Sleep() { m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; m_Sleeping = true; }
    }

    public abstract class Collider : Component
    {
        bool m_Enabled = true, m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // World axis-aligned box: the transform's position plus the scaled center; rotation ignored.
        public abstract Bounds bounds { get; }
        internal Vector3 WorldCenter(Vector3 center) { return transform.position + Vector3.Scale(center, transform.lossyScale); }
        internal Vector3 AbsScale { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public sealed class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero, m_Size = Vector3.one;
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return new Bounds(WorldCenter(m_Center), Vector3.Scale(m_Size, AbsScale)); } }
    }

    public sealed class SphereCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        float m_Radius = 0.5f;
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public override Bounds bounds
        {
            get
            {
                Vector3 s = AbsScale;
                float r = m_Radius * Mathf.Max(s.x, s.y, s.z);
                return new Bounds(WorldCenter(m_Center), new Vector3(r, r, r) * 2f);
            }
        }
    }

    public static class Physics
    {
        // The project's layer collision matrix (Unity keeps it in the physics settings): pairs of
        // layers whose colliders never meet, so no trigger message passes between them.
        static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) s_IgnoredLayers.Add(LayerPair(layer1, layer2));
            else s_IgnoredLayers.Remove(LayerPair(layer1, layer2));
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_IgnoredLayers.Contains(LayerPair(layer1, layer2)); }
        internal static void ResetLayerCollisions() { s_IgnoredLayers.Clear(); }
        static int LayerPair(int a, int b) { return a < b ? a * 32 + b : b * 32 + a; }

        // Enabled colliders on active scene objects whose bounds meet the sphere and whose layer is in the mask.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> r = new List<Collider>();
            foreach (Component c in Engine.s_Components)
            {
                Collider col = c as Collider;
                if ((object)col == null || !Engine.IsLiveCollider(col) || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
                if (col.bounds.SqrDistance(position) <= radius * radius) r.Add(col);
            }
            return r.ToArray();
        }
    }
}
