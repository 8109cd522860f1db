// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours with
// the members that the game scripts and the start call. Not the engine; Motor runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int ultimoId;
        internal int id = ++ultimoId;
        internal bool destruido;
        string nombre;

        public virtual string name { get { return nombre; } set { nombre = value; } }

        /// <summary>A copy of the fields, with an id of its own.</summary>
        internal Object Copiar()
        {
            Object copia = (Object)MemberwiseClone();
            copia.id = ++ultimoId;
            return copia;
        }

        public static void Destroy(Object objeto) { Motor.Destruir(objeto); }

        /// <summary>Copies the object with its children; the copy is named "name(Clone)".</summary>
        public static Object Instantiate(Object original) { return Motor.Clonar(original); }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool anulA = ReferenceEquals(a, null) || a.destruido;
            bool anulB = ReferenceEquals(b, null) || b.destruido;
            if (anulA || anulB) { return anulA && anulB; }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Equals compares references only, so a destroyed object does not Equals null here, unlike
        /// Unity, whose Equals follows the same null rule as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }
        /// <summary>
        /// This gives the bare name, unlike Unity, which adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool activo = true;
        internal bool enMundo;
        internal readonly List<Component> componentes = new List<Component>();
        readonly Transform transformPropio;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transformPropio = new Transform();
            transformPropio.gameObject = this;
            componentes.Add(transformPropio);
            Motor.Registrar(this);
        }

        public Transform transform { get { return transformPropio; } }
        public bool activeSelf { get { return activo; } }
        public bool activeInHierarchy
        {
            get { return activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Turning an object on runs the Awake that it was waiting for.</summary>
        public void SetActive(bool valor)
        {
            activo = valor;
            if (valor) { Motor.Despertar(this); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T componente = new T();
            componente.gameObject = this;
            componentes.Add(componente);
            Motor.AlAnadir(componente);
            return componente;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in componentes)
            {
                if (c is T && !c.destruido) { return c as T; }
            }
            return null;
        }

        /// <summary>Only active objects are found, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Motor.objetos)
            {
                // A name is matched as a whole, unlike Unity, which reads a name with '/' as a
                // path through the hierarchy.
                if (!g.destruido && g.name == name && g.activeInHierarchy) { return g; }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in Motor.objetos)
            {
                // A tag that is not defined gives null in this stub, unlike Unity, which throws.
                if (!g.destruido && g.tag == tag && g.activeInHierarchy) { return g; }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        /// <summary>Clears what a copy made by Instantiate must not share with its original.</summary>
        internal virtual void AlClonar() { }
    }

    public class Transform : Component
    {
        Vector3 posicionLocal;
        Quaternion rotacionLocal = Quaternion.identity;
        Vector3 escalaLocal = Vector3.one;
        Transform padre;
        internal readonly List<Transform> hijos = new List<Transform>();

        public Transform parent { get { return padre; } }

        public void SetParent(Transform nuevoPadre, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (padre != null) { padre.hijos.Remove(this); }
            padre = nuevoPadre;
            if (padre != null) { padre.hijos.Add(this); }
            // Only position and rotation are kept, unlike Unity, which keeps the world scale too.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 localPosition { get { return posicionLocal; } set { posicionLocal = value; } }
        public Quaternion localRotation { get { return rotacionLocal; } set { rotacionLocal = value; } }
        public Vector3 localScale { get { return escalaLocal; } set { escalaLocal = value; } }

        public Vector3 position
        {
            get { return padre == null ? posicionLocal : padre.TransformPoint(posicionLocal); }
            set { posicionLocal = padre == null ? value : padre.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return padre == null ? rotacionLocal : padre.rotation * rotacionLocal; }
            set { rotacionLocal = padre == null ? value : Quaternion.Inverse(padre.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direccion) { return rotation * direccion; }

        public Vector3 TransformPoint(Vector3 punto)
        {
            Vector3 p = posicionLocal + rotacionLocal * Vector3.Scale(escalaLocal, punto);
            return padre == null ? p : padre.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 punto)
        {
            Vector3 p = padre == null ? punto : padre.InverseTransformPoint(punto);
            p = Quaternion.Inverse(rotacionLocal) * (p - posicionLocal);
            return new Vector3(p.x / escalaLocal.x, p.y / escalaLocal.y, p.z / escalaLocal.z);
        }

        public void Rotate(Vector3 angulos) { rotacionLocal = rotacionLocal * Quaternion.Euler(angulos); }

        public int childCount { get { return hijos.Count; } }
        public Transform GetChild(int indice) { return hijos[indice]; }

        /// <summary>Finds a child by name, active or not.</summary>
        public Transform Find(string n)
        {
            foreach (Transform h in hijos)
            {
                if (!h.destruido && h.name == n) { return h; }
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it runs nothing, unlike Unity, where it calls
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float segundos;
        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto;
        internal bool iniciado;
        internal Dictionary<string, Delegate> metodos;

        internal override void AlClonar()
        {
            despierto = false;
            iniciado = false;
            metodos = null;
        }

        public void Invoke(string methodName, float time) { Motor.Programar(this, methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Motor.Programar(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName) { Motor.Cancelar(this, methodName); }
        public void CancelInvoke() { Motor.Cancelar(this, null); }

        public Coroutine StartCoroutine(IEnumerator rutina) { return Motor.IniciarRutina(this, rutina); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Motor.IniciarRutina(this, (IEnumerator)GetType().GetMethod(methodName, Motor.Banderas).Invoke(this, null));
        }
    }
}
