using Coches;
using UnityEngine;
using static Juego.Construir;

namespace Juego
{
    /// <summary>
    /// The car prefabs that the races load by name: a body with four wheels (0 and 1 steer), its
    /// centre of mass, the ray origins of the AI scripts and a child trigger that the lap line and
    /// the checkpoints see.
    /// </summary>
    public static class Prefabs
    {
        public static readonly string[] jugadores = { "Rojo", "Azul", "Negro", "Rojo2", "Gris", "RojoHalo" };
        public static readonly string[] oponentes = { "IArojoNovo", "IAazul", "IAnegro", "IAgris", "IArojo2", "IArojoHalo" };

        public static void Registrar()
        {
            foreach (string nombre in jugadores)
            {
                Resources.Registrar(nombre, CocheJugador);
            }
            foreach (string nombre in oponentes)
            {
                Resources.Registrar(nombre, CocheIA);
            }
            Resources.Registrar("IAferraro", CocheIAAntiguo);
        }

        static readonly Vector3 tamanoCoche = new Vector3(2, 1, 4.6f);
        /// <summary>Shared by the AI cars: each gear 0.8 of the one before, so a shift up keeps
        /// the engine over minEngineRpm.</summary>
        static readonly float[] marchasIA = { 26.4f, 21.1f, 16.9f, 13.5f, 10.8f, 8.6f, 6.9f };

        static GameObject Carroceria(string tag, string disparador, WheelCollider[] ruedas, Transform[] mallas, out Transform com)
        {
            GameObject coche = Objeto("coche");
            coche.tag = tag;
            coche.AddComponent<Rigidbody>().mass = 640;
            coche.AddComponent<AudioSource>();
            coche.AddComponent<WaypointProgressTracker>();
            GameObject cuerpo = Objeto("Carroceria", coche.transform);
            cuerpo.tag = tag;
            Caja(cuerpo, new Vector3(0, 0.4f, 0), tamanoCoche, false);
            GameObject sensor = Objeto(disparador, coche.transform);
            sensor.tag = disparador;
            Caja(sensor, new Vector3(0, 0.4f, 0), tamanoCoche, true);
            com = Objeto("com", coche.transform, new Vector3(0, 0.3f, 0)).transform;
            string[] nombres = { "DelanteraIzquierda", "DelanteraDerecha", "TraseraIzquierda", "TraseraDerecha" };
            for (int i = 0; i < 4; i++)
            {
                Vector3 sitio = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.6f : -1.6f);
                ruedas[i] = Objeto("Rueda" + nombres[i], coche.transform, sitio).AddComponent<WheelCollider>();
                ruedas[i].radius = 0.35f;
                mallas[i] = Objeto("Malla" + nombres[i], coche.transform, sitio).transform;
            }
            return coche;
        }

        static Transform Rayo(string nombre, GameObject coche, float x, float z)
        {
            return Objeto(nombre, coche.transform, new Vector3(x, 0.5f, z)).transform;
        }

        static GameObject CocheJugador()
        {
            Transform com;
            WheelCollider[] ruedas = new WheelCollider[4];
            Transform[] mallas = new Transform[4];
            GameObject coche = Carroceria("Playeryo", "colliderplayer", ruedas, mallas, out com);
            CarControl2 control = coche.AddComponent<CarControl2>();
            control.ruedascollider = ruedas;
            control.meshrueda = mallas;
            control.com = com;
            control.mobileInput = true;
            control.GearRatio = new float[] { 23f, 17.9f, 13.9f, 10.8f, 8.4f, 6.5f };
            control.velocidadruedaMarcha = new float[] { 0, 40, 70, 100, 130, 160 };
            // Enough torque for the AI cars' top speed in sixth gear, and a shift point that each
            // gear reaches before its speed levels off.
            control.EngineTorke = 50;
            control.maxEngineRPM = 12600;
            control.minEngineRpm = 9000;
            // CarControl2 takes a tenth of the speed in km/h off the steering, so at the car's top
            // speed of 221 km/h the turn buttons still steer.
            control.maxgiro = 25;
            control.corteRpm = 17000;
            control.frenodeRueda = 200;
            control.frenotorque = 800;
            control.frenotorquemano = 3000;
            return coche;
        }

        static GameObject CocheIA()
        {
            Transform com;
            WheelCollider[] ruedas = new WheelCollider[4];
            Transform[] mallas = new Transform[4];
            GameObject coche = Carroceria("Player", "collideropp", ruedas, mallas, out com);
            ControlCocheIA2 ia = coche.AddComponent<ControlCocheIA2>();
            ia.ruedascollider = ruedas;
            ia.meshrueda = mallas;
            ia.com = com;
            ia.GearRatio = marchasIA;
            ia.EngineTorke = 24;
            ia.downForce = 0.5f;
            ia.salidarallodelanteroIzquierda = Rayo("RayoDelanteroIzquierdo", coche, -0.9f, 2.2f);
            ia.salidarallodelanteroDerecha = Rayo("RayoDelanteroDerecho", coche, 0.9f, 2.2f);
            ia.salidarallodelanteroIzquierda2 = Rayo("RayoDelanteroIzquierdo2", coche, -0.7f, 2.2f);
            ia.salidarallodelanteroDerecha2 = Rayo("RayoDelanteroDerecho2", coche, 0.7f, 2.2f);
            ia.salidaralloLateralIzquierda = Rayo("RayoLateralIzquierdo", coche, -0.9f, 0);
            ia.salidaralloLateralDerecha = Rayo("RayoLateralDerecho", coche, 0.9f, 0);
            ia.salidaralloDELANTERO = Rayo("RayoDelantero", coche, 0, 2.2f);
            return coche;
        }

        static GameObject CocheIAAntiguo()
        {
            Transform com;
            WheelCollider[] ruedas = new WheelCollider[4];
            Transform[] mallas = new Transform[4];
            GameObject coche = Carroceria("Player", "collideropp", ruedas, mallas, out com);
            ControlCocheIA ia = coche.AddComponent<ControlCocheIA>();
            ia.ruedascollider = ruedas;
            ia.meshrueda = mallas;
            ia.com = com;
            ia.GearRatio = marchasIA;
            ia.EngineTorke = 24;
            ia.downForce = 0.5f;
            // Under the rear wheels' launch torque (EngineTorke by the first gear), so that the
            // launch rule's braked front wheels let the car pull away.
            ia.frenotorque = 500;
            ia.sombra = Objeto("Sombra", coche.transform);
            ia.salidarallodelanteroIzquierda = Rayo("RayoDelanteroIzquierdo", coche, -0.9f, 2.2f);
            ia.salidarallodelanteroDerecha = Rayo("RayoDelanteroDerecho", coche, 0.9f, 2.2f);
            ia.salidaralloLateralIzquierda = Rayo("RayoLateralIzquierdo", coche, -0.9f, 0);
            ia.salidaralloLateralDerecha = Rayo("RayoLateralDerecho", coche, 0.9f, 0);
            ia.salidaralloDELANTERO = Rayo("RayoDelantero", coche, 0, 2.2f);
            GameObject buscador = Objeto("Buscadorobstaculos", coche.transform, new Vector3(0, 0.5f, 2.2f));
            buscador.transform.localRotation = Quaternion.Euler(90, 0, 0);
            buscador.AddComponent<Buscadorobstaculos>().cocheIA = coche;
            Objeto("RallosLaterales", coche.transform).AddComponent<RallosLaterales>().m_CarController = coche;
            return coche;
        }
    }
}
