// Stand-in for the Unity engine: UI (Canvas, Graphic, Text, Image, Selectable, Button, Slider) and
// UnityEvent / UnityAction. Inspector wiring is AddPersistentListener (copied by Instantiate).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        internal override void Added() => go.EnsureRect();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        class Fade { public Graphic g; public float from, to, duration, t; public bool unscaled; }
        static readonly List<Fade> fades = new List<Fade>();
        static Graphic()
        {
            Engine.TweenStep += Step;
            Engine.ResetHook += fades.Clear;
        }

        Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        internal override void Added() => go.EnsureRect();

        // Plain: moves color.a to alpha over duration (at once when duration <= 0).
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Unlike Unity, which fades the CanvasRenderer's alpha and leaves color untouched,
            // this writes color.a, so color read later shows the faded alpha.
            fades.RemoveAll(f => f.g == this);
            if (duration <= 0f) { SetAlpha(alpha); return; }
            fades.Add(new Fade { g = this, from = m_Color.a, to = alpha, duration = duration, unscaled = ignoreTimeScale });
        }
        void SetAlpha(float a) { Color c = color; c.a = a; color = c; }
        static void Step(float dt, float unscaledDt)
        {
            foreach (Fade f in fades.ToArray())
            {
                if (!f.g) { fades.Remove(f); continue; }
                f.t += f.unscaled ? unscaledDt : dt;
                float k = Mathf.Clamp01(f.t / f.duration);
                f.g.SetAlpha(f.from + (f.to - f.from) * k);
                if (k >= 1f) fades.Remove(f);
            }
        }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        internal override void Added() => go.EnsureRect();
    }

    public class Button : Selectable
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float val;
        public float value { get => val; set => val = Mathf.Clamp01(value); } // Unity's default range, 0 to 1
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    internal class PersistentCall
    {
        internal Object target;
        internal string method;
        internal object argument;
    }

    [System.Serializable]
    public abstract class UnityEventBase
    {
        List<PersistentCall> persistent = new List<PersistentCall>();
        [System.NonSerialized] internal List<System.Delegate> runtime = new List<System.Delegate>();

        // Host: inspector wiring - the method is called on target with argument.
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument });
        public void RemoveAllListeners() => runtime.Clear();

        // Persistent calls first, then runtime listeners, as Unity does; a throwing listener is logged.
        internal void Raise(System.Action<System.Delegate> callRuntime)
        {
            foreach (PersistentCall p in persistent.ToArray())
            {
                if (!p.target) continue;
                object arg = p.argument;
                MethodInfo m = (arg != null ? Engine.FindMethod(p.target.GetType(), p.method, 1) : null) ?? Engine.FindMethod(p.target.GetType(), p.method, 0);
                if (m == null) { Debug.LogError("Missing method " + p.target.GetType().Name + "." + p.method); continue; }
                Engine.Call(p.target, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            foreach (System.Delegate d in runtime.ToArray())
            {
                try { callRuntime(d); }
                catch (System.Exception ex) { Debug.LogException(ex); }
            }
        }
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// No RemoveListener exists here, unlike Unity; RemoveAllListeners is the only way to drop
        /// a runtime listener.
        /// </summary>
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke() => Raise(d => ((UnityAction)d)());
    }
}
