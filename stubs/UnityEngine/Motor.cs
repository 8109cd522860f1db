// Stand-in for the Unity engine (UnityEngine): the life cycle of the behaviours (Awake, Start,
// FixedUpdate, Update, OnGUI, camera callbacks), Invoke, coroutines, scene loading and end-of-frame
// destruction, run by whoever plays the engine's part (the start, or a test). Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Motor
    {
        /// <summary>One frame is 0.01 s of game time; physics steps every 0.02 s.</summary>
        public const float paso = 0.01f;
        public const float pasoFijo = 0.02f;
        internal const BindingFlags Banderas = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const double margen = 1e-6;

        class Invocacion
        {
            public MonoBehaviour dueño;
            public string metodo;
            public double proxima;
            public float intervalo;
        }

        class Rutina
        {
            public MonoBehaviour dueño;
            public IEnumerator pasos;
            public double hasta;
        }

        internal static readonly List<GameObject> objetos = new List<GameObject>();
        internal static readonly List<MonoBehaviour> comportamientos = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
        static readonly List<Invocacion> invocaciones = new List<Invocacion>();
        static readonly List<Rutina> rutinas = new List<Rutina>();
        static readonly List<Object> porDestruir = new List<Object>();
        static string escenaPendiente;
        static bool construyendo;
        internal static bool enPrefab;
        internal static bool enFijo;
        static double tiempoFisica;

        public static string escena { get; private set; }
        public static long fotogramas { get; private set; }
        /// <summary>How many scenes have loaded, so that a scene loaded again is seen as new.</summary>
        public static int cargas { get; private set; }
        public static double tiempo { get { return fotogramas * (double)paso; } }

        /// <summary>Errors thrown by the scripts; like Unity, the engine prints them and goes on.</summary>
        public static readonly List<string> errores = new List<string>();

        /// <summary>The objects of the scene that have no parent, in the order they were made.</summary>
        public static GameObject[] Raices()
        {
            return objetos.FindAll(g => g.transform.parent == null).ToArray();
        }

        public static void RegistrarEscena(string nombre, Action construir) { escenas[nombre] = construir; }

        /// <summary>Empties the world and the clock; registered scenes and prefabs stay.</summary>
        public static void Reiniciar()
        {
            VaciarMundo();
            escena = null;
            escenaPendiente = null;
            fotogramas = 0;
            tiempoFisica = 0;
            errores.Clear();
            Resources.Vaciar();
        }

        static void VaciarMundo()
        {
            foreach (GameObject g in objetos)
            {
                g.destruido = true;
                foreach (Component c in g.componentes) { c.destruido = true; }
            }
            objetos.Clear();
            comportamientos.Clear();
            invocaciones.Clear();
            rutinas.Clear();
            porDestruir.Clear();
            Fisica.Vaciar();
        }

        /// <summary>Builds the scene registered under the name and runs the Awake of its objects.</summary>
        public static void Cargar(string nombre)
        {
            if (!escenas.ContainsKey(nombre)) { throw new ArgumentException("Scene '" + nombre + "' is not registered"); }
            VaciarMundo();
            escena = nombre;
            cargas++;
            construyendo = true;
            try { escenas[nombre](); }
            finally { construyendo = false; }
            foreach (MonoBehaviour b in comportamientos.ToArray()) { Despertar(b); }
        }

        internal static void PedirEscena(string nombre)
        {
            if (!escenas.ContainsKey(nombre))
            {
                throw new ArgumentException("Scene '" + nombre + "' couldn't be loaded: it is not registered");
            }
            escenaPendiente = nombre;
        }

        public static void Esperar(float segundos)
        {
            long fin = fotogramas + (long)Math.Round(segundos / paso);
            while (fotogramas < fin) { Fotograma(); }
        }

        public static void Fotograma()
        {
            fotogramas++;
            foreach (MonoBehaviour b in comportamientos.ToArray())
            {
                if (Vivo(b) && !b.iniciado)
                {
                    b.iniciado = true;
                    Llamar(b, "Start");
                }
            }
            while (tiempoFisica + pasoFijo <= tiempo + margen)
            {
                tiempoFisica += pasoFijo;
                enFijo = true;
                LlamarATodos("FixedUpdate");
                Fisica.Paso(pasoFijo);
                enFijo = false;
            }
            LlamarATodos("Update");
            foreach (Invocacion inv in invocaciones.ToArray())
            {
                while (invocaciones.Contains(inv) && inv.proxima <= tiempo + margen)
                {
                    if (inv.dueño.destruido) { invocaciones.Remove(inv); break; }
                    if (inv.intervalo > 0) { inv.proxima += inv.intervalo; }
                    else { invocaciones.Remove(inv); }
                    Llamar(inv.dueño, inv.metodo);
                }
            }
            foreach (Rutina r in rutinas.ToArray())
            {
                // A coroutine ends here once its behaviour is disabled, not only when its object
                // is inactive or destroyed; in Unity, disabling the behaviour leaves its
                // coroutines running.
                if (!Vivo(r.dueño)) { rutinas.Remove(r); }
                else if (r.hasta <= tiempo + margen) { Avanzar(r); }
            }
            // OnGUI runs once a frame here with no events, while Unity calls it at least twice a
            // frame, for layout and for each event.
            LlamarATodos("OnGUI");
            foreach (MonoBehaviour b in comportamientos.ToArray())
            {
                if (Vivo(b) && b.iniciado && b.GetComponent<Camera>() != null)
                {
                    Llamar(b, "OnPreCull");
                    Llamar(b, "OnPreRender");
                    Llamar(b, "OnPostRender");
                }
            }
            Input.FinFotograma();
            foreach (Object o in porDestruir.ToArray()) { Quitar(o); }
            porDestruir.Clear();
            if (escenaPendiente != null)
            {
                string nombre = escenaPendiente;
                escenaPendiente = null;
                Cargar(nombre);
            }
        }

        static bool Vivo(MonoBehaviour b)
        {
            return !b.destruido && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void LlamarATodos(string metodo)
        {
            foreach (MonoBehaviour b in comportamientos.ToArray())
            {
                if (b.iniciado && Vivo(b)) { Llamar(b, metodo); }
            }
        }

        /// <summary>Calls a script's method by name, public or private, if it has one.</summary>
        internal static void Llamar(MonoBehaviour b, string metodo, object argumento = null)
        {
            if (b.metodos == null) { b.metodos = new Dictionary<string, Delegate>(); }
            Delegate d;
            if (!b.metodos.TryGetValue(metodo, out d))
            {
                MethodInfo mi = b.GetType().GetMethod(metodo, Banderas);
                // Only methods returning void are taken, so an IEnumerator Start, which Unity runs
                // as a coroutine, is never called here.
                if (mi != null && mi.ReturnType == typeof(void))
                {
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0) { d = Delegate.CreateDelegate(typeof(Action), b, mi); }
                    else if (ps.Length == 1 && ps[0].ParameterType == typeof(Collider)) { d = Delegate.CreateDelegate(typeof(Action<Collider>), b, mi); }
                }
                b.metodos[metodo] = d;
            }
            if (d == null) { return; }
            try
            {
                if (d is Action<Collider>) { ((Action<Collider>)d)((Collider)argumento); }
                else { ((Action)d)(); }
            }
            catch (Exception e)
            {
                Error(e, b.GetType().Name + "." + metodo);
            }
        }

        /// <summary>Prints and keeps the error that a script's code threw where it ran.</summary>
        internal static void Error(Exception e, string donde)
        {
            string texto = e.GetType().Name + ": " + e.Message + " (" + donde + ")";
            errores.Add(texto);
            Console.Error.WriteLine("Error: " + texto);
        }

        internal static void Registrar(GameObject g)
        {
            g.enMundo = !enPrefab;
            if (g.enMundo) { objetos.Add(g); }
        }

        internal static void AlAnadir(Component c)
        {
            if (!c.gameObject.enMundo) { return; }
            Fisica.Anadir(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                comportamientos.Add(b);
                Despertar(b);
            }
        }

        static void Despertar(MonoBehaviour b)
        {
            if (construyendo || b.despierto || b.destruido || !b.gameObject.enMundo || !b.gameObject.activeInHierarchy) { return; }
            b.despierto = true;
            Llamar(b, "Awake");
        }

        internal static void Despertar(GameObject g)
        {
            foreach (Component c in g.componentes.ToArray())
            {
                if (c is MonoBehaviour) { Despertar((MonoBehaviour)c); }
            }
            foreach (Transform h in g.transform.hijos.ToArray()) { Despertar(h.gameObject); }
        }

        internal static void Destruir(Object o)
        {
            if (!ReferenceEquals(o, null) && !porDestruir.Contains(o)) { porDestruir.Add(o); }
        }

        static void Quitar(Object o)
        {
            if (o.destruido)
            {
                return;
            }
            GameObject g = o as GameObject;
            if (ReferenceEquals(g, null))
            {
                Component c = (Component)o;
                c.destruido = true;
                c.gameObject.componentes.Remove(c);
                QuitarComponente(c);
                return;
            }
            if (g.transform.parent != null) { g.transform.parent.hijos.Remove(g.transform); }
            QuitarArbol(g);
        }

        static void QuitarArbol(GameObject g)
        {
            g.destruido = true;
            objetos.Remove(g);
            foreach (Component c in g.componentes)
            {
                c.destruido = true;
                QuitarComponente(c);
            }
            foreach (Transform h in g.transform.hijos) { QuitarArbol(h.gameObject); }
        }

        static void QuitarComponente(Component c)
        {
            if (c is MonoBehaviour) { comportamientos.Remove((MonoBehaviour)c); }
            Fisica.Quitar(c);
        }

        /// <summary>
        /// Copies a GameObject and its children with every component. References between the
        /// copied objects are pointed at the copies and arrays are copied, as Unity does.
        /// </summary>
        internal static Object Clonar(Object original)
        {
            GameObject origen = (GameObject)original;
            Dictionary<Object, Object> mapa = new Dictionary<Object, Object>();
            List<Component> nuevos = new List<Component>();
            GameObject copia = CopiarArbol(origen, null, mapa, nuevos);
            copia.name = origen.name + "(Clone)";
            foreach (Component c in nuevos)
            {
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Banderas | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(c, Reubicar(f.GetValue(c), mapa));
                    }
                }
            }
            bool construyendoAntes = construyendo;
            construyendo = true;
            foreach (Component c in nuevos) { AlAnadir(c); }
            construyendo = construyendoAntes;
            Despertar(copia);
            return copia;
        }

        static object Reubicar(object valor, Dictionary<Object, Object> mapa)
        {
            Object o = valor as Object;
            Object destino;
            if (o != null && mapa.TryGetValue(o, out destino)) { return destino; }
            Array lista = valor as Array;
            if (lista == null) { return valor; }
            lista = (Array)lista.Clone();
            for (int i = 0; i < lista.Length; i++) { lista.SetValue(Reubicar(lista.GetValue(i), mapa), i); }
            return lista;
        }

        static GameObject CopiarArbol(GameObject g, Transform padre, Dictionary<Object, Object> mapa, List<Component> nuevos)
        {
            GameObject copia = new GameObject(g.name);
            copia.tag = g.tag;
            copia.activo = g.activo;
            mapa[g] = copia;
            mapa[g.transform] = copia.transform;
            copia.transform.SetParent(padre, false);
            copia.transform.localPosition = g.transform.localPosition;
            copia.transform.localRotation = g.transform.localRotation;
            copia.transform.localScale = g.transform.localScale;
            foreach (Component c in g.componentes)
            {
                if (c is Transform) { continue; }
                Component k = (Component)c.Copiar();
                k.gameObject = copia;
                k.AlClonar();
                copia.componentes.Add(k);
                mapa[c] = k;
                nuevos.Add(k);
            }
            foreach (Transform h in g.transform.hijos) { CopiarArbol(h.gameObject, copia.transform, mapa, nuevos); }
            return copia;
        }

        internal static void Programar(MonoBehaviour b, string metodo, float retraso, float intervalo)
        {
            invocaciones.Add(new Invocacion { dueño = b, metodo = metodo, proxima = tiempo + retraso, intervalo = intervalo });
        }

        internal static void Cancelar(MonoBehaviour b, string metodo)
        {
            invocaciones.RemoveAll(i => i.dueño == b && (metodo == null || i.metodo == metodo));
        }

        internal static Coroutine IniciarRutina(MonoBehaviour b, IEnumerator pasos)
        {
            Rutina r = new Rutina { dueño = b, pasos = pasos };
            rutinas.Add(r);
            Avanzar(r);
            return new Coroutine();
        }

        static void Avanzar(Rutina r)
        {
            bool sigue;
            try { sigue = r.pasos.MoveNext(); }
            catch (Exception e)
            {
                errores.Add(e.Message);
                Console.Error.WriteLine("Error: " + e.Message);
                sigue = false;
            }
            if (!sigue) { rutinas.Remove(r); return; }
            WaitForSeconds espera = r.pasos.Current as WaitForSeconds;
            // Any yielded value other than WaitForSeconds waits one frame here, so yielding
            // another coroutine does not wait for it to end as it does in Unity.
            r.hasta = tiempo + (espera != null ? espera.segundos : paso);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A frame always lasts 0.01 s of game time here, whatever real time it took; Unity
        /// measures each frame's length.
        /// </summary>
        public static float deltaTime { get { return Motor.enFijo ? Motor.pasoFijo : Motor.paso; } }
    }

    public enum KeyCode { X, Z }

    /// <summary>Keys and axes are set by whoever plays the engine's part; an axis not set reads 0.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> pulsadas = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> soltadas = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> ejes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode tecla) { return pulsadas.Contains(tecla); }
        public static bool GetKeyUp(KeyCode tecla) { return soltadas.Contains(tecla); }

        public static float GetAxis(string axisName)
        {
            float valor;
            // Any axis name is accepted; Unity throws ArgumentException for a name not set up in
            // its input settings and smooths keyboard axes, which this stub never does.
            return ejes.TryGetValue(axisName, out valor) ? valor : 0f;
        }

        /// <summary>Holds the axis at this value until it is set again.</summary>
        public static void FijarEje(string axisName, float valor) { ejes[axisName] = valor; }

        /// <summary>GetKeyDown answers true for the next frame only.</summary>
        public static void PulsarTecla(KeyCode tecla) { pulsadas.Add(tecla); }
        public static void SoltarTecla(KeyCode tecla) { soltadas.Add(tecla); }

        internal static void FinFotograma()
        {
            pulsadas.Clear();
            soltadas.Clear();
        }
    }

    /// <summary>Prefabs are registered by the start under the names that the scripts load.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> fabricas = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> cargados = new Dictionary<string, GameObject>();

        public static void Registrar(string nombre, Func<GameObject> fabrica) { fabricas[nombre] = fabrica; }

        internal static void Vaciar() { cargados.Clear(); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (!cargados.TryGetValue(path, out prefab))
            {
                Func<GameObject> fabrica;
                // The type argument is never checked, and the asset is the registered factory's
                // object, built once and named by the whole path; Unity returns null when the
                // asset is not of the asked type and names it after the file alone.
                if (!fabricas.TryGetValue(path, out fabrica)) { return null; }
                Motor.enPrefab = true;
                try { prefab = fabrica(); }
                finally { Motor.enPrefab = false; }
                prefab.name = path;
                cargados[path] = prefab;
            }
            return prefab;
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> valores = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            object v;
            return valores.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static float GetFloat(string key)
        {
            object v;
            return valores.TryGetValue(key, out v) && v is float ? (float)v : 0f;
        }

        public static void SetInt(string key, int value) { valores[key] = value; }
        public static void SetFloat(string key, float value) { valores[key] = value; }
        public static void DeleteKey(string key) { valores.Remove(key); }
        public static void DeleteAll() { valores.Clear(); }
    }

    public static class Debug
    {
        /// <summary>The last message logged.</summary>
        public static string ultimo;

        public static void Log(object message)
        {
            ultimo = Convert.ToString(message);
            Console.Error.WriteLine("Log: " + ultimo);
        }

        public static void LogError(object message, Object context = null)
        {
            ultimo = Convert.ToString(message);
            Console.Error.WriteLine("Error: " + ultimo);
        }

        /// <summary>
        /// Both draw nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        public static string urlAbierta;
        public static bool cerrada;

        /// <summary>
        /// Only records and prints the address; Unity opens it in the system's default handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            urlAbierta = url;
            Console.WriteLine("Opening " + url);
        }

        /// <summary>
        /// Only sets cerrada and prints; the frames go on running, whereas Unity stops the player.
        /// </summary>
        public static void Quit()
        {
            cerrada = true;
            Console.WriteLine("Application quits");
        }
    }

    /// <summary>The machine's own readings where it has them; the graphics memory is set by the start.</summary>
    public static class SystemInfo
    {
        /// <summary>
        /// These can be set, unlike Unity's read-only readings, and the graphics memory reads 0
        /// until the start sets it.
        /// </summary>
        public static int graphicsMemorySize { get; set; }
        public static int processorCount { get; set; } = Environment.ProcessorCount;
        public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int processorFrequency { get; set; } = FrecuenciaDeLaMaquina();

        static int FrecuenciaDeLaMaquina()
        {
            try
            {
                foreach (string linea in System.IO.File.ReadAllLines("/proc/cpuinfo"))
                {
                    if (linea.StartsWith("cpu MHz"))
                    {
                        return (int)double.Parse(linea.Split(':')[1], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.IO.IOException) { }
            return 0;
        }
    }

    /// <summary>Marks the root of a screen's UI; the start prints what stands under it.</summary>
    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
    }

    public class Camera : Behaviour
    {
        Matrix4x4 proyeccion = Perspectiva();

        public Matrix4x4 projectionMatrix { get { return proyeccion; } set { proyeccion = value; } }

        /// <summary>
        /// Does nothing here, as this camera keeps no world-to-camera matrix; Unity makes that
        /// matrix follow the camera's Transform again.
        /// </summary>
        public void ResetWorldToCameraMatrix() { }
        public void ResetProjectionMatrix() { proyeccion = Perspectiva(); }

        /// <summary>60 degrees of view, 16:9, near 0.3, far 1000.</summary>
        static Matrix4x4 Perspectiva()
        {
            float f = 1f / (float)Math.Tan(Math.PI / 6);
            Matrix4x4 m = Matrix4x4.identity;
            m[0, 0] = f * 9 / 16;
            m[1, 1] = f;
            m[2, 2] = -1000.3f / 999.7f;
            m[2, 3] = -600f / 999.7f;
            m[3, 2] = -1;
            m[3, 3] = 0;
            return m;
        }
    }

    public static class GL
    {
        public static bool invertido;
        /// <summary>
        /// Only stores the flag; Unity flips which faces are culled.
        /// </summary>
        public static void SetRevertBackfacing(bool revertBackFaces) { invertido = revertBackFaces; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame; an unknown name fails here.</summary>
        public static void LoadScene(string sceneName) { Motor.PedirEscena(sceneName); }
    }
}
