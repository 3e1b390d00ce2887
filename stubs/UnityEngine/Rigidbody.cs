// Stand-in for the Unity engine (UnityEngine): Rigidbody; unless kinematic it moves its transform by its velocity
// (and gravity) each frame. No collision response.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 accel;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        // The mass is 1, so a force is an acceleration (the one mode the game passes).
        public void AddForce(Vector3 force) { accel += force; }
        public void AddForce(Vector3 force, ForceMode mode) { accel += force; }

        internal override void EngineUpdate(float dt)
        {
            Vector3 a = accel;
            accel = Vector3.zero;
            if (isKinematic || dt <= 0f) return;
            if (useGravity) a += Physics.gravity;
            velocity += a * dt;
            transform.position += velocity * dt;
            Vector3 w = angularVelocity;
            if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }
}
