// Stand-in for the Unity engine: navigation. There is no navigation mesh: the ground counts as open everywhere,
// paths are straight lines, and an agent walks straight toward its destination each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.AI
{
    public class NavMesh
    {
        public const int AllAreas = -1;

        // The ground is open: the nearest point on the mesh is the point itself.
        public static bool SamplePosition(UnityEngine.Vector3 sourcePosition, out UnityEngine.AI.NavMeshHit hit, float maxDistance, int areaMask)
        {
            // This stub always succeeds and returns the source point itself, while Unity returns
            // false when no mesh lies within maxDistance.
            hit = new NavMeshHit { position = sourcePosition, normal = new Vector3(0f, 1f, 0f), distance = 0f, hit = true };
            return true;
        }
    }

    public class NavMeshAgent : UnityEngine.Behaviour
    {
        private Vector3 _destination;
        private bool _hasPath;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public UnityEngine.Vector3 velocity { get; set; }
        /// <summary>
        /// Here this is true whenever the agent is enabled and active. In Unity the agent must also
        /// stand on a baked mesh.
        /// </summary>
        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
        public bool hasPath { get { return _hasPath; } }

        public UnityEngine.Vector3 destination
        {
            get { return _hasPath ? _destination : transform.position; }
            set { SetDestination(value); }
        }

        public UnityEngine.AI.NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
            set { }
        }

        // Straight-line distance left to the destination (0 without a path).
        public float remainingDistance
        {
            get { return _hasPath ? PMath.Length(_destination - transform.position) : 0f; }
            set { }
        }

        // As Unity, an agent that is disabled (off the mesh) takes no destination.
        public bool SetDestination(UnityEngine.Vector3 target)
        {
            if (!isOnNavMesh) return false;
            _destination = target;
            _hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
            velocity = new Vector3(0f, 0f, 0f);
        }

        public bool Warp(UnityEngine.Vector3 newPosition)
        {
            transform.position = newPosition;
            _hasPath = false;
            velocity = new Vector3(0f, 0f, 0f);
            return true;
        }

        public bool CalculatePath(UnityEngine.Vector3 targetPosition, UnityEngine.AI.NavMeshPath path)
        {
            if (path == null) return false;
            // The path is always two corners in a straight line here, where Unity routes it along
            // the mesh around obstacles.
            path.Set(transform.position, targetPosition);
            return true;
        }


        // ---- the frame step (Engine.FrameHooks) ----
#pragma warning disable CA2255 // a module initializer in a library is what registers the hook
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            Engine.FrameHooks += StepAll;
        }

        static void StepAll()
        {
            NavMeshAgent[] agents = FindObjectsOfType<NavMeshAgent>();
            if (agents == null) return;
            foreach (NavMeshAgent agent in agents)
            {
                if (agent == null) continue;
                if (!agent.enabled || !agent.gameObject.activeInHierarchy)
                {
                    agent.velocity = new Vector3(0f, 0f, 0f);
                    continue;
                }
                agent.Step(Time.deltaTime);
            }
        }

        internal void Step(float dt)
        {
            if (!_hasPath || isStopped || dt <= 0f)
            {
                velocity = new Vector3(0f, 0f, 0f);
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = _destination - pos;
            float dist = PMath.Length(to);
            if (dist <= stoppingDistance || dist < 1e-4f)
            {
                velocity = new Vector3(0f, 0f, 0f);
                return;
            }
            Vector3 dir = to * (1f / dist);
            // The agent moves at full speed at once, with none of the acceleration or avoidance of
            // Unity's agent. For example, at speed 3.5, dt 0.02 and a far target, it moves 0.07
            // units this frame.
            float move = Math.Min(Math.Max(speed, 0f) * dt, dist - stoppingDistance);
            if (move < 0f) move = 0f;
            velocity = dir * (move / dt);
            transform.position = pos + dir * move;
            if (updateRotation)
            {
                Vector3 flat = new Vector3(dir.x, 0f, dir.z);
                if (PMath.Dot(flat, flat) > 1e-8f) transform.rotation = Quaternion.LookRotation(PMath.Normalize(flat));
            }
        }
    }

    public struct NavMeshHit
    {
        public UnityEngine.Vector3 position { get; set; }
        public UnityEngine.Vector3 normal { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public class NavMeshPath
    {
        public NavMeshPath() { status = NavMeshPathStatus.PathInvalid; corners = new Vector3[0]; }
        public UnityEngine.AI.NavMeshPathStatus status { get; set; }
        public UnityEngine.Vector3[] corners { get; private set; }


        internal void Set(Vector3 from, Vector3 to)
        {
            corners = new[] { from, to };
            status = NavMeshPathStatus.PathComplete;
        }
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2,
    }
}
