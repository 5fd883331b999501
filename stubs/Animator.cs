// Stand-in for the Unity engine: animator states and parameters, legacy animation clips.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A state of an animator, as the scene gives it: clip length, motion a second along the
    /// object's own axes, and its behaviours.
    /// </summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public Vector3 motion;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// The first state, in the scene's order, whose bool is true is entered; a state whose bool is
    /// false is left for the default state once its clip has played.
    /// </summary>
    public class Animator : Behaviour
    {
        public string defaultState = "idle";
        public List<AnimatorState> states = new List<AnimatorState>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        AnimatorState current;
        float time;

        public AnimatorState State
        {
            get { return current ?? (current = StateNamed(defaultState)); }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            return ints.TryGetValue(name, out int value) ? value : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = State.name, normalizedTime = time / State.length };
        }

        public void Play(string stateName)
        {
            Enter(StateNamed(stateName));
        }

        AnimatorState StateNamed(string stateName)
        {
            // Here an unknown name yields a new empty state, which Play then enters. Unity's
            // Animator.Play with an unknown state only logs a warning.
            return states.FirstOrDefault(s => s.name == stateName) ?? new AnimatorState { name = stateName };
        }

        void Enter(AnimatorState next)
        {
            foreach (StateMachineBehaviour b in State.behaviours)
            {
                b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            }
            current = next;
            time = 0f;
            foreach (StateMachineBehaviour b in next.behaviours)
            {
                b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        internal override void Tick(float deltaTime)
        {
            // Unity's Animator follows the transitions of its controller. This stub instead enters
            // the first state whose own name is set as a true bool parameter.
            AnimatorState wanted = states.FirstOrDefault(s => GetBool(s.name));
            if (wanted != null && wanted != State)
            {
                Enter(wanted);
            }
            else if (wanted == null && State.name != defaultState && time >= State.length)
            {
                Enter(StateNamed(defaultState));
            }
            time += deltaTime;
            transform.Translate(State.motion * deltaTime);
            foreach (StateMachineBehaviour b in State.behaviours.ToArray())
            {
                b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }
    }

    public enum QueueMode
    {
        CompleteOthers,
        PlayNow
    }

    /// <summary>
    /// Legacy animation: clips, with the lengths the scene gives, played one after another.
    /// </summary>
    public class Animation : Behaviour
    {
        public readonly Dictionary<string, float> clips = new Dictionary<string, float>();
        readonly Queue<string> queue = new Queue<string>();
        string playing;
        float time;

        public void PlayQueued(string animation, QueueMode queueMode)
        {
            if (queueMode == QueueMode.PlayNow)
            {
                queue.Clear();
                playing = null;
            }
            queue.Enqueue(animation);
            if (playing == null)
            {
                Next();
            }
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }

        void Next()
        {
            playing = queue.Count > 0 ? queue.Dequeue() : null;
            time = 0f;
        }

        internal override void Tick(float deltaTime)
        {
            time += deltaTime;
            if (playing != null && time >= clips[playing])
            {
                Next();
            }
        }
    }
}
