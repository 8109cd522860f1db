/*
 * Tests for race ranking and lap timing, a two-car position check, the trophy scene, race-scene
 * setup, and the mirror camera with a self-destructing object. Scenes are either loaded by name or
 * built inside Escena with the Construir helpers. Motor advances simulated time through Esperar
 * and Fotograma. The static fields carry objects built inside the Escena lambda over to the
 * assertions that follow it.
 */
using System.Linq;
using Juego;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Juego.Construir;

namespace Pruebas
{
    public class PruebasOtras : Prueba
    {
        /// <summary>
        /// Static so the objects built inside the scene lambda can still be reached after Escena
        /// returns.
        /// </summary>
        static Posiciones2 carrera;
        static GameObject jugador;

        /// <summary>
        /// Teleports the car to ground level and clears its Rigidbody velocity so physics does not
        /// carry it off, then waits; with 0 seconds several placements happen at the same moment.
        /// </summary>
        static void Mover(GameObject coche, float x, float z, float segundos)
        {
            coche.transform.position = new Vector3(x, 0, z);
            coche.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Motor.Esperar(segundos);
        }

        [Fact]
        public void Posiciones2_ConElJugadorEnElCuartoHuecoMuestraSuPuestoYCronometraCadaVuelta()
        {
            // Four participants with the player at index 3. The grid slots sit at z = -12 - 8*i,
            // so the player starts at -12 - 24 = -36.
            Escena(() =>
            {
                Escenas.Ruta(null);
                Transform lienzo = Lienzo("HUD");
                Transform controles = Objeto("Controles", lienzo).transform;
                foreach (string boton in new[] { "GasButton", "BrakeButton", "LeftTurnButton", "RightTurnButton" })
                {
                    Objeto(boton, controles).AddComponent<CheckInput>();
                }
                Construir.Texto("diferenciatiempos", lienzo);
                jugador = Coche("Rojo", 0, 0);
                carrera = Zona("Meta", null, Vector3.zero, "Untagged").AddComponent<Posiciones2>();
                carrera.participantes = 4;
                carrera.posicionjugador = 3;
                carrera.vueltasTotales = 3;
                carrera.jugador = jugador;
                carrera.posparrilla = new Transform[4];
                for (int i = 0; i < 4; i++)
                {
                    carrera.posparrilla[i] = Objeto("Parrilla" + i, null, new Vector3(0, 0, -12 - 8 * i)).transform;
                }
                // The checkpoints are passed in array order: z 100, then z 800, then x 60 at z
                // 500.
                carrera.puntoscontrol = new Transform[]
                {
                    Objeto("Punto0", null, new Vector3(0, 0, 100)).transform,
                    Objeto("Punto1", null, new Vector3(0, 0, 800)).transform,
                    Objeto("Punto2", null, new Vector3(60, 0, 500)).transform,
                };
                carrera.crono = Construir.Texto("crono", lienzo);
                carrera.crono2 = Construir.Texto("crono2", lienzo);
                carrera.crono3 = Construir.Texto("crono3", lienzo);
                carrera.crono4 = Construir.Texto("crono4", lienzo);
                carrera.crono5 = Construir.Texto("crono5", lienzo);
                carrera.vuelta = Construir.Texto("vuelta", lienzo);
                carrera.posicion = Construir.Texto("posicion", lienzo);
                // These two zones, with the finish at the origin, make up the lap path that the
                // timing loop drives through.
                Zona("Control1", null, new Vector3(60, 0, 0), "Untagged").AddComponent<Controlchek>();
                Zona("Control2", null, new Vector3(0, 0, -900), "Untagged").AddComponent<Controlchek1>();
            });
            // AI cars are spawned from the race setup; the ranking trace below uses three of them.
            Assert.Equal("IAferraro(Clone)", GameObject.Find("IAferraro(Clone)").name);
            Assert.Equal(-36, jugador.transform.position.z);
            Motor.Esperar(1.2f);
            Assert.Equal("4", Texto("posicion"));

            // Before the start the cars change places twice; the text shows each ranking half a
            // second later. The player's place is right only if the AI cars are ranked against
            // each other too, and the first to pass a checkpoint goes ahead of all.
            GameObject[] ia = Motor.Raices().Where(g => g.name == "IAferraro(Clone)").ToArray();
            // First batch by z: ia[2] -10, ia[1] -20, player -30, ia[0] -40, which puts the player
            // 3rd. Second batch: ia[0] at 60, still short of Punto0 at 100, then player -20, ia[2]
            // -30, ia[1] -40, which puts the player 2nd.
            Mover(ia[2], 0, -10, 0);
            Mover(ia[1], 0, -20, 0);
            Mover(jugador, 0, -30, 0);
            Mover(ia[0], 0, -40, 0.5f);
            Mover(ia[0], 0, 60, 0);
            Mover(jugador, 0, -20, 0);
            Mover(ia[2], 0, -30, 0);
            Mover(ia[1], 0, -40, 0.5f);
            // The text still shows the first batch's ranking here because of the half-second
            // delay.
            Assert.Equal("3", Texto("posicion"));
            Motor.Esperar(0.5f);
            Assert.Equal("2", Texto("posicion"));
            Motor.Esperar(1.8f);
            // After 1.8 s more, both the AI and player controllers report the start.
            Assert.True(ControlCocheIA.salida && Coches.CarControl2.salida);
            // Passing all three checkpoints in order puts the player first, and by then the AI has
            // gone above speed 60.
            Mover(jugador, 0, 100, 0.6f);
            Mover(jugador, 0, 800, 0.6f);
            Mover(jugador, 60, 500, 0.6f);
            Assert.Equal("1", Texto("posicion"));
            Assert.True(GameObject.Find("IAferraro(Clone)").GetComponent<ControlCocheIA>().velocidad > 60);

            // Three laps of 2.16, 1.16 and 3.16 s: the record follows the lap just ended, and the
            // total comes when the last one ends.
            float[] esperas = { 2, 1, 3 };
            // From one finish crossing to the next the time is the wait plus four 0.04 s steps, so
            // a wait of 2 gives 2.16.
            for (int vuelta = 0; vuelta < 3; vuelta++)
            {
                Mover(jugador, 0, 0, 0.04f);
                Mover(jugador, 0, 20, esperas[vuelta]);
                if (vuelta == 2)
                {
                    // During the third lap the record already holds the 1.16 s second lap.
                    Assert.Equal("00:01:16", Texto("crono4"));
                }
                Mover(jugador, 60, 0, 0.04f);
                Mover(jugador, 0, -900, 0.04f);
                Mover(jugador, 0, -20, 0.04f);
            }
            Mover(jugador, 0, 0, 0.04f);
            // After three laps the lap text has moved on to 4.
            Assert.Equal("4", Texto("vuelta"));
            Assert.Equal("00:03:16", carrera.tiempoVuelta[2]);
            // crono3 shows the last lap minus the record: 3.16 - 1.16 = +2.00. crono5 holds the
            // total: 2.16 + 1.16 + 3.16 = 6.48.
            Assert.Equal("+00:02:00", Texto("crono3"));
            Assert.Equal("00:01:16", Texto("crono4"));
            Assert.Equal("00:06:48", Texto("crono5"));
        }

