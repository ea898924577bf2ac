// Stand-in for the Unity engine: NavMeshAgent moving in a straight line. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public class NavMeshAgent : Behaviour, IFrameUpdate
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public bool updateRotation = true;

        [System.NonSerialized]
        private NavMeshPath currentPath = new NavMeshPath();
        [System.NonSerialized]
        private Vector3 target;
        [System.NonSerialized]
        private bool moving;
        [System.NonSerialized]
        private bool stopped;
        [System.NonSerialized]
        private Vector3 currentVelocity;

        public NavMeshPath path
        {
            get { return this.currentPath; }
        }

        public bool hasPath
        {
            get { return this.moving; }
        }

        /// <summary>
        /// Always false here because paths are made at once; Unity computes paths over frames, so
        /// it can be true right after SetDestination.
        /// </summary>
        public bool pathPending
        {
            get { return false; }
        }

        public Vector3 destination
        {
            get { return this.moving ? this.target : this.transform.position; }
        }

        public Vector3 pathEndPosition
        {
            get { return this.destination; }
        }

        public float remainingDistance
        {
            get { return Vector3.Distance(this.transform.position, this.destination); }
        }

        public Vector3 velocity
        {
            get { return this.currentVelocity; }
        }

        /// <summary>
        /// Always succeeds with a straight two-corner path here; Unity follows the baked NavMesh
        /// and can fail or return a partial path.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new Vector3[] { this.transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            this.CalculatePath(target, this.currentPath);
            this.moving = true;
            this.stopped = false;
            return true;
        }

        public void ResetPath()
        {
            this.moving = false;
            this.currentVelocity = Vector3.zero;
            this.currentPath.corners = new Vector3[0];
            this.currentPath.status = NavMeshPathStatus.PathInvalid;
        }

        public void Stop()
        {
            this.stopped = true;
            this.currentVelocity = Vector3.zero;
        }

        void IFrameUpdate.FrameUpdate()
        {
            if (!this.moving || this.stopped)
            {
                return;
            }
            Vector3 position = this.transform.position;
            Vector3 direction = (this.target - position).normalized;
            // The agent moves at full speed from the first frame, ignoring acceleration, unlike
            // Unity's agent, which speeds up and slows down.
            this.transform.position = Vector3.MoveTowards(position, this.target, this.speed * Time.deltaTime);
            this.currentVelocity = this.transform.position == this.target ? Vector3.zero : direction * this.speed;
            if (this.updateRotation && (direction.x != 0f || direction.z != 0f))
            {
                this.transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z));
            }
        }
    }
}
