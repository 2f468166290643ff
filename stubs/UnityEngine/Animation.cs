// Stand-in for Unity's animation: an Animator running a controller that the game builds
// (parameters, timed states, transitions on conditions, triggers or exit time, and
// StateMachineBehaviours told of enter and exit), and the legacy Animation with named clips.
// Nothing is drawn; only the states and their timing are kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
    }

    public enum AnimatorConditionMode
    {
        If = 1,
        IfNot = 2,
        Greater = 3,
        Less = 4,
        Equals = 6,
        NotEqual = 7
    }

    public class AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public float threshold;
        public string parameter;
    }

    public class AnimatorStateTransition
    {
        public AnimatorState destinationState;
        public bool hasExitTime;
        /// <summary>Normalized time of the source state after which the transition may fire.</summary>
        public float exitTime = 1f;
        public List<AnimatorCondition> conditions = new List<AnimatorCondition>();

        public void AddCondition(AnimatorConditionMode mode, float threshold, string parameter)
        {
            conditions.Add(new AnimatorCondition { mode = mode, threshold = threshold, parameter = parameter });
        }
    }

    public class AnimatorState
    {
        public string name;
        /// <summary>Seconds that one play of the state lasts.</summary>
        public float length = 1f;
        public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
        /// <summary>
        /// Every Animator running this controller calls these same behaviour objects, unlike Unity,
        /// which gives each Animator its own copies.
        /// </summary>
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public AnimatorStateTransition AddTransition(AnimatorState destination, bool hasExitTime = false)
        {
            var t = new AnimatorStateTransition { destinationState = destination, hasExitTime = hasExitTime };
            transitions.Add(t);
            return t;
        }

        public T AddStateMachineBehaviour<T>() where T : StateMachineBehaviour
        {
            T b = (T)Activator.CreateInstance(typeof(T), true);
            behaviours.Add(b);
            return b;
        }
    }

    /// <summary>A controller asset; the game builds it in code, as Unity's editor would.</summary>
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public List<AnimatorState> states = new List<AnimatorState>();
        public List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
        public AnimatorState defaultState;

        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            parameters.Add(new AnimatorControllerParameter { name = name, type = type });
        }

        public AnimatorState AddState(string name, float length = 1f)
        {
            var s = new AnimatorState { name = name, length = length };
            states.Add(s);
            if (defaultState == null) defaultState = s;
            return s;
        }

        public AnimatorStateTransition AddAnyStateTransition(AnimatorState destination)
        {
            var t = new AnimatorStateTransition { destinationState = destination };
            anyStateTransitions.Add(t);
            return t;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public float length;
        /// <summary>
        /// Only the bare state name matches here; Unity's IsName also accepts the layer-qualified
        /// path, such as "Base Layer.Idle".
        /// </summary>
        public bool IsName(string name) { return stateName == name; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        /// <summary>
        /// Only enter and exit are called in this stub; Unity also calls OnStateUpdate each frame,
        /// which is not defined here.
        /// </summary>
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity's CreateInstance also calls the new object's Awake
        /// and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] static List<Animator> all = new List<Animator>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        [NonSerialized] Dictionary<string, object> values;
        [NonSerialized] AnimatorState current;
        [NonSerialized] float stateTime;

        public Animator() { all.Add(this); }

        internal static void UpdateAll(float deltaTime)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
                if (a.enabled && a.gameObject != null && a.gameObject.activeInHierarchy) a.Tick(deltaTime);
            Animation.UpdateAll(deltaTime);
        }

        Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (runtimeAnimatorController == null) return values;
                foreach (AnimatorControllerParameter p in runtimeAnimatorController.parameters)
                {
                    switch (p.type)
                    {
                        case AnimatorControllerParameterType.Float: values[p.name] = p.defaultFloat; break;
                        case AnimatorControllerParameterType.Int: values[p.name] = p.defaultInt; break;
                        default: values[p.name] = p.defaultBool; break;
                    }
                }
                return values;
            }
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return runtimeAnimatorController == null ? new AnimatorControllerParameter[0] : runtimeAnimatorController.parameters.ToArray(); }
        }

        void Set(string name, object value)
        {
            // An unknown name is dropped silently here, where Unity logs a warning that the
            // parameter does not exist.
            if (Values.ContainsKey(name)) Values[name] = value;
        }

        T Get<T>(string name)
        {
            object v;
            return Values.TryGetValue(name, out v) && v is T ? (T)v : default(T);
        }

        public void SetBool(string name, bool value) { Set(name, value); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetTrigger(string name) { Set(name, true); }
        public void ResetTrigger(string name) { Set(name, false); }

        /// <summary>
        /// layerIndex is ignored, as this stub has a single layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureStarted();
            return Info();
        }

        AnimatorStateInfo Info()
        {
            if (current == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { stateName = current.name, length = current.length, normalizedTime = stateTime / Math.Max(current.length, 1e-4f) };
        }

        public void Play(string stateName)
        {
            EnsureStarted();
            AnimatorState s = runtimeAnimatorController?.states.FirstOrDefault(x => x.name == stateName);
            // The switch, with its exit and enter callbacks, happens inside this call; Unity
            // applies Play at the next animator update, and logs a warning for an unknown name
            // instead of ignoring it.
            if (s != null) Enter(s);
        }

        void EnsureStarted()
        {
            if (current == null && runtimeAnimatorController != null && runtimeAnimatorController.defaultState != null)
            {
                current = runtimeAnimatorController.defaultState;
                stateTime = 0;
                foreach (StateMachineBehaviour b in current.behaviours) b.OnStateEnter(this, Info(), 0);
            }
        }

        void Tick(float deltaTime)
        {
            EnsureStarted();
            if (current == null) return;
            stateTime += deltaTime * speed;
            AnimatorStateTransition fire = runtimeAnimatorController.anyStateTransitions.FirstOrDefault(CanFire)
                ?? current.transitions.FirstOrDefault(CanFire);
            if (fire == null) return;
            foreach (AnimatorCondition c in fire.conditions)
            {
                AnimatorControllerParameter p = runtimeAnimatorController.parameters.FirstOrDefault(x => x.name == c.parameter);
                if (p != null && p.type == AnimatorControllerParameterType.Trigger) Values[c.parameter] = false;
            }
            // The switch is instant, with no blend; a Unity transition with a duration runs both
            // states while it crossfades.
            Enter(fire.destinationState);
        }

        void Enter(AnimatorState next)
        {
            AnimatorState previous = current;
            AnimatorStateInfo previousInfo = Info();
            current = next;
            stateTime = 0;
            if (previous != null)
                foreach (StateMachineBehaviour b in previous.behaviours) b.OnStateExit(this, previousInfo, 0);
            foreach (StateMachineBehaviour b in next.behaviours) b.OnStateEnter(this, Info(), 0);
        }

        bool CanFire(AnimatorStateTransition t)
        {
            if (t.hasExitTime && stateTime / Math.Max(current.length, 1e-4f) < t.exitTime) return false;
            if (!t.hasExitTime && t.conditions.Count == 0) return false;
            foreach (AnimatorCondition c in t.conditions)
            {
                object v;
                if (!Values.TryGetValue(c.parameter, out v)) return false;
                float number = v is int ? (int)v : v is float ? (float)v : 0;
                bool flag = v is bool && (bool)v;
                switch (c.mode)
                {
                    case AnimatorConditionMode.If: if (!flag) return false; break;
                    case AnimatorConditionMode.IfNot: if (flag) return false; break;
                    case AnimatorConditionMode.Greater: if (!(number > c.threshold)) return false; break;
                    case AnimatorConditionMode.Less: if (!(number < c.threshold)) return false; break;
                    case AnimatorConditionMode.Equals: if (number != c.threshold) return false; break;
                    case AnimatorConditionMode.NotEqual: if (number == c.threshold) return false; break;
                }
            }
            return true;
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Defaults to true here; a clip made with new AnimationClip() in Unity starts with legacy
        /// false.
        /// </summary>
        public bool legacy = true;
        /// <summary>Seconds; set by the game, as the stand-in has no curves to measure.</summary>
        public float length = 1f;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;
        public float length { get { return clip.length; } }
    }

    /// <summary>Legacy animation: named states whose time runs at their speed while playing.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] static List<Animation> all = new List<Animation>();

        /// <summary>
        /// Nothing plays this clip when the object starts; Unity's Animation has playAutomatically,
        /// on by default, which does.
        /// </summary>
        public AnimationClip clip;
        [NonSerialized] Dictionary<string, AnimationState> states;

        public Animation() { all.Add(this); }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    if (clip != null) AddClip(clip, clip.name);
                }
                return states;
            }
        }

        public void AddClip(AnimationClip c, string newName)
        {
            States[newName] = new AnimationState { name = newName, clip = c };
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return States.TryGetValue(name, out s) ? s : null;
            }
        }

        public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            foreach (AnimationState other in States.Values) other.enabled = false;
            s.enabled = true;
            return true;
        }

        internal static void UpdateAll(float deltaTime)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animation a in all.ToArray())
            {
                if (!a.enabled || a.gameObject == null || !a.gameObject.activeInHierarchy) continue;
                foreach (AnimationState s in a.States.Values.Where(s => s.enabled))
                {
                    s.time += deltaTime * s.speed;
                    if (s.time > s.length || s.time < 0)
                    {
                        // A once clip stops at either end and rewinds, so the next Play starts over.
                        s.time = 0;
                        s.enabled = false;
                    }
                }
            }
        }
    }
}