        [Fact]
        public void Posiciones_DiceQueCocheVaDelante()
        {
            // Checkpoints A at z 100 and B at z 300. Debug.ultimo holds the last logged message,
            // which says whether uno is first or second.
            GameObject uno = null, dos = null;
            Escena(() =>
            {
                Posiciones posiciones = Objeto("Posiciones").AddComponent<Posiciones>();
                posiciones.puntoscontrol = new[] { Objeto("A", null, new Vector3(0, 0, 100)).transform, Objeto("B", null, new Vector3(0, 0, 300)).transform };
                uno = Objeto("uno", null, new Vector3(0, 0, 0));
                dos = Objeto("dos", null, new Vector3(0, 0, -20));
                posiciones.coches = new[] { uno.transform, dos.transform };
            });
            Assert.Equal("PRIMEROOOOOOOOO", Debug.ultimo);
            dos.transform.position = new Vector3(0, 0, 90);
            Motor.Fotograma();
            Assert.Equal("Segundo", Debug.ultimo);
            uno.transform.position = new Vector3(0, 0, 95);
            Motor.Fotograma();
            // dos passes checkpoint A while uno at 95 has not, so dos leads even though uno moved
            // ahead of 90.
            dos.transform.position = new Vector3(0, 0, 260);
            Motor.Fotograma();
            Assert.Equal("Segundo", Debug.ultimo);
            // uno passes both checkpoints and again leads dos at 260.
            uno.transform.position = new Vector3(0, 0, 280);
            Motor.Fotograma();
            Assert.Equal("PRIMEROOOOOOOOO", Debug.ultimo);
        }

