// Stand-in for the Unity engine (UnityEngine.UI and UnityEngine.Events): plain UI components with
// the members that the game scripts and the start call. Changing a toggle or a dropdown calls its
// listeners, as in Unity; a listener's error is printed and the others still run. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> oyentes = new List<Action>();
        public void AddListener(Action call) { oyentes.Add(call); }
        public void Invoke()
        {
            foreach (Action a in oyentes.ToArray())
            {
                try { a(); }
                catch (Exception e) { Motor.Error(e, a.Method.DeclaringType.Name + "." + a.Method.Name); }
            }
        }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> oyentes = new List<Action<T>>();
        public void AddListener(Action<T> call) { oyentes.Add(call); }
        public void Invoke(T valor)
        {
            foreach (Action<T> a in oyentes.ToArray())
            {
                try { a(valor); }
                catch (Exception e) { Motor.Error(e, a.Method.DeclaringType.Name + "." + a.Method.Name); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        bool valor;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return valor; }
            set
            {
                if (valor == value) { return; }
                valor = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Dropdown : Behaviour
    {
        int valor;
        public List<string> opciones = new List<string>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return valor; }
            set
            {
                if (valor == value) { return; }
                valor = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
