/*
 * Base class for the xUnit tests. Its constructor clears stored settings, registers scenes,
 * restarts Motor and resets the static fields that the game scripts share. Tests run one at a time
 * in a single process, so without this reset one test's state would carry into the next. The
 * helpers load a scene and give it one frame, press a button by its object's name, read texts and
 * components, spawn a prefab, and run frames until the scene changes.
 */
using System;
using ChartboostSDK;
using Juego;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pruebas
{
    /// <summary>
    /// Each test starts from an empty world, no stored settings and the games' statics at rest,
    /// with the start's scenes and prefabs registered.
    /// </summary>
    public abstract class Prueba
    {
        protected Prueba()
        {
            PlayerPrefs.DeleteAll();
            Escenas.Registrar();
            Motor.Reiniciar();
            SystemInfo.graphicsMemorySize = 1024;
            Chartboost.mostrados.Clear();
            Application.urlAbierta = null;
            Application.cerrada = false;
            MenuPrincipal.mododexojo = 0;
            ControlCarrera.cocheseleccionado = 0;
            Loadingsc.fase = 0;
            Controlchek1.segundopunto = false;
            Posiciones2.vueltavalida = false;
        }

        protected static void Cargar(string escena)
        {
            Motor.Cargar(escena);
            Motor.Fotograma();
        }

        /// <summary>Loads a scene that the test lays out itself.</summary>
        protected static void Escena(Action construir)
        {
            Motor.RegistrarEscena("prueba", construir);
            Cargar("prueba");
        }

        protected static void Tocar(string boton)
        {
            // Find returns null for a name that is not found. The test then fails with a null
            // reference error.
            GameObject.Find(boton).GetComponent<Button>().onClick.Invoke();
            // One frame runs after the press, so the test can check what the press caused.
            Motor.Fotograma();
        }

        protected static bool Visible(string nombre)
        {
            return GameObject.Find(nombre) != null;
        }

        protected static string Texto(string nombre)
        {
            return GameObject.Find(nombre).GetComponent<Text>().text;
        }

        protected static T De<T>(string nombre) where T : class
        {
            return GameObject.Find(nombre).GetComponent<T>();
        }

        protected static GameObject Coche(string prefab, float x, float z)
        {
            // The prefab is created and only then moved. The car is placed at ground height 0 at
            // the given x and z.
            GameObject coche = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab, typeof(GameObject)));
            coche.transform.position = new Vector3(x, 0, z);
            return coche;
        }

        /// <summary>Runs frames until the scene changes, for at most the given seconds.</summary>
        protected static void HastaEscena(float segundos)
        {
            string escena = Motor.escena;
            // The frame count is seconds over the step. With a step of 0.02, 2 seconds gives at
            // most 100 frames. The loop stops early as soon as Motor.escena changes.
            for (int i = 0; i < segundos / Motor.paso && Motor.escena == escena; i++)
            {
                Motor.Fotograma();
            }
        }
    }
}