        /// <summary>
        /// Places 1 to 3 each show only their own trophy; place 6 shows none and names the place in
        /// the text.
        /// </summary>
        [Theory]
        [InlineData(1, "Gold", "won the championship")]
        [InlineData(2, "Silver", "been second")]
        [InlineData(3, "Bronze", "been third")]
        [InlineData(6, null, "championship 6th")]
        public void Copa_SegunElPuestoDelCampeonato(int puesto, string copa, string texto)
        {
            PlayerPrefs.SetInt("Posicioncam", puesto);
            Cargar("Copa");
            foreach (string c in new[] { "Gold", "Silver", "Bronze" })
            {
                Assert.Equal(c == copa, Visible(c));
            }
            Assert.Contains(texto, Texto("texto"));
        }

        [Fact]
        public void Copa_GiraYLaSegundaPulsacionBorraElCampeonatoYVuelveAlMenu()
        {
            // These keys are seeded non-zero so the second Continue can be seen clearing them.
            PlayerPrefs.SetInt("Faseguardada", 9);
            PlayerPrefs.SetInt("CarCamSel", 4);
            PlayerPrefs.SetInt("A.Senna", 80);
            Cargar("Copa");
            Motor.Esperar(1);
            // After one second the trophy heading has reached 10.
            Assert.Equal(10, GameObject.Find("Trofeo").transform.rotation.rumbo, 0);
            // The first press only changes the text and stays in "Copa"; the second press loads
            // "M1".
            Tocar("Continue");
            Assert.StartsWith("Thank you very much for buying", Texto("texto"));
            Assert.Equal("Copa", Motor.escena);
            Tocar("Continue");
            Assert.Equal("M1", Motor.escena);
            Assert.Equal(0, PlayerPrefs.GetInt("Faseguardada"));
            Assert.Equal(0, PlayerPrefs.GetInt("CarCamSel"));
            Assert.Equal(0, PlayerPrefs.GetInt("A.Senna"));
        }

        [Fact]
        public void EnCarrera_ElSolSigueAlJugadorCadaHuecoTieneSuCocheYSeCuentanLosFotogramas()
        {
            // With two opponents, grid slot 0 gets the blue AI clone and slot 1 the player.
            MenuPrincipal.mododexojo = 1;
            PlayerPrefs.SetInt("Oponentes", 2);
            PlayerPrefs.SetInt("Vueltas", 3);
            Cargar("barcelona");
            Motor.Esperar(0.04f);
            Assert.Same(GameObject.Find("IAazul(Clone)"), De<PosParrilla>("Parrilla0").coche);
            Assert.Same(ControlCarrera.jugador, De<PosParrilla>("Parrilla1").coche);
            // The fps text is empty at first and filled only after half a second.
            Assert.Equal("", Texto("fps"));
            Motor.Esperar(0.5f);
            Assert.Equal("100 FPS", Texto("fps"));

            // The sun copies the player's x and z and keeps its own height of 2.
            ControlCarrera.jugador.transform.position = new Vector3(7, 0, 250);
            Motor.Fotograma();
            Assert.Equal(new Vector3(7, 2, 250).ToString(), GameObject.Find("Sol").transform.position.ToString());
        }

        [Fact]
        public void Espejo_VolteaLaImagenUnaVezCadaFotogramaYAutodestruccionAlSegundo()
        {
            Camera camara = null;
            Escena(() =>
            {
                GameObject g = Objeto("Espejo");
                camara = g.AddComponent<Camera>();
                g.AddComponent<Espejo>().camara = camara;
                Objeto("Chispa").AddComponent<SelfDestruct>();
            });
            // Resetting first gives a plain projection to compare against. After a few frames only
            // the x scale is negated, and GL.invertido is not left set.
            camara.ResetProjectionMatrix();
            Matrix4x4 normal = camara.projectionMatrix;
            Motor.Esperar(0.05f);
            Assert.Equal(-normal[0, 0], camara.projectionMatrix[0, 0]);
            Assert.Equal(normal[1, 1], camara.projectionMatrix[1, 1]);
            Assert.False(GL.invertido);
            // SelfDestruct removes the object between 0.95 s and 1.05 s after the start.
            Motor.Esperar(0.9f);
            Assert.True(Visible("Chispa"));
            Motor.Esperar(0.1f);
            Assert.False(Visible("Chispa"));
        }
    }
}
