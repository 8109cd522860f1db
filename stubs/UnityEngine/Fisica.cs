// Stand-in for the Unity engine (UnityEngine): plain physics on flat ground, with the members that
// the game scripts call. A body with wheels is driven by their torques and turned by its steered
// wheels; rays hit boxes; triggers call OnTriggerEnter, OnTriggerStay and OnTriggerExit. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return Fisica.Cuerpo(transform); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Contiene(Vector3 puntoLocal)
        {
            return Math.Abs(puntoLocal.x - center.x) <= size.x / 2 && Math.Abs(puntoLocal.y - center.y) <= size.y / 2
                && Math.Abs(puntoLocal.z - center.z) <= size.z / 2;
        }
    }

    public struct WheelHit
    {
        public float sidewaysSlip;
    }

    public class WheelCollider : Component
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public float radius = 0.5f;

        /// <summary>Set by whoever plays the engine's part; GetGroundHit reports it.</summary>
        public float deslizamientoLateral;

        /// <summary>Follows the car's speed.</summary>
        public float rpm { get; internal set; }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            // Gives the wheel object's own position and the body's heading turned by steerAngle,
            // with no suspension travel or rolling spin, whereas Unity's pose includes both.
            pos = transform.position;
            Rigidbody rb = Fisica.Cuerpo(transform);
            quat = (rb != null ? rb.transform.rotation : transform.rotation) * Quaternion.Euler(0, steerAngle, 0);
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            // Always reports ground contact and fills only sidewaysSlip, from
            // deslizamientoLateral, in this stub; Unity returns false when the wheel is off the
            // ground and fills the other hit fields as well.
            hit = new WheelHit { sidewaysSlip = deslizamientoLateral };
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public Vector3 centerOfMass;
        internal Vector3 fuerzas;

        /// <summary>
        /// The position is ignored here, so the force never turns the body; Unity also adds the
        /// torque that a force off the centre of mass gives. Mover later uses only the horizontal
        /// part of the sum.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { fuerzas = fuerzas + force; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
        public Vector3 point;
    }

    /// <summary>Rays hit the boxes that are not triggers; a box that the ray starts inside is not hit.</summary>
    public static class Physics
    {
        /// <summary>
        /// In this stub only BoxColliders are hit, and triggers never are; Unity's raycasts also
        /// hit other collider shapes and, with its default settings, triggers.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Fisica.Rayo(ray.origin, ray.direction.normalized, maxDistance, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Fisica.Rayo(origin, direction.normalized, maxDistance, out hit);
        }
    }

    internal static class Fisica
    {
        static readonly List<Collider> colisionadores = new List<Collider>();
        static readonly List<Rigidbody> cuerpos = new List<Rigidbody>();
        static HashSet<long> tocando = new HashSet<long>();
        static readonly Dictionary<long, Collider[]> parejas = new Dictionary<long, Collider[]>();

        /// <summary>The body that a component belongs to: its own object's or its nearest parent's.</summary>
        internal static Rigidbody Cuerpo(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Rigidbody rb = t.GetComponent<Rigidbody>();
                if (rb != null) { return rb; }
            }
            return null;
        }

        internal static void Anadir(Component c)
        {
            if (c is Collider) { colisionadores.Add((Collider)c); }
            if (c is Rigidbody) { cuerpos.Add((Rigidbody)c); }
        }

        internal static void Quitar(Component c)
        {
            if (c is Collider) { colisionadores.Remove((Collider)c); }
            if (c is Rigidbody) { cuerpos.Remove((Rigidbody)c); }
        }

        internal static void Vaciar()
        {
            colisionadores.Clear();
            cuerpos.Clear();
            tocando.Clear();
            parejas.Clear();
        }

        internal static bool Rayo(Vector3 origen, Vector3 dir, float maximo, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float mejor = maximo;
            bool tocado = false;
            foreach (Collider c in colisionadores)
            {
                BoxCollider caja = c as BoxCollider;
                if (caja == null || caja.isTrigger || !caja.gameObject.activeInHierarchy) { continue; }
                Transform t = caja.transform;
                Vector3 o = t.InverseTransformPoint(origen);
                if (caja.Contiene(o)) { continue; }
                Vector3 d = t.InverseTransformPoint(origen + dir) - o;
                float entrada = 0, salida = mejor;
                if (!Tramo(o.x, d.x, caja.center.x, caja.size.x, ref entrada, ref salida)) { continue; }
                if (!Tramo(o.y, d.y, caja.center.y, caja.size.y, ref entrada, ref salida)) { continue; }
                if (!Tramo(o.z, d.z, caja.center.z, caja.size.z, ref entrada, ref salida)) { continue; }
                mejor = entrada;
                tocado = true;
                Rigidbody rb = caja.attachedRigidbody;
                hit = new RaycastHit { transform = rb != null ? rb.transform : t, distance = entrada, point = origen + dir * entrada };
            }
            return tocado;
        }

        static bool Tramo(float o, float d, float centro, float tamano, ref float entrada, ref float salida)
        {
            float min = centro - tamano / 2, max = centro + tamano / 2;
            if (Math.Abs(d) < 1e-8f) { return o >= min && o <= max; }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
            entrada = Math.Max(entrada, t1);
            salida = Math.Min(salida, t2);
            return entrada <= salida;
        }

        internal static void Paso(float dt)
        {
            foreach (Rigidbody rb in cuerpos.ToArray())
            {
                if (rb.gameObject.activeInHierarchy) { Mover(rb, dt); }
            }
            Disparadores();
        }

        /// <summary>
        /// Wheels push by motorTorque / radius and hold back by brakeTorque / radius, which stops the
        /// car but never turns it round; the steered wheels turn it as a bicycle would.
        /// </summary>
        static void Mover(Rigidbody rb, float dt)
        {
            Transform t = rb.transform;
            List<WheelCollider> ruedas = new List<WheelCollider>();
            BuscarRuedas(t, ruedas);
            // The vertical parts of the forces are dropped and no gravity acts, so a body keeps
            // its height; Unity applies gravity to bodies that use it.
            Vector3 horizontal = new Vector3(rb.fuerzas.x, 0, rb.fuerzas.z);
            rb.fuerzas = Vector3.zero;
            if (ruedas.Count == 0)
            {
                rb.velocity = (rb.velocity + horizontal * (dt / rb.mass)) * Math.Max(0, 1 - rb.drag * dt);
                t.position = t.position + rb.velocity * dt;
                return;
            }
            Vector3 delante = t.forward;
            float v = Vector3.Dot(rb.velocity, delante);
            float empuje = Vector3.Dot(horizontal, delante), freno = 0, giro = 0, delanteMax = float.MinValue, detrasMin = float.MaxValue;
            int giradas = 0;
            foreach (WheelCollider r in ruedas)
            {
                empuje += r.motorTorque / r.radius;
                freno += Math.Abs(r.brakeTorque) / r.radius;
                if (r.steerAngle != 0)
                {
                    giro += r.steerAngle;
                    giradas++;
                }
                float z = t.InverseTransformPoint(r.transform.position).z;
                delanteMax = Math.Max(delanteMax, z);
                detrasMin = Math.Min(detrasMin, z);
            }
            v += empuje / rb.mass * dt;
            float frenada = freno / rb.mass * dt;
            v = Math.Abs(v) <= frenada ? 0 : v - Math.Sign(v) * frenada;
            v *= Math.Max(0, 1 - rb.drag * dt);
            float guiñada = 0;
            if (giradas > 0)
            {
                float batalla = Math.Max(delanteMax - detrasMin, 1f);
                guiñada = v / batalla * (float)Math.Tan(giro / giradas * Mathf.Deg2Rad);
                t.rotation = t.rotation * Quaternion.Euler(0, guiñada * dt * Mathf.Rad2Deg, 0);
            }
            rb.velocity = t.forward * v;
            t.position = t.position + rb.velocity * dt;
            // In a turn the outer wheels roll faster than the inner ones.
            foreach (WheelCollider r in ruedas)
            {
                float lado = t.InverseTransformPoint(r.transform.position).x;
                r.rpm = (v - guiñada * lado) / (2 * (float)Math.PI * r.radius) * 60;
            }
        }

        static void BuscarRuedas(Transform t, List<WheelCollider> ruedas)
        {
            WheelCollider r = t.GetComponent<WheelCollider>();
            if (r != null) { ruedas.Add(r); }
            foreach (Transform h in t.hijos) { BuscarRuedas(h, ruedas); }
        }

        static void Caja(BoxCollider c, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 esquina = c.center + new Vector3((i & 1) == 0 ? -c.size.x / 2 : c.size.x / 2,
                    (i & 2) == 0 ? -c.size.y / 2 : c.size.y / 2, (i & 4) == 0 ? -c.size.z / 2 : c.size.z / 2);
                Vector3 p = c.transform.TransformPoint(esquina);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }

        /// <summary>Boxes are compared by the world-aligned boxes round them.</summary>
        static void Disparadores()
        {
            List<BoxCollider> cajas = new List<BoxCollider>();
            List<Rigidbody> dueños = new List<Rigidbody>();
            List<Vector3> minimos = new List<Vector3>(), maximos = new List<Vector3>();
            foreach (Collider c in colisionadores)
            {
                BoxCollider caja = c as BoxCollider;
                if (caja == null || !caja.gameObject.activeInHierarchy) { continue; }
                Vector3 min, max;
                Caja(caja, out min, out max);
                cajas.Add(caja);
                dueños.Add(caja.attachedRigidbody);
                minimos.Add(min);
                maximos.Add(max);
            }
            HashSet<long> ahora = new HashSet<long>();
            for (int i = 0; i < cajas.Count; i++)
            {
                for (int j = i + 1; j < cajas.Count; j++)
                {
                    // Two solid boxes that overlap are passed over, because this stub has no
                    // collision response and sends no OnCollision messages; Unity gives both for
                    // such pairs when a body is involved.
                    if (!cajas[i].isTrigger && !cajas[j].isTrigger) { continue; }
                    if (dueños[i] == dueños[j]) { continue; }
                    if (minimos[i].x > maximos[j].x || minimos[j].x > maximos[i].x || minimos[i].y > maximos[j].y
                        || minimos[j].y > maximos[i].y || minimos[i].z > maximos[j].z || minimos[j].z > maximos[i].z) { continue; }
                    BoxCollider a = cajas[i].id < cajas[j].id ? cajas[i] : cajas[j];
                    BoxCollider b = a == cajas[i] ? cajas[j] : cajas[i];
                    long clave = ((long)a.id << 32) | (uint)b.id;
                    ahora.Add(clave);
                    parejas[clave] = new Collider[] { a, b };
                    Avisar(a, b, tocando.Contains(clave) ? "OnTriggerStay" : "OnTriggerEnter");
                }
            }
            foreach (long clave in tocando)
            {
                Collider[] par;
                if (!ahora.Contains(clave) && parejas.TryGetValue(clave, out par) && !par[0].destruido && !par[1].destruido)
                {
                    Avisar(par[0], par[1], "OnTriggerExit");
                }
            }
            tocando = ahora;
        }

        static void Avisar(Collider a, Collider b, string mensaje)
        {
            Avisar(a.gameObject, a.attachedRigidbody, b, mensaje);
            Avisar(b.gameObject, b.attachedRigidbody, a, mensaje);
        }

        static void Avisar(GameObject g, Rigidbody rb, Collider otro, string mensaje)
        {
            foreach (Component c in g.componentes.ToArray())
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).iniciado) { Motor.Llamar((MonoBehaviour)c, mensaje, otro); }
            }
            if (rb != null && rb.gameObject != g) { Avisar(rb.gameObject, null, otro, mensaje); }
        }
    }
}
