// Plain stand-in of Unity's own part, which the engine does and no script calls: running a frame,
// setting what Input reports, sending pointer events as the EventSystem would, and what the
// application was asked to do (scene loaded, quit, cursor, log).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> pendientes = new List<Object>();
        internal static List<Coroutine> corrutinas = new List<Coroutine>();

        public static string loadedScene;
        public static bool quitRequested;
        public static Texture2D cursor;
        public static List<string> log = new List<string>();

        internal static IEnumerable<GameObject> objetos() => roots.ToList().SelectMany(arbol);

        private static IEnumerable<GameObject> arbol(GameObject g) =>
            new[] { g }.Concat(g.transform.hijos.ToList().SelectMany(h => arbol(h.gameObject)));

        internal static MethodInfo Metodo(object o, string nombre)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(nombre, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        private static void llamar(Behaviour b, string nombre)
        {
            var m = Metodo(b, nombre);
            if (m != null)
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), b, m))();
            }
        }

        // Awake runs once on each behaviour of an active object.
        internal static void Awaken(GameObject g)
        {
            foreach (var b in arbol(g).Where(o => o.activeInHierarchy).SelectMany(o => o.componentes.OfType<Behaviour>()).ToList())
            {
                if (!b.despierto)
                {
                    b.despierto = true;
                    llamar(b, "Awake");
                }
            }
        }

        /// <summary>
        /// Runs one frame: advances Time.time, then Start (once) and Update on active, enabled
        /// behaviours, the coroutines whose wait is over, and the pending Destroys with their OnDestroy.
        /// </summary>
        public static void Frame(float seconds = 0.02f)
        {
            Time.time += seconds;
            var esperando = corrutinas.ToList();
            var activos = objetos().Where(g => g.activeInHierarchy).SelectMany(g => g.componentes.OfType<Behaviour>()).ToList();
            foreach (var b in activos.Where(b => b.enabled && !b.iniciado && vivo(b)))
            {
                b.iniciado = true;
                llamar(b, "Start");
            }
            foreach (var b in activos.Where(b => b.enabled && b.iniciado && vivo(b)))
            {
                llamar(b, "Update");
            }
            foreach (var c in esperando.Where(c => !c.terminada))
            {
                if (!vivo(c.duenio))
                {
                    c.terminada = true;
                }
                else if (c.lista())
                {
                    c.avanzar();
                }
            }
            corrutinas.RemoveAll(c => c.terminada);
            foreach (var o in pendientes.ToList())
            {
                // OnDestroy runs on the behaviours that woke, as Unity calls it.
                var partes = o is GameObject g ? arbol(g).SelectMany(d => d.componentes) : new[] { (Component)o };
                foreach (var b in partes.OfType<Behaviour>().Where(b => b.despierto && !b.destruido).ToList())
                {
                    llamar(b, "OnDestroy");
                }
                destruir(o);
            }
            pendientes.Clear();
            Input.bajados.Clear();
        }

        private static bool vivo(Behaviour b) => !b.destruido && b.gameObject.activeInHierarchy;

        private static void destruir(Object o)
        {
            if (o is Component c)
            {
                c.destruido = true;
                c.gameObject.componentes.Remove(c);
                return;
            }
            var g = (GameObject)o;
            foreach (var d in arbol(g))
            {
                d.destruido = true;
                d.componentes.ForEach(x => x.destruido = true);
            }
            if (g.transform.padre == null)
            {
                roots.Remove(g);
            }
            else
            {
                g.transform.padre.hijos.Remove(g.transform);
            }
        }

        /// <summary>Runs frames until the condition holds, failing after the given number.</summary>
        public static void FramesUntil(Func<bool> condicion, float seconds = 0.02f, int maximo = 2000)
        {
            for (int i = 0; !condicion(); i++)
            {
                if (i == maximo)
                {
                    throw new TimeoutException("the condition did not hold after " + maximo + " frames");
                }
                Frame(seconds);
            }
        }

        /// <summary>Destroys every object and clears what the host remembers, as a new start.</summary>
        public static void Reset()
        {
            foreach (var g in objetos())
            {
                destruir(g);
            }
            pendientes.Clear();
            corrutinas.Clear();
            Time.time = 0;
            loadedScene = null;
            quitRequested = false;
            cursor = null;
            log.Clear();
            Input.ejes.Clear();
            Input.botones.Clear();
            Input.bajados.Clear();
        }

        /// <summary>Makes an object a prefab: an asset outside the scene, which only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.esPrefab = true;
            return g;
        }

        public static void SetAxis(string axisName, float value) => Input.ejes[axisName] = value;

        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

        // A button that goes down counts as pressed this frame for GetMouseButtonDown.
        public static void SetMouseButton(int button, bool held)
        {
            if (held && Input.botones.Add(button))
            {
                Input.bajados.Add(button);
            }
            else if (!held)
            {
                Input.botones.Remove(button);
            }
        }

        /// <summary>Calls a pointer or drag handler on each active, enabled component of the object that has it.</summary>
        public static void Send<T>(GameObject target, Action<T> handler)
        {
            if (target.activeInHierarchy)
            {
                foreach (var h in target.componentes.Where(c => !(c is Behaviour b) || b.enabled).OfType<T>().ToList())
                {
                    handler(h);
                }
            }
        }
    }
}
