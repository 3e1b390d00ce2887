// Stand-in for the Unity engine (UnityEngine): NavMeshAgent without a navmesh; it walks straight to its destination
// at speed, and has no off-mesh links.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 dest;
        bool stopped;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, dest) : 0f; } }

        // A new destination also resumes a stopped agent.
        public bool SetDestination(Vector3 target)
        {
            dest = target;
            hasPath = true;
            stopped = false;
            return true;
        }
        public void Stop() { Stop(false); }
        /// <summary>
        /// stopUpdates is ignored; the agent only stops moving.
        /// </summary>
        public void Stop(bool stopUpdates) { stopped = true; }
        public void Resume() { stopped = false; }
        public void CompleteOffMeshLink() { }

        internal override void EngineUpdate(float dt)
        {
            if (!hasPath || stopped || !updatePosition || dt <= 0f) return;
            Vector3 d = dest - transform.position;
            float left = d.magnitude;
            if (left <= stoppingDistance || left == 0f) return;
            Vector3 dir = d / left;
            transform.position = Vector3.MoveTowards(transform.position, dest, speed * dt);
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            // The agent snaps at once to face its direction of travel and angularSpeed is never
            // read, unlike Unity, which turns the agent at that rate.
            if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public struct OffMeshLinkData
    {
        public Vector3 endPos { get; }
    }
}
