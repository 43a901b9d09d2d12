// Plain stand-in of the Unity engine, so that the game's scripts build and run outside Unity: objects,
// components, transforms and coroutines, with only the members that the scripts call. Host.cs holds
// Unity's own part (running frames, input, pointer events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects, components, transforms and coroutines keep their state in plain fields that Host
    /// walks each frame, and a new GameObject registers itself as a root. Awake comes from here
    /// through Host.Awaken; Start, Update and OnDestroy come from Host.Frame; OnEnable and
    /// OnDisable are never called, unlike in Unity.
    /// </summary>
    public class Object
    {
        private string nombre = "";
        internal bool destruido;

        public virtual string name { get => nombre; set => nombre = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = a is null || a.destruido, bNulo = b is null || b.destruido;
            return aNulo || bNulo ? aNulo && bNulo : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object
        {
            var mapa = new Dictionary<Object, Object>();
            // Only GameObjects can be cloned: passing a component fails this cast, whereas Unity
            // clones the component's GameObject and returns the matching component.
            var copia = copiarArbol((GameObject)(Object)original, mapa);
            foreach (var par in mapa)
            {
                if (par.Key is Behaviour b)
                {
                    copiarCampos(b, (Behaviour)par.Value, mapa);
                }
            }
            copia.name = original.name + "(Clone)";
            Host.Awaken(copia);
            return (T)(Object)copia;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copia = Instantiate(original);
            var go = (GameObject)(Object)copia;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return copia;
        }

        private static GameObject copiarArbol(GameObject original, Dictionary<Object, Object> mapa)
        {
            var copia = new GameObject(original.name) { tag = original.tag, activo = original.activo };
            mapa[original] = copia;
            mapa[original.transform] = copia.transform;
            copia.transform.localPosition = original.transform.localPosition;
            copia.transform.localRotation = original.transform.localRotation;
            // Besides the transform, which is always a plain Transform in the copy, only Behaviour
            // components are copied; Unity copies every component.
            foreach (var c in original.componentes.OfType<Behaviour>())
            {
                var nuevo = (Component)Activator.CreateInstance(c.GetType(), true);
                nuevo.go = copia;
                copia.componentes.Add(nuevo);
                mapa[c] = nuevo;
            }
            foreach (var hijo in original.transform.hijos)
            {
                var t = copiarArbol(hijo.gameObject, mapa).transform;
                Host.roots.Remove(t.gameObject);
                t.padre = copia.transform;
                copia.transform.hijos.Add(t);
            }
            return copia;
        }

        // Field values are copied, collections as new ones; a reference into the copied tree points at the copy.
        private static void copiarCampos(Behaviour original, Behaviour copia, Dictionary<Object, Object> mapa)
        {
            copia.enabled = original.enabled;
            for (var t = original.GetType(); t != typeof(Behaviour); t = t.BaseType)
            {
                // Every instance field is copied, private and unserialized ones too, while Unity's
                // Instantiate copies only serialized fields.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var valor = f.GetValue(original);
                    if (valor is Object o && mapa.TryGetValue(o, out var enCopia))
                    {
                        valor = enCopia;
                    }
                    else if (valor is ICollection coleccion)
                    {
                        valor = valor is Array arreglo ? arreglo.Clone() : Activator.CreateInstance(valor.GetType(), coleccion);
                    }
                    f.SetValue(copia, valor);
                }
            }
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object o)
        {
            if (!(o is null))
            {
                Host.pendientes.Add(o);
            }
        }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object alive when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objetos().Where(g => g.activeInHierarchy).SelectMany(g => g.componentes).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> componentes = new List<Component>();
        internal bool activo = true;
        internal bool esPrefab;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            componentes.Add(transform);
            Host.roots.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => activo;
        public bool activeInHierarchy =>
            activo && (transform.padre == null ? !esPrefab : transform.padre.gameObject.activeInHierarchy);

        public void SetActive(bool valor)
        {
            activo = valor;
            Host.Awaken(this);
        }

        public T GetComponent<T>() => componentes.Where(c => !c.destruido).OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T encontrado = activeInHierarchy ? GetComponent<T>() : default;
            foreach (var hijo in transform.hijos)
            {
                if (encontrado != null)
                {
                    break;
                }
                encontrado = hijo.gameObject.GetComponentInChildren<T>();
            }
            return encontrado;
        }

        // Awake runs at once when the object is active; required components are added first.
        public T AddComponent<T>() where T : Component
        {
            foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (componentes.All(c => !r.tipo.IsInstanceOfType(c)))
                {
                    typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(r.tipo).Invoke(this, null);
                }
            }
            var nuevo = (T)Activator.CreateInstance(typeof(T), true);
            nuevo.go = this;
            if (nuevo is RectTransform rect)
            {
                rect.tomarLugarDe(transform);
                componentes[0] = transform = rect;
                return nuevo;
            }
            componentes.Add(nuevo);
            Host.Awaken(this);
            return nuevo;
        }

        // Active objects only.
        public static GameObject Find(string name) =>
            Host.objetos().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        // A destroyed component throws when it is used, as in Unity.
        public T GetComponent<T>() => destruido ? throw new MissingReferenceException(GetType().Name + " has been destroyed") : go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool despierto;
        internal bool iniciado;
    }

    public class Coroutine
    {
        internal MonoBehaviour duenio;
        internal string nombre;
        internal IEnumerator rutina;
        internal object espera;
        internal bool terminada;

        /// <summary>
        /// Only WaitForSeconds and WWW hold a coroutine back; any other yielded value, a nested
        /// Coroutine included, resumes it next frame, while Unity waits for a yielded coroutine to
        /// finish.
        /// </summary>
        internal bool lista() =>
            espera is WaitForSeconds w ? Time.time >= w.fin : !(espera is WWW www) || www.isDone;

        internal void avanzar()
        {
            if (rutina.MoveNext())
            {
                espera = rutina.Current;
            }
            else
            {
                terminada = true;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs at once up to its first yield, as in Unity.
        public Coroutine StartCoroutine(IEnumerator rutina) => iniciar(rutina, null);

        public Coroutine StartCoroutine(string methodName) =>
            iniciar((IEnumerator)Host.Metodo(this, methodName).Invoke(this, null), methodName);

        private Coroutine iniciar(IEnumerator rutina, string nombre)
        {
            var c = new Coroutine { duenio = this, nombre = nombre, rutina = rutina };
            c.avanzar();
            Host.corrutinas.Add(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Host.corrutinas.Where(c => c.duenio == this && c.nombre == methodName))
            {
                c.terminada = true;
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(repetir(methodName, time, repeatRate));
        }

        private IEnumerator repetir(string metodo, float espera, float intervalo)
        {
            yield return new WaitForSeconds(espera);
            while (true)
            {
                Host.Metodo(this, metodo).Invoke(this, null);
                yield return new WaitForSeconds(intervalo);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform padre;
        internal List<Transform> hijos = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => padre == null ? localPosition : padre.rotation * localPosition + padre.position;
            set => localPosition = padre == null ? value : Quaternion.Inverse(padre.rotation) * (value - padre.position);
        }

        public Quaternion rotation
        {
            get => padre == null ? localRotation : padre.rotation * localRotation;
            set => localRotation = padre == null ? value : Quaternion.Inverse(padre.rotation) * value;
        }

        public Transform parent => padre;
        public int childCount => hijos.Count;

        // World position and rotation are kept.
        public void SetParent(Transform nuevoPadre)
        {
            var pos = position;
            var rot = rotation;
            if (padre == null)
            {
                Host.roots.Remove(gameObject);
            }
            else
            {
                padre.hijos.Remove(this);
            }
            padre = nuevoPadre;
            if (padre == null)
            {
                Host.roots.Add(gameObject);
            }
            else
            {
                padre.hijos.Add(this);
            }
            position = pos;
            rotation = rot;
            Host.Awaken(gameObject);
        }

        // Throws past the last child, as Unity does.
        public Transform GetChild(int index) => hijos[index];

        /// <summary>
        /// A root reports 0 and SetSiblingIndex leaves roots unmoved, whereas Unity orders roots
        /// within the scene.
        /// </summary>
        public int GetSiblingIndex() => padre == null ? 0 : padre.hijos.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (padre != null)
            {
                padre.hijos.Remove(this);
                padre.hijos.Insert(Math.Clamp(index, 0, padre.hijos.Count), this);
            }
        }

        /// <summary>
        /// Matches a direct child's name only; Unity also accepts a path separated by slashes.
        /// </summary>
        public Transform Find(string n) => hijos.FirstOrDefault(h => h.name == n);

        public IEnumerator GetEnumerator() => hijos.ToList().GetEnumerator();

        public void Translate(Vector3 traslacion) => position += rotation * traslacion;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal void tomarLugarDe(Transform otro)
        {
            localPosition = otro.localPosition;
            localRotation = otro.localRotation;
            padre = otro.padre;
            hijos = otro.hijos;
            hijos.ForEach(h => h.padre = this);
            if (padre != null)
            {
                padre.hijos[padre.hijos.IndexOf(otro)] = this;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
