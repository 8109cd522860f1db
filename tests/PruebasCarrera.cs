/*
 * Tests the race flow end to end. The scenes covered are the start lights, lap counting with its
 * two checkpoints, lap times and their differences, the AI waypoint follower, the position
 * readout, the Loading scene's choice of track, championship points and progression, the finish
 * screen, and a full start driven through the console. Most tests set PlayerPrefs or static game
 * fields first, load a scene, then move the cars with Por and Vuelta while advancing Motor time
 * with Esperar or Fotograma, and read the UI texts back. Lap times in these tests come out
 * predictable: each Vuelta spends seven Por steps of 0.04 s, or 0.28 s, on top of whatever the
 * test waits between laps.
 */
using System.IO;
using ChartboostSDK;
using Juego;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Pruebas
{
    public class PruebasCarrera : Prueba
    {
        /// <summary>A quick race on the first track, the player's car in the last grid slot.</summary>
        static GameObject Carrera(int participantes, int vueltas)
        {
            // Setting mododexojo to 1 runs the race outside the championship. The Campeonato tests
            // leave it unset and get standings and points, and in the Loading test it makes the
            // track follow Loadingsc.fase instead of Faseguardada.
            MenuPrincipal.mododexojo = 1;
            PlayerPrefs.SetInt("Oponentes", participantes);
            PlayerPrefs.SetInt("Vueltas", vueltas);
            Cargar("barcelona");
            return ControlCarrera.jugador;
        }

        static ControlCarrera Meta()
        {
            return De<ControlCarrera>("Meta");
        }

        /// <summary>Puts the car at a spot of the track for one physics step.</summary>
        static void Por(GameObject coche, float x, float z)
        {
            coche.transform.position = new Vector3(x, 0, z);
            // Zeroing the velocity keeps speed left from earlier steps from carrying the car off
            // the placed spot before the triggers see it.
            coche.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // The short wait lets the physics step run with the car at the new spot, so any
            // trigger there fires before the next Por moves it.
            Motor.Esperar(0.04f);
        }

        /// <summary>Round the far hairpin, through both checkpoints and over the lap line.</summary>
        static void Vuelta(GameObject coche)
        {
            Por(coche, 30, 1030);
            // The points (60, 0) and (0, -900) are the two checkpoints; the Puntos test shows that
            // a lap counts only when the car has passed both since the last lap.
            Por(coche, 60, 0);
            Por(coche, 30, -1030);
            Por(coche, 0, -900);
            // The last three steps cross the lap line at z = 0 going from negative to positive z.
            Por(coche, 0, -20);
            Por(coche, 0, 0);
            Por(coche, 0, 20);
        }

        [Fact]
        public void Carrera_SemaforoVueltasTiemposYAnunciosPorVuelta()
        {
            // With two cars and the player in the last slot, the position starts at 2/2 and the
            // lap count at 0.
            GameObject jugador = Carrera(2, 6);
            Assert.Equal("Pos: 2/2", Texto("posicion"));
            Assert.Equal("Lap: 0/6", Texto("vueltas"));
            // Lights timeline from the load: nothing is lit up to 1.9 s, red shows by 2.05 s, and
            // green replaces it by 4.05 s. That is also when the salida flags of both car
            // controllers turn true, releasing the cars. The whole light panel is gone by 6.15 s.
            Motor.Esperar(1.9f);
            Assert.False(Visible("rojopanel") || Visible("ambarpanel") || Visible("verdepanel"));
            Motor.Esperar(0.15f);
            Assert.True(Visible("rojopanel") && !Visible("ambarpanel"));
            Assert.False(ControlCocheIA2.salida);
            Motor.Esperar(2);
            Assert.True(Visible("verdepanel") && !Visible("rojopanel"));
            Assert.True(ControlCocheIA2.salida && Coches.CarControl2.salida);
            Motor.Esperar(2.1f);
            Assert.False(Visible("semaforopanel"));

            // The first Vuelta only completes the crossing from the grid, which counts as lap 1
            // without a timed lap before it.
            Vuelta(jugador);
            Assert.Equal("Lap: 1/6", Texto("vueltas"));
            Motor.Esperar(2);
            Vuelta(jugador);
            // The lap time is 2 s waited plus 7 × 0.04 s of Por steps, 2.28 s, shown as
            // minutes:seconds:hundredths. Being the first timed lap, it is also the best and shows
            // green.
            Assert.Equal("Last: 00:02:28", Texto("tiempoultima"));
            Assert.Equal("Best: 00:02:28", Texto("recordvuelta"));
            Assert.Equal(Color.green, De<Text>("tiempoultima").color);
            Assert.StartsWith("Time: 00:00:", Texto("tiempVuelta"));
            Motor.Esperar(3);
            Vuelta(jugador);
            // The next lap is 3 + 0.28 = 3.28 s, one second slower, so the last time and the
            // +00:01:00 difference both turn red.
            Assert.Equal("Last: 00:03:28", Texto("tiempoultima"));
            Assert.Equal(Color.red, De<Text>("tiempoultima").color);
            Assert.Equal("+00:01:00", Texto("diferenciatiempos"));
            Assert.Equal(Color.red, De<Text>("diferenciatiempos").color);
            Motor.Esperar(1);
            Vuelta(jugador);
            // This lap is 1 + 0.28 = 1.28 s. The difference is taken against the previous lap
            // (1.28 − 3.28 = −2.00), not against the best of 2.28 s, which would give −1.00; it
            // shows green and the best drops to 1.28 s.
            Assert.Equal("-00:02:00", Texto("diferenciatiempos"));
            Assert.Equal(Color.green, De<Text>("diferenciatiempos").color);
            Assert.Equal("Best: 00:01:28", Texto("recordvuelta"));
            Motor.Esperar(3.1f);
            // After a little over three seconds the difference text is cleared.
            Assert.Equal("", Texto("diferenciatiempos"));
            Vuelta(jugador);
            Vuelta(jugador);
            Vuelta(jugador);
            // Six timed laps after the grid crossing leave the counter at 7 of 6.
            Assert.Equal("Lap: 7/6", Texto("vueltas"));
            // The ad record holds four entries, alternating interstitial and rewarded video at the
            // Home Screen location.
            Assert.Equal(new[] { "interstitial at Home Screen", "rewarded video at Home Screen", "interstitial at Home Screen", "rewarded video at Home Screen" },
                Chartboost.mostrados);
        }

        [Fact]
        public void Puntos_LaVueltaCuentaSoloTrasLosDosControlesQueMuestranLaDiferencia()
        {
            GameObject jugador = Carrera(2, 5);
            // Seven seconds takes the race past the lights, so the car can move and cross lines.
            Motor.Esperar(7);
            // Crossing the line twice with no checkpoint in between counts only once.
            Por(jugador, 0, 0);
            Por(jugador, 0, 20);
            Por(jugador, 0, 0);
            Por(jugador, 0, 20);
            Assert.Equal("Lap: 1/5", Texto("vueltas"));
            // Passing a single checkpoint before the line is not enough for a lap.
            Por(jugador, 60, 0);
            Por(jugador, 0, -20);
            Por(jugador, 0, 0);
            Assert.Equal("Lap: 1/5", Texto("vueltas"));
            // With the second checkpoint passed as well, the next crossing counts lap 2.
            Por(jugador, 0, -900);
            Por(jugador, 0, -20);
            Por(jugador, 0, 0);
            Assert.Equal("Lap: 2/5", Texto("vueltas"));

            Motor.Esperar(2);
            // Each checkpoint shows a difference with a + sign. It clears after about three
            // seconds, and the other checkpoint shows it again.
            Por(jugador, 60, 0);
            Assert.StartsWith("+", Texto("diferenciatiempos"));
            Motor.Esperar(3.05f);
            Assert.Equal("", Texto("diferenciatiempos"));
            Por(jugador, 0, -900);
            Assert.StartsWith("+", Texto("diferenciatiempos"));
        }

        [Fact]
        public void Seguidor_LleveAlCocheIAPorLaRutaVueltaTrasVuelta()
        {
            Carrera(2, 5);
            GameObject ia = GameObject.Find("IAazul(Clone)");
            WaypointProgressTracker seguidor = ia.GetComponent<WaypointProgressTracker>();
            // The AI car starts 11 to 13 units short of the route's zero point, behind the line.
            Assert.InRange(seguidor.progressDistance, -13, -11);
            // The track length is two straights of 2 × mitadRecta each plus two half circles.
            // Atan2(0, −1) is π, so the curves add 2π × radio.
            float largo = 2 * 2 * Escenas.mitadRecta + 2 * Mathf.Atan2(0, -1) * Escenas.radio;
            // Over 170 one-second steps the AI car must stay inside the oval's footprint, x from
            // −15 to 75 and z within ±1070.
            for (int i = 0; i < 170; i++)
            {
                Motor.Esperar(1);
                Vector3 p = ia.transform.position;
                Assert.InRange(p.x, -15, 75);
                Assert.InRange(p.z, -1070, 1070);
            }
            // After those 170 s, its progress lies between two and three track lengths.
            Assert.InRange(seguidor.progressDistance, 2 * largo, 3 * largo);
            Assert.True(ia.GetComponent<ControlCocheIA2>().CurrentGear > 0);
        }

        [Fact]
        public void Posicion_SigueAlCocheQueVaDelante()
        {
            GameObject jugador = Carrera(2, 5);
            // Eleven seconds into the race, the AI car has moved ahead of the player.
            Motor.Esperar(11);
            Assert.Equal("Pos: 2/2", Texto("posicion"));
            float delante = GameObject.Find("IAazul(Clone)").transform.position.z + 60;
            // The player is placed 60 units ahead of the AI car in two steps, then the readout is
            // checked 0.6 s later.
            Por(jugador, 0, delante / 2);
            Por(jugador, 0, delante);
            Motor.Esperar(0.6f);
            Assert.Equal("Pos: 1/2", Texto("posicion"));
        }

        [Fact]
        public void Cargando_EligeLaPistaDeLaFaseDelCampeonatoODeLaEleccion()
        {
            // Outside the quick race, Loading picks the track from the saved phase 4 and ignores
            // Loadingsc.fase; one frame is enough for it to switch scene.
            PlayerPrefs.SetInt("Faseguardada", 4);
            Loadingsc.fase = 7;
            Cargar("Loading");
            Motor.Fotograma();
            Assert.Equal("austria", Motor.escena);

            // With mododexojo at 1, the same fase 7 picks china instead.
            MenuPrincipal.mododexojo = 1;
            Loadingsc.fase = 7;
            Cargar("Loading");
            Motor.Fotograma();
            Assert.Equal("china", Motor.escena);
        }

        /// <summary>From the menu, Championship then Continue, on to the first frame of the race.</summary>
        static void Continuar()
        {
            // The two frames let the championship track load and run its first frame.
            Tocar("Championship");
            Tocar("Continue");
            Motor.Fotograma();
            Motor.Fotograma();
        }

        /// <summary>Next on the results three times: the standings, sorted, then on.</summary>
        static void Siguientes(int posicion)
        {
            // posi fakes the player's finishing place. In the test below, 4 repeats the track,
            // while 3 and 0 move on.
            ControlCarrera.posi = posicion;
            for (int i = 0; i < 3; i++)
            {
                Meta().Siguiente();
            }
            HastaEscena(0.05f);
            Motor.Fotograma();
        }

        [Fact]
        public void Campeonato_PuntosClasificacionYVueltaAlMenuQueDesbloqueaYContinua()
        {
            // Loaded without mododexojo, barcelona runs as a championship race with the player in
            // Rojo(Clone).
            PlayerPrefs.SetInt("CoChsMAx", 2);
            Cargar("barcelona");
            GameObject jugador = ControlCarrera.jugador;
            Assert.Equal("Rojo(Clone)", jugador.name);
            ControlCarrera carrera = Meta();
            // The test waits up to 300 s for the AI to finish, which fills the first results row.
            for (int i = 0; i < 300 && carrera.posicionestablaNombre[0].text == ""; i++)
            {
                Motor.Esperar(1);
            }
            Assert.Equal("1: M.Schumacher", carrera.posicionestablaNombre[0].text);
            // The grid crossing first, then three full laps, finish the player second.
            Por(jugador, 0, 0);
            Por(jugador, 0, 20);
            for (int i = 0; i < 3; i++)
            {
                Vuelta(jugador);
            }
            Assert.Equal("2: Player", carrera.posicionestablaNombre[1].text);
            Motor.Esperar(1.1f);
            // About a second after the finish, the points are stored under each driver's name: 26
            // for the winner, 20 for second.
            Assert.Equal(26, PlayerPrefs.GetInt("M.Schumacher"));
            Assert.Equal(20, PlayerPrefs.GetInt("player"));

            Tocar("Next");
            Assert.True(Visible("Standings"));
            Assert.False(Visible("Results"));
            // The first Next shows the standings with each race's points beside them.
            Assert.Equal("-player", carrera.puntCamptablaNombre[1].text);
            Assert.Equal("+ 26", carrera.puntCarrera[0].text);
            Assert.Equal("+ 20", carrera.puntCarrera[1].text);
            Tocar("Next");
            // The second Next sorts the table, clears the race points and stores the player's
            // championship place.
            Assert.Equal("1- M.Schumacher", carrera.puntCamptablaNombre[0].text);
            Assert.Equal("2- player", carrera.puntCamptablaNombre[1].text);
            Assert.Equal("", carrera.puntCarrera[0].text);
            Assert.Equal(2, PlayerPrefs.GetInt("Posicioncam"));
            Tocar("Next");
            Motor.Fotograma();
            Assert.Equal("M1", Motor.escena);
            // The third Next returns to the menu with the saved phase moved on to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Faseguardada"));

            Tocar("QuickRace");
            Tocar("Go");
            Tocar("Next");
            // In the quick race menu the second track, Italy, is now unlocked.
            Assert.Equal("Italy", Texto("nombrecircuit"));
            Assert.False(Visible("Padlock"));
            Tocar("Back");
            Tocar("Back");
            Continuar();
            // Continue carries on the championship at the next track with the same car.
            Assert.Equal("monza", Motor.escena);
            Assert.Equal("Rojo(Clone)", ControlCarrera.jugador.name);
        }

        [Fact]
        public void Campeonato_FueraDeLosCuatroSeRepiteYTrasElUltimoTramoLaCopaLoDesbloqueaTodo()
        {
            // Starting from saved phase 8, Continue goes to silverstone.
            PlayerPrefs.SetInt("CoChsMAx", 5);
            PlayerPrefs.SetInt("Faseguardada", 8);
            Cargar("M1");
            Continuar();
            Assert.Equal("silverstone", Motor.escena);
            // Finishing with posi 4 sends the player back to the menu with the same track to
            // repeat.
            Siguientes(4);
            Assert.Equal("M1", Motor.escena);
            Continuar();
            Assert.Equal("silverstone", Motor.escena);
            // posi 3 moves on to interlagos.
            Siguientes(3);
            Continuar();
            Assert.Equal("interlagos", Motor.escena);
            // After the last track, a finish with posi 0 goes to the Copa scene and saves phase 9.
            Siguientes(0);
            Assert.Equal("Copa", Motor.escena);
            Assert.Equal(9, PlayerPrefs.GetInt("Faseguardada"));

            // Two Continues leave the Copa scene for the menu.
            Tocar("Continue");
            Tocar("Continue");
            Motor.Fotograma();
            Tocar("QuickRace");
            // Five cars further along in the car list, none shows a padlock.
            for (int i = 0; i < 5; i++)
            {
                Tocar("Next");
            }
            Assert.False(Visible("Padlock"));
            Tocar("Go");
            // Nine tracks along, Brazil is unlocked as well.
            for (int i = 0; i < 9; i++)
            {
                Tocar("Next");
            }
            Assert.Equal("Brazil", Texto("nombrecircuit"));
            Assert.False(Visible("Padlock"));
        }

        [Fact]
        public void Meta_AlTerminarElJugadorApagaLosPanelesYSiguienteVuelveAlMenu()
        {
            // This is a one-lap race: the grid crossing plus one full lap finishes it.
            GameObject jugador = Carrera(2, 1);
            Motor.Esperar(7);
            Assert.True(Visible("GasButton") && Visible("Pause"));
            Vuelta(jugador);
            Vuelta(jugador);

            // At the finish the results show, and the driving controls and pause are hidden.
            Assert.True(Visible("Results"));
            Assert.Equal("1: Player", Meta().posicionestablaNombre[0].text);
            Assert.False(Visible("Controles") || Visible("GasButton") || Visible("Pause"));
            // The Next button appears only between 19 and 20.5 s after the finish.
            Motor.Esperar(19);
            Assert.False(Visible("Next"));
            Motor.Esperar(1.5f);
            Tocar("Next");
            Assert.Equal("M1", Motor.escena);

            jugador = Carrera(2, 1);
            Motor.Esperar(7);
            Vuelta(jugador);
            Motor.Esperar(1);
            Vuelta(jugador);
            // The timed lap is 1 + 0.28 = 1.28 s, and the results table shows it as the best lap.
            Assert.Equal("Best: 00:01:28", Texto("recordvuelta"));
            Assert.Equal("00:01:28", Meta().posicionesmejorV[0].text);

            // A rival's laps under a minute count too, so it finishes.
            Carrera(2, 2);
            Motor.Esperar(7);
            GameObject rival = GameObject.Find("IAazul(Clone)");
            for (int i = 0; i < 3; i++)
            {
                Vuelta(rival);
            }
            Assert.Equal("1: M.Schumacher", Meta().posicionestablaNombre[0].text);
        }

        [Fact]
        public void Inicio_DeLaPresentacionAUnaCarreraRapidaCuyosRivalesAcabanLaVuelta()
        {
            // Console output goes to a StringWriter so the scene headers and car readouts can be
            // searched afterwards.
            StringWriter salida = new StringWriter();
            Consola consola = new Consola(salida);
            consola.Iniciar();
            // Every command must be accepted. The waits cover the intro, the LapsMinus taps
            // shorten the race, the two Go taps start it, and holding GasButton drives the player
            // for 90 s.
            foreach (string orden in new[] { "wait 10", "tap QuickRace", "tap LapsMinus", "tap LapsMinus", "tap LapsMinus", "tap Go", "tap Go", "hold GasButton", "wait 90" })
            {
                Assert.True(consola.Ejecutar(orden));
            }

            Assert.Contains("== Scene M1 ==", salida.ToString());
            Assert.Contains("== Scene barcelona ==", salida.ToString());
            Text[] filas = Meta().posicionestablaNombre;
            // The three AI drivers fill the first three rows, so they finish while the player is
            // still held on the gas.
            Assert.Equal(new[] { "1: M.Schumacher", "2: A.Prost", "3: A.Senna" }, new[] { filas[0].text, filas[1].text, filas[2].text });
            Assert.Matches(@"car Rojo\(Clone\): \d+ km/h at \(3, \d+\)", salida.ToString());
            // No listener or script error may have been reported through Motor.Error.
            Assert.Empty(Motor.errores);
        }
    }
}
