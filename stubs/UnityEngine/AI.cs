// Stand-in for Unity's navigation and timeline playback (not Unity's code).
using System.Collections.Generic;

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination each frame at its speed.</summary>
    public sealed class NavMeshAgent : Behaviour
    {
        bool hasPath;
        public float speed { get; set; } = 3.5f;
        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal override void Tick()
        {
            if (!hasPath) return;
            Vector3 to = destination - transform.position;
            if (to.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z).sqrMagnitude > 1e-8f ? new Vector3(to.x, 0, to.z) : transform.forward);
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public struct PlayableBinding
    {
        public string streamName { get; set; }
        public Object sourceObject { get; set; }
    }

    /// <summary>An asset whose outputs (its tracks) the host gives.</summary>
    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual IEnumerable<PlayableBinding> outputs => new PlayableBinding[0];
    }

    public sealed class PlayableDirector : Behaviour
    {
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; }
        public void SetGenericBinding(Object key, Object value) { if (key != null) bindings[key] = value; }
        public Object GetGenericBinding(Object key) => key != null && bindings.TryGetValue(key, out var v) ? v : null;
        public void Play() { state = PlayState.Playing; }
    }
}
