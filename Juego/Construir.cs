/*
 * Builds scene objects in code. Objeto makes a named GameObject and can place it under a parent,
 * and every other helper starts from it, adds one component, and sets that component's values or
 * wires its handlers. Controls take handlers with no arguments: Casilla and Desplegable drop the
 * new value, so a handler must read it back from the control. Zona puts a positioned object, a tag
 * and a trigger box together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Juego
{
    /// <summary>
    /// Lays out scene objects as the Unity editor would: named objects under their parents, with
    /// the components and the values that a designer gives them. Missing art is a blank object.
    /// </summary>
    public static class Construir
    {
        public static GameObject Objeto(string nombre, Transform padre = null, bool activo = true)
        {
            GameObject g = new GameObject(nombre);
            if (padre != null)
            {
                // With false the object's local position, rotation and scale are kept as set, so
                // later local values are measured from the parent and not from the world.
                g.transform.SetParent(padre, false);
            }
            g.SetActive(activo);
            return g;
        }

        public static GameObject Objeto(string nombre, Transform padre, Vector3 posicion)
        {
            GameObject g = Objeto(nombre, padre);
            // The position is set after parenting, so it counts from padre. With no parent it is
            // the world position.
            g.transform.localPosition = posicion;
            return g;
        }

        public static Transform Lienzo(string nombre)
        {
            GameObject g = Objeto(nombre);
            g.AddComponent<Canvas>();
            return g.transform;
        }

        public static Text Texto(string nombre, Transform padre, string texto = "", bool activo = true)
        {
            // activo is passed on, so a text can be made hidden and shown later by the scene's
            // code.
            Text t = Objeto(nombre, padre, activo).AddComponent<Text>();
            t.text = texto;
            return t;
        }

        /// <summary>A button whose press calls the handlers wired to it, in order.</summary>
        public static Button Boton(string nombre, Transform padre, params Action[] manejadores)
        {
            Button b = Objeto(nombre, padre).AddComponent<Button>();
            // Handlers are added in array order and run in that order on a press. With none
            // passed, the button does nothing.
            foreach (Action m in manejadores)
            {
                b.onClick.AddListener(m);
            }
            return b;
        }

        public static Toggle Casilla(string nombre, Transform padre, Action manejador)
        {
            Toggle t = Objeto(nombre, padre).AddComponent<Toggle>();
            // The new bool is dropped. The handler must read isOn itself.
            t.onValueChanged.AddListener(valor => manejador());
            return t;
        }

        public static Slider Deslizador(string nombre, Transform padre)
        {
            return Objeto(nombre, padre).AddComponent<Slider>();
        }

        public static Dropdown Desplegable(string nombre, Transform padre, Action manejador, params string[] opciones)
        {
            Dropdown d = Objeto(nombre, padre).AddComponent<Dropdown>();
            // Options are added after any already in the list. The selected index stays at its
            // start, and no change event fires.
            d.opciones.AddRange(opciones);
            d.onValueChanged.AddListener(valor => manejador());
            return d;
        }

        public static BoxCollider Caja(GameObject g, Vector3 centro, Vector3 tamano, bool disparador)
        {
            BoxCollider c = g.AddComponent<BoxCollider>();
            c.center = centro;
            c.size = tamano;
            c.isTrigger = disparador;
            return c;
        }

        /// <summary>A trigger across the track, 50 m wide, 10 m high and 3 m deep.</summary>
        public static GameObject Zona(string nombre, Transform padre, Vector3 posicion, string tag)
        {
            GameObject g = Objeto(nombre, padre, posicion);
            g.tag = tag;
            // A centre height of 5 with a height of 10 makes the box span 0 to 10 m above the
            // object's origin, so it stands on the track rather than half below it.
            Caja(g, new Vector3(0, 5, 0), new Vector3(50, 10, 3), true);
            return g;
        }
    }
}
