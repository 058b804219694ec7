// Stand-in for Unity's renderers, meshes, sprites, audio, particle systems and the Animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// A plain field, so reading it gives back the assigned mesh itself, whereas Unity's
        /// MeshFilter.mesh hands back an instanced copy of the shared mesh.
        /// </summary>
        public Mesh mesh;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        /// <summary>
        /// Empty body: the clip is ignored and nothing plays, unlike Unity, which plays it once.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>
    /// Plays for duration seconds of scaled time after Play.
    /// </summary>
    public class ParticleSystem : Behaviour, ITickable
    {
        public float duration = 1f;
        [NonSerialized]
        float remaining;

        /// <summary>
        /// Turns false once duration of ticked time has passed after Play, whereas in Unity a
        /// looping system stays playing.
        /// </summary>
        public bool isPlaying
        {
            get { return remaining > 0f; }
        }

        public void Play()
        {
            remaining = duration;
        }

        void ITickable.Tick(float deltaTime)
        {
            remaining -= deltaTime;
        }
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>
    /// One state of a controller: reached from any state by one of its triggers, or while its
    /// bool condition is true; a state that does not loop goes on to next when it ends.
    /// </summary>
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public string next;
        public string[] triggers = new string[0];
        public string condition;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        /// <summary>
        /// Plain equality with the state name, whereas Unity also accepts the layer-qualified path,
        /// such as Base Layer.Run.
        /// </summary>
        public bool IsName(string stateName)
        {
            return name == stateName;
        }

    }

    /// <summary>
    /// Plays the states of its controller; clip events call the named method on the components of
    /// this GameObject, as Unity's animation events do.
    /// </summary>
    public class Animator : Behaviour, ITickable
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        [NonSerialized]
        AnimatorState current;
        [NonSerialized]
        float stateTime;
        [NonSerialized]
        float lastEventTime = -1f;
        [NonSerialized]
        readonly List<string> triggers = new List<string>();
        [NonSerialized]
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        AnimatorState Find(string stateName)
        {
            return runtimeAnimatorController == null ? null : runtimeAnimatorController.states.Find(s => s.name == stateName);
        }

        void Enter(AnimatorState state)
        {
            current = state;
            stateTime = 0f;
            lastEventTime = -1f;
        }

        public void Play(string stateName)
        {
            AnimatorState state = Find(stateName);
            if (state != null)
            {
                Enter(state);
            }
        }

        public void SetTrigger(string triggerName)
        {
            triggers.Add(triggerName);
        }

        public void SetBool(string boolName, bool value)
        {
            bools[boolName] = value;
        }

        public bool GetBool(string boolName)
        {
            return bools.TryGetValue(boolName, out bool v) && v;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = current == null ? null : current.name };
        }

        void ITickable.Tick(float deltaTime)
        {
            if (runtimeAnimatorController == null || runtimeAnimatorController.states.Count == 0)
            {
                return;
            }
            if (current == null)
            {
                Enter(runtimeAnimatorController.states[0]);
            }
            foreach (string trigger in triggers.ToArray())
            {
                AnimatorState target = runtimeAnimatorController.states.Find(s => Array.IndexOf(s.triggers, trigger) >= 0);
                if (target != null && target != current)
                {
                    Enter(target);
                }
            }
            // Every pending trigger is dropped after one tick, whether used or not, whereas Unity
            // keeps a trigger set until a transition consumes it or it is reset.
            triggers.Clear();
            AnimatorState wanted = runtimeAnimatorController.states.Find(s => s.condition != null && GetBool(s.condition));
            if (wanted != null && wanted != current)
            {
                Enter(wanted);
            }
            stateTime += deltaTime * speed;
            while (current != null)
            {
                AnimatorState state = current;
                float end = Math.Min(stateTime, state.length);
                foreach (AnimationEvent e in state.events)
                {
                    if (e.time > lastEventTime && e.time <= end)
                    {
                        lastEventTime = e.time;
                        gameObject.SendMessage(e.functionName);
                        if (current != state || !onEnabled)
                        {
                            return;
                        }
                    }
                }
                lastEventTime = end;
                if (stateTime < state.length)
                {
                    return;
                }
                if (state.loop)
                {
                    stateTime -= state.length;
                    lastEventTime = -1f;
                }
                else if (state.next != null)
                {
                    float rest = stateTime - state.length;
                    Enter(Find(state.next));
                    stateTime = rest;
                }
                else
                {
                    stateTime = state.length;
                    return;
                }
            }
        }
    }
}
