// Stand-in for the Unity engine: the host's part. The build list of scenes (each built in code, as its
// scene file would hold it), scene loads, and frames: Start, Update, coroutines, Invokes, the Rigidbody
// and trigger steps, then destroys and a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static List<(string name, Action build)> Scenes = new List<(string, Action)>();
        internal static int active, pending = -1;
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public float until; }
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object target, float time)> destroys = new List<(Object, float)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Load(string name) => Load(Scenes.FindIndex(s => s.name == name));
        public static void Load(int index)
        {
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent is null).ToList()) DestroyNow(root);
            routines.Clear(); invokes.Clear(); destroys.Clear(); touching.Clear();
            pending = -1;
            active = index;
            Scenes[index].build();
            Wake(GameObject.all.ToList());
        }

        // Every Awake, then every OnEnable, of the scripts on the active ones among these objects.
        internal static void Wake(List<GameObject> objects)
        {
            foreach (GameObject g in objects) g.live = true;
            List<MonoBehaviour> scripts = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            // All Awakes run before any OnEnable here, whereas Unity runs each script's OnEnable
            // right after that script's own Awake.
            foreach (MonoBehaviour m in scripts)
                if (!m.awoken && m.gameObject.activeInHierarchy) { m.awoken = true; m.Call("Awake"); }
            foreach (MonoBehaviour m in scripts)
                if (m.enabled && m.gameObject.activeInHierarchy) m.Call("OnEnable");
        }

        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Scripts that a Start shows start in the same frame.
            List<MonoBehaviour> fresh;
            while ((fresh = Components<MonoBehaviour>().Where(m => !m.started && Runs(m)).ToList()).Count > 0)
                foreach (MonoBehaviour m in fresh) if (!m.started && Runs(m)) { m.started = true; m.Call("Start"); }
            // Update and then FixedUpdate run once each per frame here, whereas Unity runs
            // FixedUpdate on its own fixed step, before Update, zero or more times a frame.
            foreach (MonoBehaviour m in Components<MonoBehaviour>()) if (m.started && Runs(m)) { m.Call("Update"); m.Call("FixedUpdate"); }
            foreach (Routine r in routines.ToList()) if (routines.Contains(r) && Runs(r.owner) && Due(r.until)) Step(r);
            foreach (var call in invokes.ToList())
                if (Due(call.time)) { invokes.Remove(call); if (call.owner != null) call.owner.Call(call.method); }
            // A body moves by its velocity alone, with no collision response, unlike Unity's
            // physics.
            foreach (Rigidbody body in Components<Rigidbody>())
                if (!body.isKinematic) body.transform.position = body.transform.position + body.velocity * deltaTime;
            Triggers();
            foreach (var d in destroys.ToList()) if (Due(d.time)) { destroys.Remove(d); DestroyNow(d.target); }
            Input.Down.Clear(); Input.MouseDown = false; Input.Touches.Clear();
            if (pending >= 0) Load(pending);
        }

        public static void Run(float seconds) { for (float t = 0.001f; t < seconds; t += 0.02f) Frame(); }
        public static void Type(string keys) { foreach (char key in keys) { Input.Down.Add(key == ' ' ? "space" : key.ToString()); Frame(); } }
        public static void Click(string name)
        {
            Input.MouseDown = true;
            GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        }

        static bool Due(float time) => Time.time >= time - 0.001f;
        static bool Runs(MonoBehaviour m) => !m.destroyed && m.awoken && m.enabled && m.gameObject.activeInHierarchy;
        static List<T> Components<T>() => GameObject.Active().SelectMany(g => g.components).OfType<T>().ToList();

        internal static void Start(Routine r) { routines.Add(r); Step(r); }
        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { routines.Remove(r); return; }
            }
            catch (Exception e) { routines.Remove(r); Debug.LogError(e); return; }
            // yield null, or a wait shorter than a frame, resumes next frame.
            r.until = Time.time + Math.Max((r.body.Current as WaitForSeconds)?.seconds ?? 0, 0.002f);
        }

        // A BoxCollider on a Rigidbody's object that starts or stops overlapping another sends both objects' scripts the trigger message.
        static void Triggers()
        {
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            List<BoxCollider> boxes = Components<BoxCollider>();
            // Pairs are taken without checking isTrigger, whereas in Unity a trigger message needs
            // one of the two colliders set as a trigger.
            foreach (BoxCollider a in boxes.Where(a => a.GetComponent<Rigidbody>() != null))
                foreach (BoxCollider b in boxes)
                    if (b.gameObject != a.gameObject && Overlap(a, b)) now.Add((a, b));
            foreach (var (a, b) in now.Except(touching)) Send("OnTriggerEnter", a, b);
            foreach (var (a, b) in touching.Except(now)) if (!a.destroyed && !b.destroyed) Send("OnTriggerExit", a, b);
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
        }

        static void Send(string message, Collider a, Collider b)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Call(message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Call(message, a);
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            var g = (GameObject)target;
            foreach (GameObject x in g.Subtree().ToList())
            {
                x.destroyed = true;
                GameObject.all.Remove(x);
                foreach (Component part in x.components)
                {
                    part.destroyed = true;
                    if (part is MonoBehaviour m && m.awoken) m.Call("OnDestroy");
                }
            }
            g.transform.parent = null;
        }
    }
}
