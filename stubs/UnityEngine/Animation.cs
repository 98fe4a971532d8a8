// Stand-in for Unity's animation types: Animator with a small state machine, state machine behaviours, Animation and clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;

        public bool Play()
        {
            return clip != null;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string name;

        internal AnimatorStateInfo(string name)
        {
            this.name = name;
        }

        public bool IsName(string name)
        {
            return this.name != null && this.name == name;
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// The states and transitions an Animator runs, set up by whoever builds the prefab. A transition leaves
    /// its from state (null: any state) once its trigger is set (null: no trigger) and the state has run for
    /// exitTime seconds; it uses up the trigger. Behaviours get OnStateExit and OnStateEnter as states change.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        public string defaultState;
        public readonly List<Transition> transitions = new List<Transition>();
        public readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        public struct Transition
        {
            public string from;
            public string trigger;
            public float exitTime;
            public string to;

            public Transition(string from, string trigger, float exitTime, string to)
            {
                this.from = from;
                this.trigger = trigger;
                this.exitTime = exitTime;
                this.to = to;
            }
        }
    }

    /// <summary>
    /// Keeps its parameters and, when it has a controller, runs it: Update (once a frame while active and
    /// enabled) enters the default state first, then takes at most one transition. A trigger stays set until a
    /// transition uses it, as in Unity.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] private string state;
        [System.NonSerialized] private float stateTime;

        public Animator()
        {
            Live.animators.Add(this);
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state ?? runtimeAnimatorController?.defaultState);
        }

        public void Update(float deltaTime)
        {
            RuntimeAnimatorController controller = runtimeAnimatorController;
            if (controller == null)
            {
                return;
            }
            if (state == null)
            {
                Enter(controller, controller.defaultState);
                return;
            }
            stateTime += deltaTime * speed;
            foreach (RuntimeAnimatorController.Transition transition in controller.transitions)
            {
                if ((transition.from == null || transition.from == state) && stateTime >= transition.exitTime
                    && (transition.trigger == null || triggers.Remove(transition.trigger)))
                {
                    foreach (StateMachineBehaviour behaviour in Behaviours(controller, state))
                    {
                        behaviour.OnStateExit(this, new AnimatorStateInfo(state), 0);
                    }
                    Enter(controller, transition.to);
                    return;
                }
            }
        }

        private void Enter(RuntimeAnimatorController controller, string name)
        {
            state = name;
            stateTime = 0f;
            foreach (StateMachineBehaviour behaviour in Behaviours(controller, name))
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(name), 0);
            }
        }

        private static List<StateMachineBehaviour> Behaviours(RuntimeAnimatorController controller, string name)
        {
            return name != null && controller.behaviours.TryGetValue(name, out List<StateMachineBehaviour> list) ? list : new List<StateMachineBehaviour>();
        }
    }
}
