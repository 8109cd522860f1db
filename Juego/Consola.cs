/*
 * Drives the game from text: Main feeds each line of standard input to Consola, which registers
 * the scenes, loads the splash scene and then turns each line into a UI action, key press or wait.
 * Each accepted action is followed by one frame through Motor. Each scene load that the frame
 * triggers then gets a first frame of its own before the screen is printed. The printout walks the
 * active root objects, writing each canvas as an indented tree of the elements worth showing and
 * each rigid body as a car line. Motor.cargas and cargaMostrada together tell Ejecutar whether a
 * newly loaded scene still needs its first frame.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Juego
{
    /// <summary>
    /// Plays the engine's part: starts at the splash, runs frames and takes one typed command a
    /// line. After each command it prints what the screen shows.
    /// </summary>
    public class Consola
    {
        /// <summary>
        /// The one help text: Main prints it at start and Orden adds it to the reply for an unknown
        /// command, so a new command needs both a case in Orden and a mention here.
        /// </summary>
        public const string ayuda = "Commands: tap BUTTON | toggle NAME on|off | slider NAME VALUE | dropdown NAME INDEX"
            + " | hold NAME|Z|X | release NAME|Z|X | wait SECONDS | screen | quit";

        readonly TextWriter salida;
        /// <summary>
        /// The Motor.cargas value when a scene's first frame was last run. While the two differ,
        /// Ejecutar still owes the latest loaded scene a frame. It starts at 0 and only ever moves
        /// to match Motor.cargas.
        /// </summary>
        int cargaMostrada;

        public Consola(TextWriter salida)
        {
            this.salida = salida;
        }

        /// <summary>
        /// A 1 GB graphics card: the machine has none to read.
        /// </summary>
        public void Iniciar()
        {
            SystemInfo.graphicsMemorySize = 1024;
            // Registration comes before the load so that Motor.Cargar can build the splash from
            // its name.
            Escenas.Registrar();
            Motor.Reiniciar();
            Motor.Cargar(Escenas.splash);
            // "screen" does nothing itself, so this only gives the splash its first frame, and any
            // scene that frame loads, then prints the result.
            Ejecutar("screen");
        }

        /// <summary>Runs one command; false once the game has quit.</summary>
        public bool Ejecutar(string linea)
        {
            // Empty entries are dropped, so extra spaces pass: "  tap   Back " gives ["tap",
            // "Back"].
            string[] partes = linea.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are accepted and run nothing, not even a
            // frame, so a file of commands can carry remarks.
            if (partes.Length == 0 || partes[0].StartsWith("#"))
            {
                return true;
            }
            string error = Orden(partes);
            // A rejected command prints its reason and runs no frame, but the session goes on.
            if (error != null)
            {
                salida.WriteLine(error);
                return true;
            }
            // A scene just loaded, or loaded again, runs its first frame, so that what Start shows
            // is on screen.
            while (Motor.cargas != cargaMostrada && partes[0] != "quit")
            {
                salida.WriteLine("== Scene " + Motor.escena + " ==");
                // The count is recorded before the frame on purpose: if that frame's Start loads
                // yet another scene, cargas moves on and the loop runs again for the new scene.
                cargaMostrada = Motor.cargas;
                Motor.Fotograma();
            }
            if (partes[0] != "quit")
            {
                Pantalla();
            }
            // Besides the typed quit, the session also ends once game code has closed the
            // application.
            return partes[0] != "quit" && !Application.cerrada;
        }

        string Orden(string[] p)
        {
            // A missing argument becomes "" or leaves conNumero false, so each case's usage check
            // rejects it instead of indexing past the array.
            string nombre = p.Length > 1 ? p[1] : "";
            float numero = 0;
            // Invariant culture keeps "0.5" meaning one half whatever the machine's locale.
            bool conNumero = p.Length > 2 && float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out numero);
            switch (p[0])
            {
                case "tap":
                    Button boton = Buscar<Button>(nombre);
                    if (boton == null) { return "No button " + nombre + " on screen"; }
                    boton.onClick.Invoke();
                    break;
                case "toggle":
                    Toggle casilla = Buscar<Toggle>(nombre);
                    if (casilla == null || p.Length < 3 || (p[2] != "on" && p[2] != "off")) { return "Usage: toggle NAME on|off, with NAME on screen"; }
                    casilla.isOn = p[2] == "on";
                    break;
                case "slider":
                    Slider deslizador = Buscar<Slider>(nombre);
                    if (deslizador == null || !conNumero) { return "Usage: slider NAME VALUE, with NAME on screen"; }
                    deslizador.value = numero;
                    break;
                case "dropdown":
                    Dropdown desplegable = Buscar<Dropdown>(nombre);
                    // The index must fall inside opciones. A fraction is cut toward zero, so
                    // "dropdown Quality 1.7" picks option 1.
                    if (desplegable == null || !conNumero || numero < 0 || numero >= desplegable.opciones.Count) { return "Usage: dropdown NAME INDEX, with NAME on screen"; }
                    desplegable.value = (int)numero;
                    break;
                case "hold":
                case "release":
                    bool pulsar = p[0] == "hold";
                    // Z and X go to keyboard input; any other name must be an on-screen touch
                    // button carrying CheckInput.
                    if (nombre == "Z" || nombre == "X")
                    {
                        KeyCode tecla = nombre == "Z" ? KeyCode.Z : KeyCode.X;
                        if (pulsar) { Input.PulsarTecla(tecla); } else { Input.SoltarTecla(tecla); }
                        break;
                    }
                    CheckInput tactil = Buscar<CheckInput>(nombre);
                    if (tactil == null) { return "No touch button " + nombre + " on screen"; }
                    if (pulsar) { tactil.ButtonPressed(); } else { tactil.ButtonNotPressed(); }
                    break;
                case "wait":
                    // wait reads its seconds from the second word and returns before the single
                    // frame that the other actions get.
                    if (!float.TryParse(nombre, NumberStyles.Float, CultureInfo.InvariantCulture, out numero) || numero <= 0)
                    {
                        return "Usage: wait SECONDS";
                    }
                    Motor.Esperar(numero);
                    return null;
                case "screen":
                // Neither acts: screen only leads on to the printout, and quit to the end of the
                // session.
                case "quit":
                    return null;
                default:
                    return "Unknown command. " + ayuda;
            }
            // One frame after the action lets the game's own frame code react to the press or new
            // value before the screen is printed.
            Motor.Fotograma();
            return null;
        }

        /// <summary>
        /// Finds an object by name and takes its T component; null when no object has that name or
        /// it has no T.
        /// </summary>
        static T Buscar<T>(string nombre) where T : class
        {
            GameObject g = GameObject.Find(nombre);
            return g == null ? null : g.GetComponent<T>();
        }

        /// <summary>
        /// The active UI under each canvas, one line an element, and one line a car.
        /// </summary>
        public void Pantalla()
        {
            StringBuilder texto = new StringBuilder();
            // A stamp of the game clock, e.g. "-- 3.50 s --".
            texto.AppendLine(string.Format(CultureInfo.InvariantCulture, "-- {0:0.00} s --", Motor.tiempo));
            foreach (GameObject g in Motor.Raices())
            {
                // Only active roots are walked here; their children are reached through Elemento.
                if (g.transform.parent != null || !g.activeSelf)
                {
                    continue;
                }
                if (g.GetComponent<Canvas>() != null)
                {
                    Elemento(g, "", texto);
                }
                Rigidbody cuerpo = g.GetComponent<Rigidbody>();
                if (cuerpo != null)
                {
                    Vector3 p = g.transform.position;
                    // Speed is metres a second times 3.6, so 50 m/s shows as 180 km/h. The
                    // position gives x and z, the ground plane.
                    texto.AppendLine(string.Format(CultureInfo.InvariantCulture, "car {0}: {1:0} km/h at ({2:0}, {3:0}) heading {4:0}",
                        g.name, cuerpo.velocity.magnitude * 3.6f, p.x, p.z, g.transform.rotation.rumbo));
                }
            }
            salida.Write(texto.ToString());
        }

        /// <summary>
        /// Appends g and its active descendants to texto, indented two more spaces each level, and
        /// returns whether anything was written. Children go into their own builder first, so a
        /// plain container (Describir gives null) is printed only when something under it was, or
        /// when it has no children at all. A panel whose buttons are all inactive vanishes, while
        /// an empty leaf image still shows its name and place. An inactive object hides its whole
        /// subtree.
        /// </summary>
        static bool Elemento(GameObject g, string sangria, StringBuilder texto)
        {
            if (!g.activeSelf)
            {
                return false;
            }
            string linea = Describir(g);
            StringBuilder hijos = new StringBuilder();
            bool conHijos = false;
            for (int i = 0; i < g.transform.childCount; i++)
            {
                conHijos |= Elemento(g.transform.GetChild(i).gameObject, sangria + "  ", hijos);
            }
            if (linea == null && (conHijos || g.transform.childCount == 0))
            {
                linea = g.name + Lugar(g.transform);
            }
            // A text element with no text ("") writes nothing, and a container with nothing
            // printed below it stays out as well.
            if (linea == "" || (linea == null && !conHijos))
            {
                return conHijos;
            }
            texto.AppendLine(sangria + linea);
            texto.Append(hijos);
            return true;
        }

        /// <summary>
        /// Gives the line for a known UI component. The components are checked in this order, so an
        /// object with several of them shows as the first match. The result is "" for a Text with
        /// no text and null for none of them; e.g. a Toggle that is on gives "Shadows [x]".
        /// </summary>
        static string Describir(GameObject g)
        {
            Text t = g.GetComponent<Text>();
            if (t != null)
            {
                // Line breaks become " / " so that each element stays on one line; the colour is
                // printed only when it isn't white.
                return t.text == "" ? "" : g.name + ": " + t.text.Replace("\n", " / ") + (t.color == Color.white ? "" : " (" + t.color + ")");
            }
            if (g.GetComponent<Button>() != null)
            {
                return "[" + g.name + "]";
            }
            Toggle casilla = g.GetComponent<Toggle>();
            if (casilla != null)
            {
                return g.name + (casilla.isOn ? " [x]" : " [ ]");
            }
            Slider deslizador = g.GetComponent<Slider>();
            if (deslizador != null)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} = {1:0.00}", g.name, deslizador.value);
            }
            Dropdown desplegable = g.GetComponent<Dropdown>();
            if (desplegable != null)
            {
                return g.name + " = " + desplegable.opciones[desplegable.value];
            }
            CheckInput tactil = g.GetComponent<CheckInput>();
            if (tactil != null)
            {
                return "(" + g.name + (tactil.isButtonPressed ? ", held)" : ")") + Lugar(g.transform);
            }
            return null;
        }

        /// <summary>
        /// Builds the suffix from local position and scale, leaving out a (0, 0) position and a
        /// scale of 1. For example, (1076.164, 163.5767) at scale 0.8 gives " at (1076.2, 163.6)
        /// scale 0.8".
        /// </summary>
        static string Lugar(Transform t)
        {
            Vector3 p = t.localPosition;
            string lugar = p.x == 0 && p.y == 0 ? "" : string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", p.x, p.y);
            return t.localScale.x == 1 ? lugar : lugar + string.Format(CultureInfo.InvariantCulture, " scale {0:0.0}", t.localScale.x);
        }
    }

    public static class Program
    {
        /// <summary>
        /// Each input line is echoed with "&gt; " so that the transcript shows commands beside
        /// their output. Reading stops at end of input or when Ejecutar returns false.
        /// </summary>
        public static void Main()
        {
            Consola consola = new Consola(Console.Out);
            Console.WriteLine(Consola.ayuda);
            consola.Iniciar();
            string linea;
            while ((linea = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + linea);
                if (!consola.Ejecutar(linea))
                {
                    break;
                }
            }
        }
    }
}
