// Stand-in for Unity's UnityEngine.AI: a NavMeshAgent that walks straight at its destination.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, ITickable
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        [NonSerialized]
        Vector3 target;
        [NonSerialized]
        bool hasPath;

        public Vector3 destination
        {
            get { return target; }
            set
            {
                target = value;
                hasPath = true;
            }
        }

        internal override void OnEngineDisable()
        {
            hasPath = false;
        }

        /// <summary>
        /// Moves on the ground plane at speed until within stoppingDistance, facing the way it goes.
        /// </summary>
        void ITickable.Tick(float deltaTime)
        {
            if (!hasPath || isStopped)
            {
                return;
            }
            Vector3 from = transform.position;
            Vector3 to = new Vector3(target.x, from.y, target.z);
            float distance = Vector3.Distance(from, to);
            if (distance <= stoppingDistance)
            {
                return;
            }
            Vector3 step = (to - from) / distance * Math.Min(speed * deltaTime, distance - stoppingDistance);
            transform.position = from + step;
            transform.rotation = Quaternion.LookRotation(to - from, Vector3.up);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 size = Vector3.one;
    }
}
