// Stand-in for the Unity engine: world shapes of colliders and the geometry the physics queries use
// (boxes, spheres and capsules; no physics solver).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A collider's shape in world space: a capsule (a sphere when A == B) or an oriented box.
    internal sealed class PhysicsShape
    {
        public bool IsBox;
        // capsule / sphere: segment A..B and radius R
        public Vector3 A, B;
        public float R;
        // box: centre C, unit axes U[i], half extents E[i]
        public Vector3 C;
        public Vector3[] U;
        public float[] E;

        public static PhysicsShape Capsule(Vector3 a, Vector3 b, float r)
        {
            return new PhysicsShape { A = a, B = b, R = r };
        }

        public static PhysicsShape Box(Vector3 c, Vector3[] u, float[] e)
        {
            return new PhysicsShape { IsBox = true, C = c, U = u, E = e };
        }

        public Bounds WorldBounds()
        {
            Vector3 min, max;
            MinMax(out min, out max);
            return new Bounds((min + max) * 0.5f, max - min);
        }

        public void MinMax(out Vector3 min, out Vector3 max)
        {
            if (IsBox)
            {
                Vector3 ext = new Vector3(0f, 0f, 0f);
                for (int i = 0; i < 3; i++)
                    ext = ext + PMath.Abs(U[i]) * E[i];
                min = C - ext;
                max = C + ext;
            }
            else
            {
                Vector3 r = new Vector3(R, R, R);
                min = PMath.Min(A, B) - r;
                max = PMath.Max(A, B) + r;
            }
        }

        // ---- box helpers ----
        public Vector3 ToLocal(Vector3 p)
        {
            Vector3 d = p - C;
            return new Vector3(PMath.Dot(d, U[0]), PMath.Dot(d, U[1]), PMath.Dot(d, U[2]));
        }

        public Vector3 FromLocal(Vector3 l)
        {
            return C + U[0] * l.x + U[1] * l.y + U[2] * l.z;
        }

        public Vector3 ClosestPointInBox(Vector3 p)
        {
            Vector3 l = ToLocal(p);
            l = new Vector3(PMath.Clamp(l.x, -E[0], E[0]), PMath.Clamp(l.y, -E[1], E[1]), PMath.Clamp(l.z, -E[2], E[2]));
            return FromLocal(l);
        }

        // Outward normal of the box at (or near, outside) a point.
        public Vector3 BoxNormalAt(Vector3 p)
        {
            Vector3 l = ToLocal(p);
            float[] lc = { l.x, l.y, l.z };
            Vector3 excess = new Vector3(0f, 0f, 0f);
            bool outside = false;
            for (int i = 0; i < 3; i++)
            {
                float ex = lc[i] - PMath.Clamp(lc[i], -E[i], E[i]);
                if (Math.Abs(ex) > 1e-5f) outside = true;
                excess = excess + U[i] * ex;
            }
            if (outside) return PMath.Normalize(excess);
            int best = 0;
            float bestGap = float.NegativeInfinity;
            for (int i = 0; i < 3; i++)
            {
                float gap = Math.Abs(lc[i]) - E[i];
                if (gap > bestGap) { bestGap = gap; best = i; }
            }
            return U[best] * (lc[best] >= 0f ? 1f : -1f);
        }

        // Signed distance from a point to the solid (negative inside) and the closest surface point.
        public float DistanceToPoint(Vector3 p, out Vector3 closest, out Vector3 normal)
        {
            if (IsBox)
            {
                Vector3 q = ClosestPointInBox(p);
                Vector3 d = p - q;
                float len = PMath.Length(d);
                if (len > 1e-6f)
                {
                    closest = q;
                    normal = d * (1f / len);
                    return len;
                }
                // inside: nearest face
                Vector3 l = ToLocal(p);
                float[] lc = { l.x, l.y, l.z };
                int best = 0;
                float bestDepth = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float depth = E[i] - Math.Abs(lc[i]);
                    if (depth < bestDepth) { bestDepth = depth; best = i; }
                }
                float sign = lc[best] >= 0f ? 1f : -1f;
                normal = U[best] * sign;
                closest = p + normal * bestDepth;
                return -bestDepth;
            }
            else
            {
                Vector3 s = PMath.ClosestOnSegment(A, B, p, out _);
                Vector3 d = p - s;
                float len = PMath.Length(d);
                normal = len > 1e-6f ? d * (1f / len) : PMath.AnyPerpendicular(B - A);
                closest = s + normal * R;
                return len - R;
            }
        }

        public Vector3 NormalAt(Vector3 p)
        {
            if (IsBox) return BoxNormalAt(p);
            Vector3 s = PMath.ClosestOnSegment(A, B, p, out _);
            Vector3 d = p - s;
            float len = PMath.Length(d);
            return len > 1e-6f ? d * (1f / len) : PMath.AnyPerpendicular(B - A);
        }
    }

    // Small vector helpers kept here so the physics code relies only on Vector3's fields and operators.
    internal static class PMath
    {
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
        public static float Length(Vector3 a) { return (float)Math.Sqrt(Dot(a, a)); }
        public static Vector3 Normalize(Vector3 a)
        {
            float l = Length(a);
            return l > 1e-9f ? a * (1f / l) : new Vector3(0f, 0f, 0f);
        }
        public static Vector3 Abs(Vector3 a) { return new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)); }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
        public static float Clamp(float v, float lo, float hi) { return v < lo ? lo : (v > hi ? hi : v); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float MaxComp(Vector3 a) { return Math.Max(a.x, Math.Max(a.y, a.z)); }
        public static Vector3 Unit(int axis)
        {
            return axis == 0 ? new Vector3(1f, 0f, 0f) : axis == 1 ? new Vector3(0f, 1f, 0f) : new Vector3(0f, 0f, 1f);
        }
        public static float Comp(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        public static Vector3 AnyPerpendicular(Vector3 axis)
        {
            Vector3 n = Normalize(axis);
            if (Dot(n, n) < 0.5f) return new Vector3(0f, 1f, 0f);
            Vector3 other = Math.Abs(n.y) < 0.9f ? new Vector3(0f, 1f, 0f) : new Vector3(1f, 0f, 0f);
            return Normalize(Cross(Cross(n, other), n));
        }

        public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p, out float t)
        {
            Vector3 ab = b - a;
            float len2 = Dot(ab, ab);
            t = len2 > 1e-12f ? Clamp(Dot(p - a, ab) / len2, 0f, 1f) : 0f;
            return a + ab * t;
        }

        // Closest points between segments p1..q1 and p2..q2.
        public static void ClosestSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Dot(d1, d1), e = Dot(d2, d2), f = Dot(d2, r);
            float s, t;
            const float eps = 1e-12f;
            if (a <= eps && e <= eps) { c1 = p1; c2 = p2; return; }
            if (a <= eps) { s = 0f; t = Clamp(f / e, 0f, 1f); }
            else
            {
                float c = Dot(d1, r);
                if (e <= eps) { t = 0f; s = Clamp(-c / a, 0f, 1f); }
                else
                {
                    float b = Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom > eps ? Clamp((b * f - c * e) / denom, 0f, 1f) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f) { t = 0f; s = Clamp(-c / a, 0f, 1f); }
                    else if (t > 1f) { t = 1f; s = Clamp((b - c) / a, 0f, 1f); }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        // Closest points between a segment and a box (distance to a convex set is convex along the segment).
        public static float SegmentBox(Vector3 a, Vector3 b, PhysicsShape box, out Vector3 onSegment, out Vector3 onBox)
        {
            float lo = 0f, hi = 1f;
            Vector3 ab = b - a;
            if (Dot(ab, ab) > 1e-12f)
            {
                for (int i = 0; i < 60 && hi - lo > 1e-6f; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    Vector3 p1 = a + ab * m1, p2 = a + ab * m2;
                    float d1 = SqrDist(p1, box.ClosestPointInBox(p1));
                    float d2 = SqrDist(p2, box.ClosestPointInBox(p2));
                    if (d1 <= d2) hi = m2; else lo = m1;
                }
            }
            float t = (lo + hi) * 0.5f;
            onSegment = a + ab * t;
            onBox = box.ClosestPointInBox(onSegment);
            return Length(onSegment - onBox);
        }

        public static float SqrDist(Vector3 a, Vector3 b) { Vector3 d = a - b; return Dot(d, d); }

        // ---- rays (dir is a unit vector); each returns the entering distance >= 0, or -1 ----
        public static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 oc = o - c;
            float b = Dot(oc, d);
            float cc = Dot(oc, oc) - r * r;
            float h = b * b - cc;
            if (h < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(h);
            return t >= 0f ? t : -1f;
        }

        public static float RayCapsule(Vector3 o, Vector3 d, Vector3 pa, Vector3 pb, float r)
        {
            float best = -1f;
            float t = RaySphere(o, d, pa, r);
            if (t >= 0f) best = t;
            Vector3 ba = pb - pa;
            float len = Length(ba);
            if (len > 1e-7f)
            {
                t = RaySphere(o, d, pb, r);
                if (t >= 0f && (best < 0f || t < best)) best = t;
                Vector3 w = ba * (1f / len);
                Vector3 oa = o - pa;
                Vector3 dp = d - w * Dot(d, w);
                Vector3 op = oa - w * Dot(oa, w);
                float a = Dot(dp, dp);
                if (a > 1e-12f)
                {
                    float b = Dot(dp, op);
                    float c = Dot(op, op) - r * r;
                    float h = b * b - a * c;
                    if (h >= 0f)
                    {
                        t = (-b - (float)Math.Sqrt(h)) / a;
                        if (t >= 0f)
                        {
                            float y = Dot(oa + d * t, w);
                            if (y >= 0f && y <= len && (best < 0f || t < best)) best = t;
                        }
                    }
                }
            }
            return best;
        }

        public static float RayBox(Vector3 o, Vector3 d, PhysicsShape box, float e0, float e1, float e2, out Vector3 normal)
        {
            normal = new Vector3(0f, 1f, 0f);
            Vector3 lo = box.ToLocal(o);
            Vector3 ld = new Vector3(Dot(d, box.U[0]), Dot(d, box.U[1]), Dot(d, box.U[2]));
            float[] oc = { lo.x, lo.y, lo.z };
            float[] dc = { ld.x, ld.y, ld.z };
            float[] ec = { e0, e1, e2 };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 1f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dc[i]) < 1e-9f)
                {
                    if (oc[i] < -ec[i] || oc[i] > ec[i]) return -1f;
                    continue;
                }
                float t1 = (-ec[i] - oc[i]) / dc[i];
                float t2 = (ec[i] - oc[i]) / dc[i];
                float s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1f;
            }
            if (axis < 0 || tmax < 0f || tmin < 0f) return -1f;
            normal = box.U[axis] * sign;
            return tmin;
        }

        // Ray against the box grown by a sphere of radius r (the box's Minkowski sum with the sphere).
        public static float RayRoundedBox(Vector3 o, Vector3 d, PhysicsShape box, float r)
        {
            Vector3 n;
            if (r <= 0f) return RayBox(o, d, box, box.E[0], box.E[1], box.E[2], out n);
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float t = RayBox(o, d, box, box.E[0] + (i == 0 ? r : 0f), box.E[1] + (i == 1 ? r : 0f), box.E[2] + (i == 2 ? r : 0f), out n);
                if (t >= 0f && (best < 0f || t < best)) best = t;
            }
            for (int i = 0; i < 3; i++)
            {
                int j = (i + 1) % 3, k = (i + 2) % 3;
                for (int sj = -1; sj <= 1; sj += 2)
                    for (int sk = -1; sk <= 1; sk += 2)
                    {
                        Vector3 mid = box.C + box.U[j] * (box.E[j] * sj) + box.U[k] * (box.E[k] * sk);
                        Vector3 ea = mid - box.U[i] * box.E[i], eb = mid + box.U[i] * box.E[i];
                        float t = RayCapsule(o, d, ea, eb, r);
                        if (t >= 0f && (best < 0f || t < best)) best = t;
                    }
            }
            return best;
        }

        // Cast a sphere (radius r, 0 for a ray) against a shape. Returns the travelled distance or -1;
        // a shape that already overlaps the start is not hit (as Unity).
        // Quick reject: does the ray (to maxDistance) pass within r of the shape's axis-aligned bounds?
        public static bool RayNearBounds(Vector3 o, Vector3 d, float r, float maxDistance, PhysicsShape s)
        {
            Vector3 min, max;
            s.MinMax(out min, out max);
            float tmin = 0f, tmax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float oi = Comp(o, i), di = Comp(d, i), lo = Comp(min, i) - r, hi = Comp(max, i) + r;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            return true;
        }

        public static float Cast(Vector3 o, Vector3 d, float r, PhysicsShape s, out Vector3 point, out Vector3 normal)
        {
            point = o; normal = new Vector3(0f, 1f, 0f);
            Vector3 cp, cn;
            if (s.DistanceToPoint(o, out cp, out cn) <= r) return -1f;
            float t;
            if (s.IsBox)
            {
                if (r <= 0f)
                {
                    t = RayBox(o, d, s, s.E[0], s.E[1], s.E[2], out normal);
                    if (t < 0f) return -1f;
                    point = o + d * t;
                    return t;
                }
                t = RayRoundedBox(o, d, s, r);
            }
            else t = RayCapsule(o, d, s.A, s.B, s.R + r);
            if (t < 0f) return -1f;
            Vector3 centre = o + d * t;
            s.DistanceToPoint(centre, out point, out normal);
            if (r <= 0f) point = centre;
            return t;
        }

        // Distance between two shapes (<= 0 when they overlap), with a contact point on b's surface and a
        // normal pointing from b toward a.
        public static float ShapeDistance(PhysicsShape a, PhysicsShape b, out Vector3 point, out Vector3 normal)
        {
            if (!a.IsBox && !b.IsBox)
            {
                Vector3 c1, c2;
                ClosestSegmentSegment(a.A, a.B, b.A, b.B, out c1, out c2);
                Vector3 v = c1 - c2;
                float len = Length(v);
                normal = len > 1e-6f ? v * (1f / len) : new Vector3(0f, 1f, 0f);
                point = c2 + normal * b.R;
                return len - a.R - b.R;
            }
            if (!a.IsBox && b.IsBox)
            {
                Vector3 onSeg, onBox;
                float len = SegmentBox(a.A, a.B, b, out onSeg, out onBox);
                if (len > 1e-6f)
                {
                    normal = (onSeg - onBox) * (1f / len);
                    point = onBox;
                    return len - a.R;
                }
                return b.DistanceToPoint(onSeg, out point, out normal) - a.R;
            }
            if (a.IsBox && !b.IsBox)
            {
                Vector3 p, n;
                float dist = ShapeDistance(b, a, out p, out n);
                // p lies on a (the box) and n points toward b: b's surface is dist further along n
                normal = n * -1f;
                point = p + n * dist;
                return dist;
            }
            return BoxBox(a, b, out point, out normal);
        }

        static float BoxBox(PhysicsShape a, PhysicsShape b, out Vector3 point, out Vector3 normal)
        {
            Vector3 T = a.C - b.C;
            float best = float.NegativeInfinity;
            Vector3 bestAxis = new Vector3(0f, 1f, 0f);
            var axes = new List<Vector3>(15);
            for (int i = 0; i < 3; i++) { axes.Add(a.U[i]); axes.Add(b.U[i]); }
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 c = Cross(a.U[i], b.U[j]);
                    float l = Length(c);
                    if (l > 1e-4f) axes.Add(c * (1f / l));
                }
            foreach (Vector3 L in axes)
            {
                float pa = 0f, pb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    pa += a.E[i] * Math.Abs(Dot(a.U[i], L));
                    pb += b.E[i] * Math.Abs(Dot(b.U[i], L));
                }
                float sep = Math.Abs(Dot(T, L)) - pa - pb;
                if (sep > best + 1e-6f)
                {
                    best = sep;
                    bestAxis = Dot(T, L) >= 0f ? L : L * -1f;
                }
            }
            normal = bestAxis;
            Vector3 onA = a.ClosestPointInBox(b.C);
            point = b.ClosestPointInBox(onA);
            return best;
        }
    }
}
