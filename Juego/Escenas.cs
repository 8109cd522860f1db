/*
 * Builds the game's scenes as object trees: Registrar gives Motor one builder for each scene name,
 * registers the car prefabs, and Motor calls a builder when its scene loads. Each builder makes
 * canvases, panels and controls with the Construir helpers, attaches the scripts and wires their
 * public fields and button callbacks to the objects it has just made. Every track name shares
 * EscenaPista, which lays out the same loop from Ruta, with the lap line, grid, checkpoints and
 * zones placed from mitadRecta and radio. Registrar has to run before the first scene load, as
 * Consola.Iniciar does.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Juego.Construir;

namespace Juego
{
    /// <summary>
    /// The scenes, under the names that the scripts load. Each holds the objects that its scripts
    /// look up by name or tag, or are handed in public fields. One loop layout serves every track.
    /// </summary>
    public static class Escenas
    {
        public const string splash = "Presentacion";
        /// <summary>
        /// Half of each straight and the radius of the two hairpins of the loop, in metres: about
        /// 4.1 km a lap, so that the AI cars' laps last over the minute that ControlCarrera times.
        /// </summary>
        public const float mitadRecta = 1000, radio = 30;
        /// <summary>The rows of the results tables: enough for the largest field, 15 cars.</summary>
        public const int filas = 15;

        public static void Registrar()
        {
            Motor.RegistrarEscena(splash, EscenaPresentacion);
            Motor.RegistrarEscena("M1", EscenaMenu);
            Motor.RegistrarEscena("Loading", EscenaCarga);
            // Every name in Loadingsc.pistas maps to the one EscenaPista builder, so the tracks
            // differ only in name.
            foreach (string pista in Loadingsc.pistas)
            {
                Motor.RegistrarEscena(pista, EscenaPista);
            }
            Motor.RegistrarEscena(ControlCarrera.escenaCopa, EscenaCopa);
            Prefabs.Registrar();
        }

        static void EscenaPresentacion()
        {
            Transform lienzo = Lienzo("Canvas");
            // Presentacion sits on the canvas itself and is given the two texts it writes to.
            Presentacion presentacion = lienzo.gameObject.AddComponent<Presentacion>();
            presentacion.info = Texto("info", lienzo);
            presentacion.loading = Texto("loading", lienzo);
        }

        static void EscenaMenu()
        {
            Transform lienzo = Lienzo("Menu");
            // MenuPrincipal, Opciones, Moverui and Publi all sit on the Menu canvas, and the
            // buttons below take their callbacks from all four.
            MenuPrincipal menu = lienzo.gameObject.AddComponent<MenuPrincipal>();
            Opciones opciones = lienzo.gameObject.AddComponent<Opciones>();
            Moverui mover = lienzo.gameObject.AddComponent<Moverui>();
            Publi publi = lienzo.gameObject.AddComponent<Publi>();

            Transform principal = Objeto("PanelPrincipal", lienzo).transform;
            menu.m_principal = principal.gameObject;
            Boton("Championship", principal, menu.Campeonato);
            Boton("QuickRace", principal, menu.Carrera);
            Boton("TimeTrial", principal, menu.Timeatack);
            Boton("Multiplayer", principal, menu.Multiplayer);
            Boton("Options", principal, menu.Opciones);
            Boton("FullVersion", principal, menu.PanelComprar);
            Boton("Ad", principal, menu.Inter);
            Boton("MoreGames", principal, publi.Instir);
            Boton("EraseAll", principal, menu.BorrarAllPrefs);
            Boton("Exit", principal, menu.SalirJuegoPregunta);

            Transform campeonato = Objeto("PanelCampeonato", lienzo).transform;
            menu.m_campeonato = campeonato.gameObject;
            Boton("NewChampionship", campeonato, menu.BorrarCampeonato);
            menu.botonContinue = Boton("Continue", campeonato, menu.ContinCampeo).gameObject;
            Boton("Back", campeonato, menu.Iramenuprincipal);

            Transform borrar = Objeto("PanelBorrarCampeonato", lienzo).transform;
            menu.m_borrar_campeonato = borrar.gameObject;
            Texto("pregunta", borrar, "Erase the saved championship?");
            Boton("Yes", borrar, menu.BorrarCampeonatoPregunta);
            Boton("No", borrar, menu.Iramenuprincipal);

            Transform salir = Objeto("PanelSalir", lienzo).transform;
            menu.m_confirmarsalir = salir.gameObject;
            Texto("pregunta", salir, "Exit the game?");
            Boton("Yes", salir, menu.SalirJuego);
            Boton("No", salir, menu.Iramenuprincipal);

            // Unlike the other panels this one is made with false, so the purchase panel starts
            // off screen; Buy and Close are its own controls.
            Transform comprar = Objeto("PanelComprar", lienzo, false).transform;
            menu.panelcomprar = comprar.gameObject;
            Texto("info", comprar, "Full version: every car and every track.");
            Boton("Buy", comprar, menu.Fullversion);
            Boton("Close", comprar, menu.PanelComprarOff);

            Transform elegir = Objeto("PanelElegirCoche", lienzo).transform;
            menu.m_elegircoche = elegir.gameObject;
            Transform plataforma = Objeto("Plataforma", elegir).transform;
            menu.plataforma = plataforma.gameObject;
            // The six platform cars have the same names as the player prefabs in
            // Prefabs.jugadores, Rojo through RojoHalo, and each has a matching image in
            // PanelInfo.
            menu.cocheRojo = Objeto("Rojo", plataforma);
            menu.cocheAzul = Objeto("Azul", plataforma);
            menu.cocheNegro = Objeto("Negro", plataforma);
            menu.cocheRojo2 = Objeto("Rojo2", plataforma);
            menu.cocheGris = Objeto("Gris", plataforma);
            menu.cocheRojoHalo = Objeto("RojoHalo", plataforma);
            Transform info = Objeto("PanelInfo", elegir).transform;
            menu.panelinfo = info.gameObject;
            menu.cocheRojoIma = Objeto("RojoImagen", info);
            menu.cocheAzulIma = Objeto("AzulImagen", info);
            menu.cocheNegroIma = Objeto("NegroImagen", info);
            menu.cocheRojo2Ima = Objeto("Rojo2Imagen", info);
            menu.cocheGrisIma = Objeto("GrisImagen", info);
            menu.cocheRojoHaloIma = Objeto("RojoHaloImagen", info);
            Transform circuito = Objeto("PanelCircuito", elegir).transform;
            menu.panelcircuit = circuito.gameObject;
            menu.barcelona = Objeto("Barcelona", circuito);
            menu.monza = Objeto("Monza", circuito);
            menu.hokeinjein = Objeto("Hockenheim", circuito);
            menu.barein = Objeto("Barein", circuito);
            menu.austria = Objeto("Austria", circuito);
            menu.australia = Objeto("Australia", circuito);
            menu.canada = Objeto("Canada", circuito);
            menu.china = Objeto("China", circuito);
            menu.silverstone = Objeto("Silverstone", circuito);
            menu.interlagos = Objeto("Interlagos", circuito);
            menu.nombrecircuit = Texto("nombrecircuit", circuito);
            menu.infocircuit = Texto("infocircuit", circuito);
            menu.botoniz = Boton("Previous", elegir, menu.Movdizquier).gameObject;
            menu.botondere = Boton("Next", elegir, menu.Movderecha).gameObject;
            // The counts set here are stored before the choice goes on.
            Boton("Go", elegir, opciones.GuardarAlgunasCosas, menu.Irafase);
            Boton("Back", elegir, menu.Iramenuprincipal);
            menu.candado = Objeto("Padlock", elegir);
            // Also made with false, so the locked notice starts off screen.
            menu.textbloqueado = Texto("Locked", elegir, "Race the championship to unlock it.", false).gameObject;
            // Opciones holds the Text and MenuPrincipal the GameObject of the same count display,
            // so both scripts act on one object; the laps count below is shared the same way.
            opciones.oponets = Texto("CarsCount", elegir);
            menu.iacars = opciones.oponets.gameObject;
            menu.bmenos = Boton("CarsMinus", elegir, opciones.MenosCoches).gameObject;
            menu.bmas = Boton("CarsPlus", elegir, opciones.MasCoches).gameObject;
            opciones.cvuelts = Texto("LapsCount", elegir);
            menu.vueltsocul = opciones.cvuelts.gameObject;
            menu.bmenos2 = Boton("LapsMinus", elegir, opciones.MenosVueltas).gameObject;
            menu.bmas2 = Boton("LapsPlus", elegir, opciones.MasVueltas).gameObject;

            Transform panelOpciones = Objeto("PanelOpciones", lienzo).transform;
            menu.m_opciones = panelOpciones.gameObject;
            opciones.casilla1 = Casilla("Buttons", panelOpciones, opciones.Botones);
            opciones.casilla2 = Casilla("Gyroscope", panelOpciones, opciones.giroscopio);
            opciones.autofrenocasilla = Casilla("AutoBrake", panelOpciones, opciones.Autofrenar);
            opciones.autogascasilla = Casilla("AutoGas", panelOpciones, opciones.AutoGas);
            opciones.ayudavolantecasilla = Casilla("SteeringHelp", panelOpciones, opciones.AyudaVol);
            opciones.espejocasilla = Casilla("Mirror", panelOpciones, opciones.Espello);
            opciones.sombracasilla = Casilla("Shadows", panelOpciones, opciones.Sombra);
            opciones.mapcasilla = Casilla("Map", panelOpciones, opciones.Mapa);
            opciones.slider1 = Deslizador("Sensitivity1", panelOpciones);
            opciones.sensibilidad1 = Texto("Sensitivity1Value", panelOpciones);
            opciones.slider2 = Deslizador("Sensitivity2", panelOpciones);
            opciones.sensibilidad2 = Texto("Sensitivity2Value", panelOpciones);
            // The options are listed Low, Medium, High, so index 0 is Low for the dropdown
            // command.
            opciones.calidadgrafica = Desplegable("Quality", panelOpciones, opciones.Graficosdrow, "Low", "Medium", "High");
            Boton("Reset", panelOpciones, opciones.Resetear);
            Boton("Save", panelOpciones, opciones.GuardarAlgunasCosas);
            Boton("Back", panelOpciones, menu.Iramenuprincipal);

            // The touch layout editor; the buttons stand where ResetearPosicions puts them.
            Transform panelMover = Objeto("PanelMover", panelOpciones).transform;
            mover.boton = Texto("Selected", panelMover);
            // The four images for the plain button scheme use exactly the coordinates of the
            // race's touch buttons in EscenaPista, so the editor and the race start from one
            // layout; a change to one set needs the same change to the other.
            mover.gas = Objeto("GasImage", panelMover, new Vector3(1076.164f, 163.5767f, 0));
            mover.brake = Objeto("BrakeImage", panelMover, new Vector3(874.8191f, 165.1917f, 0));
            mover.derecha = Objeto("RightImage", panelMover, new Vector3(360.4029f, 167.0607f, 0));
            mover.izquierda = Objeto("LeftImage", panelMover, new Vector3(135.4664f, 167.0705f, 0));
            // The two gyroscope images have positions of their own, near the gas and left-turn
            // spots.
            mover.gasGiros = Objeto("GasGyroImage", panelMover, new Vector3(1075.973f, 162.6619f, 0));
            mover.brakeG = Objeto("BrakeGyroImage", panelMover, new Vector3(135.6148f, 163.3899f, 0));
            Boton("EditLayout", panelMover, mover.EntrarAmover);
            Boton("NextButton", panelMover, mover.PasarSiguienteBot);
            Boton("MoveRight", panelMover, mover.MoverenX);
            Boton("MoveLeft", panelMover, mover.MoverenXResta);
            Boton("MoveUp", panelMover, mover.MoverenY);
            Boton("MoveDown", panelMover, mover.MoverenYResta);
            Boton("Bigger", panelMover, mover.MasTamaño);
            Boton("Smaller", panelMover, mover.MenosTamaño);
            Boton("ResetLayout", panelMover, mover.ResetearPosicions);
            Boton("SaveLayout", panelMover, mover.Gravar);
        }

        static void EscenaCarga()
        {
            Transform lienzo = Lienzo("Canvas");
            // The loading scene shows only this text; Loadingsc on the canvas holds the scene's
            // logic.
            Texto("loading", lienzo, "Loading...");
            lienzo.gameObject.AddComponent<Loadingsc>();
        }

        static void EscenaCopa()
        {
            Transform lienzo = Lienzo("Canvas");
            // The three medals are children of Trofeo, which carries mOVERcOPA, while the text and
            // the Continue button sit on the canvas.
            mOVERcOPA copa = Objeto("Trofeo", lienzo).AddComponent<mOVERcOPA>();
            copa.oro = Objeto("Gold", copa.transform);
            copa.plata = Objeto("Silver", copa.transform);
            copa.bronce = Objeto("Bronze", copa.transform);
            copa.texto = Texto("texto", lienzo);
            Boton("Continue", lienzo, copa.Continuar);
        }

        /// <summary>
        /// The waypoints of the loop, from the lap line up the first straight, round the right-hand
        /// hairpins and back.
        /// </summary>
        public static void Ruta(Transform padre)
        {
            // All points go under one Ruta object; with padre null it is a root of the scene.
            Transform ruta = Objeto("Ruta", padre).transform;
            // First straight at x = 0: z = 0, 100, ... 900, ten points, stopping short of 1000,
            // where the hairpin starts.
            for (float z = 0; z < mitadRecta; z += 100)
            {
                Punto(ruta, 0, z);
            }
            for (int a = 0; a < 6; a++)
            {
                // Six points 30° apart, from 0° to 150°: (0, 1000), (30, 1030) at 90° and (56,
                // 1015) at 150°. The 180° point, (60, 1000), is left to the next loop, which
                // starts there.
                double t = a * Math.PI / 6;
                Punto(ruta, radio - radio * (float)Math.Cos(t), mitadRecta + radio * (float)Math.Sin(t));
            }
            // Back straight at x = 2 radio = 60, from z = 1000 down to -900: twenty points.
            for (float z = mitadRecta; z > -mitadRecta; z -= 100)
            {
                Punto(ruta, 2 * radio, z);
            }
            for (int a = 0; a < 6; a++)
            {
                double t = a * Math.PI / 6;
                // The mirror of the first hairpin, below the straights: (60, -1000), (30, -1030),
                // (4, -1015).
                Punto(ruta, radio + radio * (float)Math.Cos(t), -mitadRecta - radio * (float)Math.Sin(t));
            }
            // The last straight runs from -1000 up to -100 and closes back to Punto0 at (0, 0): 52
            // points in all.
            for (float z = -mitadRecta; z < 0; z += 100)
            {
                Punto(ruta, 0, z);
            }
        }

        static void Punto(Transform ruta, float x, float z)
        {
            // Names come from the running child count, so the points are Punto0 to Punto51 in
            // driving order, provided nothing else is added under ruta.
            Objeto("Punto" + ruta.childCount, ruta, new Vector3(x, 0, z));
        }

        /// <summary>
        /// Rows under "tempos": a header "panel0", then one row a car with "nom", "best" and "final".
        /// </summary>
        static GameObject Tabla(string nombre, Transform padre, params string[] cabecera)
        {
            GameObject panel = Objeto(nombre, padre);
            Transform tempos = Objeto("tempos", panel.transform).transform;
            Transform titulo = Objeto("panel0", tempos).transform;
            foreach (string c in cabecera)
            {
                // Each heading text is named after its own caption, e.g. "Driver".
                Texto(c, titulo, c);
            }
            // Rows run fila1 to fila15 after the header panel0.
            for (int i = 1; i <= filas; i++)
            {
                Transform fila = Objeto("fila" + i, tempos).transform;
                Texto("nom", fila);
                Texto("best", fila);
                Texto("final", fila);
            }
            return panel;
        }

        static void EscenaPista()
        {
            Ruta(null);
            // The lap line sits at the origin, on the route's first waypoint.
            GameObject meta = Zona("Meta", null, Vector3.zero, "Untagged");
            ControlCarrera carrera = meta.AddComponent<ControlCarrera>();
            carrera.posparrilla = new Transform[filas];
            for (int i = 0; i < filas; i++)
            {
                // Two staggered columns behind the line, 8 m apart: slot 0 at (-3, -12), slot 1 at
                // (3, -20), slot 14 at (-3, -124).
                GameObject hueco = Objeto("Parrilla" + i, null, new Vector3(i % 2 == 0 ? -3 : 3, 0, -12 - 8 * i));
                // Each slot gets a 2.5 by 5 m box flagged true, as the cars' trigger sensors are.
                Caja(hueco, new Vector3(0, 0.5f, 0), new Vector3(2.5f, 1, 5), true);
                hueco.AddComponent<PosParrilla>();
                carrera.posparrilla[i] = hueco.transform;
            }
            // Checkpoints: one halfway down the back straight at (60, 0), and one on the last
            // straight at (0, -900), 100 m past the second hairpin.
            Zona("Control1", null, new Vector3(2 * radio, 0, 0), "Untagged").AddComponent<Controlchek>();
            Zona("Control2", null, new Vector3(0, 0, -mitadRecta + 100), "Untagged").AddComponent<Controlchek1>();
            // Braking zones lie 100 m before each hairpin on the straight that leads into it, each
            // with a passing speed of 100.
            Zona("Frenada1", null, new Vector3(0, 0, mitadRecta - 100), "Zonafrenada").AddComponent<VelocidadesPaso>().velocidadpaso = 100;
            Zona("Frenada2", null, new Vector3(2 * radio, 0, -mitadRecta + 100), "Zonafrenada").AddComponent<VelocidadesPaso>().velocidadpaso = 100;
            // Overtaking zones lie 50 m after each hairpin: (0, -950) and (60, 950).
            Zona("Adelantar1", null, new Vector3(0, 0, -mitadRecta + 50), "Zonaadelantar");
            Zona("Adelantar2", null, new Vector3(2 * radio, 0, mitadRecta - 50), "Zonaadelantar");
            Objeto("Sol").AddComponent<solseguir>();
            GameObject espejo = Objeto("CamaraEspejo");
            // The mirror camera lives on the same object as its Espejo.
            espejo.AddComponent<Espejo>().camara = espejo.AddComponent<Camera>();

            Transform hud = Lienzo("HUD");
            Texto("posicion", hud);
            Texto("vueltas", hud);
            Texto("tiempVuelta", hud);
            Texto("tiempoultima", hud);
            Texto("recordvuelta", hud);
            Texto("diferenciatiempos", hud);
            // FramesContador gets the fps text to write to.
            hud.gameObject.AddComponent<FramesContador>().texto = Texto("fps", hud);
            Transform semaforo = Objeto("semaforopanel", hud).transform;
            Objeto("rojopanel", semaforo);
            Objeto("ambarpanel", semaforo);
            Objeto("verdepanel", semaforo);
            // The race results and the championship standings share one row layout; only the
            // headings differ.
            carrera.paneltempos = Tabla("Results", hud, "Driver", "Best", "Time");
            carrera.panelCamp = Tabla("Standings", hud, "Driver", "Race", "Points");
            carrera.botonsiguPOs = Boton("Next", hud, carrera.Siguiente).gameObject;
            // These arrays are sized to filas, the number of rows in each table.
            carrera.posicionestablaNombre = new Text[filas];
            carrera.posicionestabla = new Text[filas];
            carrera.posicionesmejorV = new Text[filas];
            carrera.puntCamptablaNombre = new Text[filas];
            carrera.puntCarrera = new Text[filas];
            carrera.puntCampeonato = new Text[filas];

            Transform enCarrera = Lienzo("CanvasInGame");
            GameObject controles = Objeto("Controles", enCarrera);
            // The touch buttons stand where Moverui.ResetearPosicions puts them, until Moverui
            // loads the stored layout; the gyroscope scheme's two are not on screen in a race.
            Moverui mover = enCarrera.gameObject.AddComponent<Moverui>();
            mover.gas = TactilEn("GasButton", controles.transform, 1076.164f, 163.5767f);
            mover.brake = TactilEn("BrakeButton", controles.transform, 874.8191f, 165.1917f);
            mover.izquierda = TactilEn("LeftTurnButton", controles.transform, 135.4664f, 167.0705f);
            mover.derecha = TactilEn("RightTurnButton", controles.transform, 360.4029f, 167.0607f);
            mover.gasGiros = Objeto("GasGyroButton", controles.transform, false);
            mover.brakeG = Objeto("BrakeGyroButton", controles.transform, false);
            // MenuPausa is given two panels: the touch controls and a Pause object.
            enCarrera.gameObject.AddComponent<MenuPausa>().paneles = new GameObject[] { controles, Objeto("Pause", enCarrera) };
        }

        /// <summary>
        /// Makes a touch button at (x, y) with CheckInput, the component that Consola's hold and
        /// release commands press and let go.
        /// </summary>
        static GameObject TactilEn(string nombre, Transform padre, float x, float y)
        {
            GameObject boton = Objeto(nombre, padre, new Vector3(x, y, 0));
            boton.AddComponent<CheckInput>();
            return boton;
        }
    }
}
