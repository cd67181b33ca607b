// Stand-in for the Unity engine: the physics answers (queries against collider shapes), the character
// controller's sweep and the fixed step (plain rigidbody motion, trigger and collision messages). No solver.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        const float ContactOffset = 0.01f;   // shapes this close count as touching (Unity's default contact offset)
        const float Skin = 0.01f;            // gap a character controller keeps from what stops it

#pragma warning disable CA2255 // a module initializer in a library is what registers the hook
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            Engine.FixedStepHooks += FixedStep;
            Engine.FrameStartHooks += SyncControllers;
            Engine.ResetHooks += Reset;
        }

        static void SyncControllers()
        {
            foreach (CharacterController cc in Object.FindObjectsOfType<CharacterController>())
            {
                cc.simPosition = cc.transform.position;
                cc.hasSimPosition = true;
            }
        }

        static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
            lastBodyPos.Clear();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Physics.queriesHitTriggers = true;
        }

        // ---------------------------------------------------------------- shapes

        // World length of each local unit axis at a local point (the transform's lossy scale there).
        internal static Vector3 AxisScales(Transform t, Vector3 local)
        {
            Vector3 o = t.TransformPoint(local);
            return new Vector3(
                PMath.Length(t.TransformPoint(local + new Vector3(1f, 0f, 0f)) - o),
                PMath.Length(t.TransformPoint(local + new Vector3(0f, 1f, 0f)) - o),
                PMath.Length(t.TransformPoint(local + new Vector3(0f, 0f, 1f)) - o));
        }

        internal static PhysicsShape BoxShape(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 c = t.TransformPoint(center);
            Quaternion rot = t.rotation;
            var u = new Vector3[3];
            var e = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 unit = PMath.Unit(i);
                Vector3 axis = t.TransformPoint(center + unit) - c;
                float scale = PMath.Length(axis);
                u[i] = scale > 1e-9f ? axis * (1f / scale) : PMath.Normalize(rot * unit);
                e[i] = Math.Abs(PMath.Comp(size, i)) * 0.5f * scale;
            }
            return PhysicsShape.Box(c, u, e);
        }

        internal static PhysicsShape CapsuleShape(Vector3 c, Vector3 axisVec, Vector3 scales, int axis, float radius, float height)
        {
            float other = 0f;
            for (int i = 0; i < 3; i++)
                if (i != axis) other = Math.Max(other, PMath.Comp(scales, i));
            float r = Math.Abs(radius) * other;
            float half = Math.Max(Math.Abs(height) * 0.5f * PMath.Comp(scales, axis) - r, 0f);
            Vector3 dir = PMath.Normalize(axisVec);
            if (PMath.Dot(dir, dir) < 0.5f) dir = new Vector3(0f, 1f, 0f);
            return PhysicsShape.Capsule(c - dir * half, c + dir * half, r);
        }

        static readonly ConditionalWeakTable<Vector3[], Tuple<Vector3, Vector3>> meshBoundsCache = new ConditionalWeakTable<Vector3[], Tuple<Vector3, Vector3>>();

        internal static bool MeshBounds(Mesh mesh, out Vector3 centre, out Vector3 size)
        {
            centre = new Vector3(0f, 0f, 0f);
            size = new Vector3(0f, 0f, 0f);
            Vector3[] verts = mesh != null ? mesh.vertices : null;
            if (verts == null || verts.Length == 0) return false;
            Tuple<Vector3, Vector3> cached;
            if (!meshBoundsCache.TryGetValue(verts, out cached))
            {
                Vector3 min = verts[0], max = verts[0];
                foreach (Vector3 v in verts) { min = PMath.Min(min, v); max = PMath.Max(max, v); }
                cached = Tuple.Create((min + max) * 0.5f, max - min);
                meshBoundsCache.AddOrUpdate(verts, cached);
            }
            centre = cached.Item1;
            size = cached.Item2;
            return true;
        }

        // ---------------------------------------------------------------- scene colliders

        internal static bool IsLive(Collider c)
        {
            return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        }

        static bool IsLive(Rigidbody rb)
        {
            return rb != null && rb.gameObject != null && rb.gameObject.activeInHierarchy;
        }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            Collider[] all = Object.FindObjectsOfType<Collider>();
            if (all == null) return list;
            foreach (Collider c in all)
                if (IsLive(c)) list.Add(c);
            return list;
        }

        static bool InMask(Collider c, int layerMask)
        {
            int layer = c.gameObject.layer;
            return layer >= 0 && layer < 32 && ((1 << layer) & layerMask) != 0;
        }

        static bool HitsTriggers(QueryTriggerInteraction q)
        {
            return q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && Physics.queriesHitTriggers);
        }

        // ---------------------------------------------------------------- ignored pairs

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b)
            {
                return (ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2))
                    || (ReferenceEquals(a.Item1, b.Item2) && ReferenceEquals(a.Item2, b.Item1));
            }
            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(new PairComparer());

        internal static void SetIgnore(Collider a, Collider b, bool ignore)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return;
            if (ignore) ignored.Add((a, b)); else ignored.Remove((a, b));
        }

        internal static bool IsIgnored(Collider a, Collider b)
        {
            return ignored.Count > 0 && ignored.Contains((a, b));
        }

        // ---------------------------------------------------------------- queries

        internal static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = PMath.Normalize(direction);
            if (PMath.Dot(dir, dir) < 0.5f || maxDistance < 0f || float.IsNaN(maxDistance)) return hits;
            bool triggers = HitsTriggers(q);
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask) || (c.isTrigger && !triggers)) continue;
                Vector3 point, normal;
                PhysicsShape shape = c.WorldShape();
                if (!PMath.RayNearBounds(origin, dir, Math.Max(radius, 0f) + 1e-4f, maxDistance, shape)) continue;
                float t = PMath.Cast(origin, dir, Math.Max(radius, 0f), shape, out point, out normal);
                if (t < 0f || t > maxDistance) continue;
                hits.Add(new RaycastHit(c, point, normal, t));
            }
            // Unity promises no order for the hits of RaycastAll and its sphere-cast kin, but this
            // stub always returns them nearest first. An order seen here is therefore not one the
            // engine keeps.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        internal static bool CastFirst(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q, out RaycastHit hit)
        {
            List<RaycastHit> hits = CastAll(origin, direction, radius, maxDistance, layerMask, q);
            hit = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        internal static List<Collider> OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q)
        {
            var result = new List<Collider>();
            bool triggers = HitsTriggers(q);
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask) || (c.isTrigger && !triggers)) continue;
                Vector3 p, n;
                if (c.WorldShape().DistanceToPoint(position, out p, out n) <= radius) result.Add(c);
            }
            return result;
        }

        // ---------------------------------------------------------------- character controller

        static bool IsInHierarchyOf(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        // Solid colliders a controller can bump into: not triggers, not its own hierarchy, not ignored.
        static List<KeyValuePair<Collider, PhysicsShape>> Obstacles(CharacterController cc)
        {
            var list = new List<KeyValuePair<Collider, PhysicsShape>>();
            foreach (Collider c in LiveColliders())
            {
                if (c.isTrigger || ReferenceEquals(c, cc) || IsInHierarchyOf(c.transform, cc.transform) || IsIgnored(cc, c)) continue;
                list.Add(new KeyValuePair<Collider, PhysicsShape>(c, c.WorldShape()));
            }
            return list;
        }

        // Centres of spheres (of the capsule's radius) that cover the capsule, bottom first.
        static List<Vector3> CapsuleSamples(PhysicsShape capsule)
        {
            var pts = new List<Vector3>();
            float len = PMath.Length(capsule.B - capsule.A);
            int n = capsule.R > 1e-4f ? (int)Math.Ceiling(len / capsule.R) : 1;
            if (n < 1) n = 1;
            for (int k = 0; k <= n; k++) pts.Add(capsule.A + (capsule.B - capsule.A) * (k / (float)n));
            return pts;
        }

        // Sweeps the controller's capsule; returns the distance to the first solid hit (or -1).
        static float Sweep(PhysicsShape capsule, Vector3 dir, float distance, List<KeyValuePair<Collider, PhysicsShape>> obstacles, out Vector3 hitNormal)
        {
            hitNormal = new Vector3(0f, 1f, 0f);
            float best = -1f;
            List<Vector3> samples = CapsuleSamples(capsule);
            foreach (var ob in obstacles)
            {
                foreach (Vector3 s in samples)
                {
                    if (!PMath.RayNearBounds(s, dir, capsule.R + 1e-4f, distance, ob.Value)) continue;
                    Vector3 p, n;
                    float t = PMath.Cast(s, dir, capsule.R, ob.Value, out p, out n);
                    if (t >= 0f && t <= distance && (best < 0f || t < best))
                    {
                        best = t;
                        hitNormal = n;
                    }
                }
            }
            return best;
        }

        static CollisionFlags Classify(Vector3 normal, float minGroundNormalY)
        {
            if (normal.y >= minGroundNormalY) return CollisionFlags.Below;
            if (normal.y <= -minGroundNormalY) return CollisionFlags.Above;
            return CollisionFlags.Sides;
        }

        /// <summary>
        /// Unity's Move does several things this stub skips. It steps up ledges lower than
        /// stepOffset, keeps the controller's own skinWidth, ignores moves shorter than
        /// minMoveDistance and calls OnControllerColliderHit for each hit. This stub reads only
        /// slopeLimit, keeps the fixed Skin gap, climbs nothing and sends no hit callback.
        /// </summary>
        internal static CollisionFlags MoveController(CharacterController cc, Vector3 motion)
        {
            if (!IsLive(cc)) return CollisionFlags.None;
            Transform tr = cc.transform;
            if (cc.hasSimPosition) tr.position = cc.simPosition;
            Vector3 start = tr.position;
            CollisionFlags flags = CollisionFlags.None;
            float minGroundY = (float)Math.Cos(PMath.Clamp(cc.slopeLimit, 0f, 89f) * Math.PI / 180.0) - 0.01f;
            if (minGroundY < 0.05f) minGroundY = 0.05f;
            List<KeyValuePair<Collider, PhysicsShape>> obstacles = Obstacles(cc);

            // push out of shallow overlaps (a shape holding a sphere's centre is not an obstacle)
            for (int pass = 0; pass < 2; pass++)
            {
                PhysicsShape cap = cc.WorldShape();
                Vector3 push = new Vector3(0f, 0f, 0f);
                foreach (var ob in obstacles)
                    foreach (Vector3 s in CapsuleSamples(cap))
                    {
                        if (!PMath.RayNearBounds(s, new Vector3(0f, 1f, 0f), cap.R, 0f, ob.Value)) continue;
                        Vector3 p, n;
                        float d = ob.Value.DistanceToPoint(s, out p, out n);
                        if (d > 0f && d < cap.R - 1e-4f)
                        {
                            Vector3 want = n * (cap.R - d + Skin * 0.5f);
                            if (PMath.Dot(want, n) > PMath.Dot(push, n)) push = push + n * (PMath.Dot(want, n) - PMath.Dot(push, n));
                        }
                    }
                if (PMath.Dot(push, push) < 1e-12f) break;
                tr.position = tr.position + push;
            }

            Vector3 remaining = motion;
            for (int iter = 0; iter < 4; iter++)
            {
                float dist = PMath.Length(remaining);
                if (dist < 1e-6f) break;
                Vector3 dir = remaining * (1f / dist);
                Vector3 normal;
                float t = Sweep(cc.WorldShape(), dir, dist + Skin, obstacles, out normal);
                if (t < 0f)
                {
                    tr.position = tr.position + remaining;
                    break;
                }
                float travel = Math.Max(t - Skin, 0f);
                if (travel > dist) travel = dist;
                tr.position = tr.position + dir * travel;
                CollisionFlags hitFlag = Classify(normal, minGroundY);
                flags |= hitFlag;
                Vector3 rest = remaining - dir * travel;
                if (hitFlag == CollisionFlags.Below)
                    rest = new Vector3(rest.x, 0f, rest.z);           // no sliding down walkable ground
                float into = PMath.Dot(rest, normal);
                if (into < 0f) rest = rest - normal * into;           // slide along what stopped it
                remaining = rest;
            }

            // something solid just below counts as ground when not moving up
            if ((flags & CollisionFlags.Below) == 0 && motion.y <= 0f)
            {
                Vector3 normal;
                // Unity sets isGrounded only from what the last Move touched. This stub also
                // counts walkable ground within about 0.04 below the capsule (2 × 0.01 + 0.02), as
                // long as the motion was not upward. A controller hovering slightly above a floor
                // therefore reports grounded here.
                float probe = Skin * 2f + 0.02f;
                float t = Sweep(cc.WorldShape(), new Vector3(0f, -1f, 0f), probe, obstacles, out normal);
                if (t >= 0f && normal.y >= minGroundY) flags |= CollisionFlags.Below;
            }

            cc.collisionFlags = flags;
            cc.isGrounded = (flags & CollisionFlags.Below) != 0;
            float dt = Time.deltaTime;
            cc.velocity = dt > 0f ? (tr.position - start) * (1f / dt) : new Vector3(0f, 0f, 0f);
            cc.simPosition = tr.position;
            cc.hasSimPosition = true;
            return flags;
        }

        // ---------------------------------------------------------------- fixed step

        sealed class Contact
        {
            public Collider A, B;
            public bool Trigger;
            public Vector3 Point, Normal;    // normal points from B toward A
        }

        static readonly Dictionary<(Collider, Collider), Contact> contacts = new Dictionary<(Collider, Collider), Contact>(new PairComparer());

        static float FixedDelta()
        {
            float dt = Time.fixedDeltaTime;
            return dt > 0f ? dt : 0.02f;
        }

        static void FixedStep()
        {
            float dt = FixedDelta();
            SyncControllers();   // the step syncs moved transforms into physics
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            if (bodies != null && bodies.Length > 0)
            {
                List<Entry> scene = null;
                foreach (Rigidbody rb in bodies)
                    if (IsLive(rb) && !rb.isKinematic)
                    {
                        if (scene == null) scene = Entries();
                        Integrate(rb, dt, scene);
                    }
            }
            UpdateContacts();
        }

        static Vector3 Freeze(Vector3 v, RigidbodyConstraints c, RigidbodyConstraints fx, RigidbodyConstraints fy, RigidbodyConstraints fz)
        {
            return new Vector3((c & fx) != 0 ? 0f : v.x, (c & fy) != 0 ? 0f : v.y, (c & fz) != 0 ? 0f : v.z);
        }

        /// <summary>
        /// Unlike Unity's solver, the landing check below is the only collision response. Walls and
        /// ceilings never stop a body, bodies never push one another, and mass, sleeping and
        /// interpolation are never read.
        /// </summary>
        static void Integrate(Rigidbody rb, float dt, List<Entry> scene)
        {
            Vector3 v = rb.velocity + rb.pendingVelocity + rb.pendingAcceleration * dt;
            if (rb.useGravity) v = v + Physics.gravity * dt;
            if (rb.drag > 0f) v = v * Math.Max(0f, 1f - rb.drag * dt);
            Vector3 w = rb.angularVelocity + rb.pendingAngularVelocity + rb.pendingAngularAcceleration * dt;
            if (rb.angularDrag > 0f) w = w * Math.Max(0f, 1f - rb.angularDrag * dt);
            rb.ClearPending();
            RigidbodyConstraints c = rb.constraints;
            v = Freeze(v, c, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            w = Freeze(w, c, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);

            Transform tr = rb.transform;
            Vector3 step = v * dt;
            rb.impactVelocity = v;

            // don't sink through the top of a solid collider below
            List<Collider> own = BodyColliders(rb);
            if (step.y < 0f && own.Count > 0)
            {
                Vector3 min, max;
                BodyBox(own, out min, out max);
                float prevBottom = min.y, newBottom = min.y + step.y;
                float land = float.NegativeInfinity;
                foreach (Entry e in scene)
                {
                    Collider other = e.Col;
                    if (other.isTrigger || ReferenceEquals(e.Body, rb) || own.Contains(other) || IgnoredWithAny(own, other)) continue;
                    Vector3 omin = e.Min, omax = e.Max;
                    // A falling body rests on the top of the other collider's world bounds, tested
                    // as boxes in x and z. A sphere, capsule or tilted box below therefore acts as
                    // its bounding box here, not as its true surface as in Unity.
                    if (omax.y > prevBottom + 1e-3f || omax.y < newBottom) continue;
                    if (min.x + step.x >= omax.x || max.x + step.x <= omin.x || min.z + step.z >= omax.z || max.z + step.z <= omin.z) continue;
                    if (omax.y > land) land = omax.y;
                }
                if (!float.IsNegativeInfinity(land))
                {
                    step = new Vector3(step.x, land - prevBottom, step.z);
                    v = new Vector3(v.x, 0f, v.z);
                    // ground friction
                    float speed = (float)Math.Sqrt(v.x * v.x + v.z * v.z);
                    if (speed > 0f)
                    {
                        // Friction uses a fixed coefficient of 0.6, equal to Unity's default
                        // material, and ignores any physic material on either collider, which
                        // Unity would combine. With gravity 9.81 and dt 0.02, a body loses about
                        // 0.118 of horizontal speed per grounded step.
                        float slow = Math.Max(0f, speed - 0.6f * Math.Abs(Physics.gravity.y) * dt) / speed;
                        v = new Vector3(v.x * slow, 0f, v.z * slow);
                    }
                }
            }
            rb.velocity = v;
            rb.angularVelocity = w;
            tr.position = tr.position + step;
            float angle = PMath.Length(w) * dt;
            if (angle > 1e-7f)
                tr.rotation = Quaternion.AngleAxis(angle * (180f / (float)Math.PI), w * (1f / PMath.Length(w))) * tr.rotation;
        }

        static List<Collider> BodyColliders(Rigidbody rb)
        {
            var list = new List<Collider>();
            Collider[] cs = rb.GetComponentsInChildren<Collider>();
            if (cs == null) return list;
            foreach (Collider c in cs)
                if (IsLive(c) && !c.isTrigger && ReferenceEquals(c.attachedRigidbody, rb)) list.Add(c);
            return list;
        }

        static void BodyBox(List<Collider> cs, out Vector3 min, out Vector3 max)
        {
            cs[0].WorldShape().MinMax(out min, out max);
            for (int i = 1; i < cs.Count; i++)
            {
                Vector3 a, b;
                cs[i].WorldShape().MinMax(out a, out b);
                min = PMath.Min(min, a);
                max = PMath.Max(max, b);
            }
        }

        static bool IgnoredWithAny(List<Collider> own, Collider other)
        {
            if (ignored.Count == 0) return false;
            foreach (Collider c in own)
                if (IsIgnored(c, other)) return true;
            return false;
        }

        sealed class Entry
        {
            public Collider Col;
            public PhysicsShape Shape;
            public Vector3 Min, Max;
            public Rigidbody Body;
        }

        static List<Entry> Entries()
        {
            var entries = new List<Entry>();
            foreach (Collider c in LiveColliders())
            {
                var e = new Entry { Col = c, Shape = c.WorldShape(), Body = c.attachedRigidbody };
                e.Shape.MinMax(out e.Min, out e.Max);
                entries.Add(e);
            }
            return entries;
        }

        static void UpdateContacts()
        {
            List<Entry> entries = Entries();
            entries.Sort((a, b) => a.Min.x.CompareTo(b.Min.x));

            var now = new Dictionary<(Collider, Collider), Contact>(new PairComparer());
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry b = entries[j];
                    if (b.Min.x > a.Max.x + ContactOffset) break;
                    if (b.Min.y > a.Max.y + ContactOffset || a.Min.y > b.Max.y + ContactOffset
                        || b.Min.z > a.Max.z + ContactOffset || a.Min.z > b.Max.z + ContactOffset) continue;
                    bool trigger = a.Col.isTrigger || b.Col.isTrigger;
                    if (ReferenceEquals(a.Col.gameObject, b.Col.gameObject)) continue;
                    if (a.Body != null && ReferenceEquals(a.Body, b.Body)) continue;
                    if (IsIgnored(a.Col, b.Col)) continue;
                    if (trigger)
                    {
                        bool bodyA = a.Body != null || a.Col is CharacterController;
                        bool bodyB = b.Body != null || b.Col is CharacterController;
                        if (!bodyA && !bodyB) continue;
                    }
                    else
                    {
                        bool dynA = a.Body != null && !a.Body.isKinematic;
                        bool dynB = b.Body != null && !b.Body.isKinematic;
                        if (!dynA && !dynB) continue;
                    }
                    Vector3 point, normal;
                    float d = PMath.ShapeDistance(a.Shape, b.Shape, out point, out normal);
                    if (d > ContactOffset) continue;
                    // the point midway between the two surfaces along the normal
                    now[(a.Col, b.Col)] = new Contact { A = a.Col, B = b.Col, Trigger = trigger, Point = point + normal * (d * 0.5f), Normal = normal };
                }
            }

            SweptContacts(entries, now);

            var ended = new List<Contact>();
            foreach (var kv in contacts)
            {
                Contact old = kv.Value;
                Contact cur;
                if (!now.TryGetValue(kv.Key, out cur) || cur.Trigger != old.Trigger) ended.Add(old);
            }
            var started = new List<Contact>();
            var stayed = new List<Contact>();
            foreach (var kv in now)
            {
                Contact old;
                if (contacts.TryGetValue(kv.Key, out old) && old.Trigger == kv.Value.Trigger) stayed.Add(kv.Value);
                else started.Add(kv.Value);
            }
            contacts.Clear();
            foreach (var kv in now) contacts[kv.Key] = kv.Value;

            foreach (Contact c in ended) Dispatch(c, c.Trigger ? "OnTriggerExit" : "OnCollisionExit");
            foreach (Contact c in started) Dispatch(c, c.Trigger ? "OnTriggerEnter" : "OnCollisionEnter");
            foreach (Contact c in stayed) Dispatch(c, c.Trigger ? "OnTriggerStay" : "OnCollisionStay");
        }

        // Where each moving (non-kinematic) body was at the last fixed step.
        static readonly Dictionary<Rigidbody, Vector3> lastBodyPos = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
        const float MaxSweep = 5f;   // a longer jump is a teleport, not a flight

        // A body that moved further than its own size since the last step also meets the first solid collider
        // on its way (so a fast projectile can't pass through a thin wall between two steps).
        static void SweptContacts(List<Entry> entries, Dictionary<(Collider, Collider), Contact> now)
        {
            var seen = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
            foreach (Entry e in entries)
            {
                Rigidbody body = e.Body;
                if (body == null || body.isKinematic || e.Col.isTrigger) continue;
                Vector3 pos;
                if (!seen.TryGetValue(body, out pos)) { pos = body.transform.position; seen[body] = pos; }
                Vector3 prev;
                if (!lastBodyPos.TryGetValue(body, out prev)) continue;
                Vector3 delta = pos - prev;
                float dist = PMath.Length(delta);
                float radius = e.Shape.IsBox ? Math.Min(e.Shape.E[0], Math.Min(e.Shape.E[1], e.Shape.E[2])) : e.Shape.R;
                // A fast body found here gets only the collision messages. Its position and
                // velocity stay unchanged, so it still ends past the wall. The body's collision
                // detection mode is never read, whereas in Unity a discrete body would pass
                // through unreported and a continuous one would be stopped.
                if (dist <= radius || dist > MaxSweep) continue;
                Vector3 dir = delta * (1f / dist);
                Vector3 from = (e.Shape.IsBox ? e.Shape.C : (e.Shape.A + e.Shape.B) * 0.5f) - delta;
                Entry best = null;
                float bestT = -1f;
                Vector3 bestPoint = from, bestNormal = dir;
                foreach (Entry o in entries)
                {
                    if (o.Col.isTrigger || ReferenceEquals(o.Body, body) || ReferenceEquals(o.Col.gameObject, e.Col.gameObject)) continue;
                    if (IsIgnored(e.Col, o.Col) || now.ContainsKey((e.Col, o.Col))) continue;
                    if (!PMath.RayNearBounds(from, dir, radius + 1e-4f, dist, o.Shape)) continue;
                    Vector3 p, n;
                    float t = PMath.Cast(from, dir, radius, o.Shape, out p, out n);
                    if (t >= 0f && t <= dist && (bestT < 0f || t < bestT)) { bestT = t; best = o; bestPoint = p; bestNormal = n; }
                }
                if (best != null)
                    now[(e.Col, best.Col)] = new Contact { A = e.Col, B = best.Col, Trigger = false, Point = bestPoint, Normal = bestNormal };
            }
            lastBodyPos.Clear();
            foreach (var kv in seen) lastBodyPos[kv.Key] = kv.Value;
        }

        static void Dispatch(Contact c, string message)
        {
            if (c.Trigger)
            {
                SendTo(c.A, message, c.B);
                SendTo(c.B, message, c.A);
            }
            else
            {
                SendTo(c.A, message, MakeCollision(c.A, c.B, c.Point, c.Normal));
                SendTo(c.B, message, MakeCollision(c.B, c.A, c.Point, c.Normal * -1f));
            }
        }

        static Vector3 VelocityOf(Collider c)
        {
            CharacterController cc = c as CharacterController;
            if (cc != null) return cc.velocity;
            Rigidbody rb = c.attachedRigidbody;
            return rb != null && !rb.isKinematic ? rb.impactVelocity : new Vector3(0f, 0f, 0f);
        }

        static Collision MakeCollision(Collider self, Collider other, Vector3 point, Vector3 normal)
        {
            var col = new Collision();
            col.collider = other;
            col.rigidbody = ReferenceEquals(other, null) || other == null ? null : other.attachedRigidbody;
            col.contacts = new[] { new ContactPoint(point, normal, self, other) };
            if (self != null && other != null) col.relativeVelocity = VelocityOf(other) - VelocityOf(self);
            return col;
        }

        // Messages go to the collider's object and, for a collider under a rigidbody, to the rigidbody's object.
        static void SendTo(Collider c, string message, object arg)
        {
            if (c == null) return;
            GameObject go = c.gameObject;
            if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != null && !ReferenceEquals(rb.gameObject, go) && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
