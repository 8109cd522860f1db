/*
 * Tests the player car, a car assembled by hand and two AI controllers. Each test either loads a
 * race or builds a small scene, then feeds touch buttons, keys or axes, advances simulated time
 * with Motor.Esperar or Motor.Fotograma, and reads wheel collider torques, steering and controller
 * flags. CarreraRapida, Pulsar and Avance serve the player tests. EscenaIA fills the static ia and
 * obstaculo fields, which Decision and Decision2 then reposition on every call, so EscenaIA has to
 * run before either of them. PlayerPrefs values and static fields are set before the scene is
 * loaded.
 */
using Coches;
using Juego;
using UnityEngine;
using Xunit;
using static Juego.Construir;

namespace Pruebas
{
    public class PruebasCoches : Prueba
    {
        /// <summary>
        /// Writes race mode 1, two opponents and three laps ahead of Cargar, then returns the
        /// player car object that ControlCarrera holds once barcelona is loaded.
        /// </summary>
        static GameObject CarreraRapida()
        {
            MenuPrincipal.mododexojo = 1;
            PlayerPrefs.SetInt("Oponentes", 2);
            PlayerPrefs.SetInt("Vueltas", 3);
            Cargar("barcelona");
            return ControlCarrera.jugador;
        }

        /// <summary>
        /// Finds the named on-screen control and calls its pressed or not-pressed handler; the
        /// tests pair each press with a later release call for the same button.
        /// </summary>
        static void Pulsar(string boton, bool pulsado)
        {
            CheckInput tactil = De<CheckInput>(boton);
            if (pulsado)
            {
                tactil.ButtonPressed();
            }
            else
            {
                tactil.ButtonNotPressed();
            }
        }

        /// <summary>
        /// Signed speed along the car's facing: the dot product of rigidbody velocity with
        /// transform.forward, so 10 m/s straight backwards gives -10 and sideways motion gives 0.
        /// </summary>
        static float Avance(GameObject coche)
        {
            return Vector3.Dot(coche.GetComponent<Rigidbody>().velocity, coche.transform.forward);
        }

        [Fact]
        public void CocheJugador_ElGasEsperaAlSemaforoYLasMarchasSubenConLaVelocidad()
        {
            GameObject jugador = CarreraRapida();
            CarControl2 coche = jugador.GetComponent<CarControl2>();
            Pulsar("GasButton", true);
            // With gas held from the load, 3.9 s in the car still has zero speed and zero motor
            // torque on wheel 2; 0.5 s later (4.4 s total) it is past 20 and in gear index 0.
            Motor.Esperar(3.9f);
            Assert.Equal(0, coche.velocidad);
            Assert.Equal(0, coche.ruedascollider[2].motorTorque);
            Motor.Esperar(0.5f);
            Assert.True(coche.velocidad > 20);
            Assert.Equal(0, coche.CurrentGear);
            // Ten more seconds of full gas take it over 200 and into gear index 5.
            Motor.Esperar(10);
            Assert.True(coche.velocidad > 200);
            Assert.Equal(5, coche.CurrentGear);

            // At top speed each turn button still turns its own way.
            float rumbo = jugador.transform.rotation.rumbo;
            // The heading is read before each 0.3 s press and must change by more than 2 in the
            // button's direction.
            Pulsar("RightTurnButton", true);
            Motor.Esperar(0.3f);
            Pulsar("RightTurnButton", false);
            Assert.True(jugador.transform.rotation.rumbo > rumbo + 2);
            // The heading is read again so the left turn is measured from where the right turn
            // ended.
            rumbo = jugador.transform.rotation.rumbo;
            Pulsar("LeftTurnButton", true);
            Motor.Esperar(0.3f);
            Pulsar("LeftTurnButton", false);
            Assert.True(jugador.transform.rotation.rumbo < rumbo - 2);
            // With a narrower range the steering ends at top speed instead of turning the other way.
            coche.maxgiro = 20;
            Pulsar("RightTurnButton", true);
            // Two physics steps of 0.02 s after the press, volante still reads exactly 0.
            Motor.Esperar(0.04f);
            Assert.Equal(0, coche.volante);
            Pulsar("RightTurnButton", false);

            // Letting go of the gas puts frenodeRueda on wheel 3 and a tenth of it on wheel 0 with
            // no drive torque there; for example, 1000 gives 1000 and 100.
            Pulsar("GasButton", false);
            Motor.Esperar(0.04f);
            Assert.Equal(coche.frenodeRueda, coche.ruedascollider[3].brakeTorque);
            Assert.Equal(coche.frenodeRueda / 10, coche.ruedascollider[0].brakeTorque);
            Assert.Equal(0, coche.ruedascollider[0].motorTorque);
        }

        [Fact]
        public void CocheJugador_FrenoFrenoDeManoYMarchaAtras()
        {
            GameObject jugador = CarreraRapida();
            CarControl2 coche = jugador.GetComponent<CarControl2>();
            // Waits past the start, which the first test shows is somewhere between 3.9 and 4.4 s.
            Motor.Esperar(4.5f);
            // Holding the brake from a standstill for 1 s drives wheel 1 at -100 torque, and
            // Avance turns negative, so the car moves backwards.
            Pulsar("BrakeButton", true);
            Motor.Esperar(1);
            Assert.Equal(-100, coche.ruedascollider[1].motorTorque);
            Assert.True(Avance(jugador) < 0);
            Pulsar("BrakeButton", false);

            // Four seconds of gas build speed. Then 0.5 s of brake puts full frenotorque on wheels
            // 0 and 3 and must take more than 20 off the recorded speed.
            Pulsar("GasButton", true);
            Motor.Esperar(4);
            float rapido = coche.velocidad;
            Pulsar("GasButton", false);
            Pulsar("BrakeButton", true);
            Motor.Esperar(0.5f);
            Assert.Equal(coche.frenotorque, coche.ruedascollider[0].brakeTorque);
            Assert.Equal(coche.frenotorque, coche.ruedascollider[3].brakeTorque);
            Assert.True(coche.velocidad < rapido - 20);
            Pulsar("BrakeButton", false);

            // The X key is read straight from the keyboard input. While it is held, frenoMano is 1
            // and wheel 2 has frenotorque. After release, wheel 2 drops back to frenodeRueda.
            Input.PulsarTecla(KeyCode.X);
            Motor.Esperar(0.2f);
            Assert.Equal(1, coche.frenoMano);
            Assert.Equal(coche.frenotorque, coche.ruedascollider[2].brakeTorque);
            Input.SoltarTecla(KeyCode.X);
            Motor.Esperar(0.2f);
            Assert.Equal(0, coche.frenoMano);
            Assert.Equal(coche.frenodeRueda, coche.ruedascollider[2].brakeTorque);

            // Without the touch buttons the Z key holds the brake until it is let go.
            coche.mobileInput = false;
            Input.PulsarTecla(KeyCode.Z);
            Motor.Esperar(0.2f);
            Assert.Equal(1, coche.frenoboton);
            Input.SoltarTecla(KeyCode.Z);
            // One frame after Z is released is enough for frenoboton to fall back to 0.
            Motor.Fotograma();
            Assert.Equal(0, coche.frenoboton);
            // and the keyboard's axes drive and steer.
            Input.FijarEje("Vertical", 1);
            Input.FijarEje("Horizontal", -1);
            Motor.Esperar(0.1f);
            Assert.Equal(1, coche.aceleradorBoton);
            Assert.True(coche.volante < 0);
            Input.FijarEje("Vertical", 0);
            Input.FijarEje("Horizontal", 0);
        }

        [Fact]
        public void CocheJugador_GiraConLosBotonesYElDiferencialFrenaLaRuedaExterior()
        {
            GameObject jugador = CarreraRapida();
            CarControl2 coche = jugador.GetComponent<CarControl2>();
            // Five seconds of gas so the car is moving well past the start before steering.
            Pulsar("GasButton", true);
            Motor.Esperar(5);
            // Left for 0.1 s turns wheel 0 past -5 degrees and makes the heading negative.
            Pulsar("LeftTurnButton", true);
            Motor.Esperar(0.1f);
            Assert.True(coche.ruedascollider[0].steerAngle < -5);
            float rumbo = jugador.transform.rotation.rumbo;
            Assert.True(rumbo < 0);
            // Right is pressed while left is still held, and volante goes above 5, so the later
            // button takes over. The differential then stops driving the faster-spinning wheel 0
            // and brakes it with frenodeRueda. Wheel 1 keeps acelerador, and wheel 3 gets
            // acelerador plus 200; for example, 800 gives 1000, while wheel 2 gets nothing.
            Pulsar("RightTurnButton", true);
            Motor.Esperar(0.1f);
            Assert.True(coche.volante > 5);
            Assert.True(coche.ruedascollider[0].rpm > coche.ruedascollider[1].rpm);
            Assert.Equal(0, coche.ruedascollider[0].motorTorque);
            Assert.Equal(coche.frenodeRueda, coche.ruedascollider[0].brakeTorque);
            Assert.Equal(coche.acelerador, coche.ruedascollider[1].motorTorque);
            Assert.Equal(0, coche.ruedascollider[2].motorTorque);
            Assert.Equal(coche.acelerador + 200, coche.ruedascollider[3].motorTorque);
            Assert.True(jugador.transform.rotation.rumbo > rumbo);
        }

        /// <summary>
        /// Filled inside the Escena callback so the test body can reach the car once the scene
        /// exists.
        /// </summary>
        static ControlCoche1 cocheUno;

        [Fact]
        public void ControlCoche1_MoverConduceYLaZonaDeFrenadaCortaElMotor()
        {
            // Builds a 640 kg car with an audio source, a box collider, a centre-of-mass child and
            // four 0.35 m wheel colliders, each with its own mesh transform.
            Escena(() =>
            {
                GameObject g = Objeto("Coche1");
                Rigidbody cuerpo = g.AddComponent<Rigidbody>();
                cuerpo.mass = 640;
                g.AddComponent<AudioSource>();
                Caja(g, new Vector3(0, 0.4f, 0), new Vector3(2, 1, 4.6f), false);
                cocheUno = g.AddComponent<ControlCoche1>();
                cocheUno.com = Objeto("com", g.transform).transform;
                WheelCollider[] ruedas = new WheelCollider[4];
                Transform[] mallas = new Transform[4];
                for (int i = 0; i < 4; i++)
                {
                    // Even indices sit at x -0.8 and odd ones at +0.8; indices 0 and 1 sit at z
                    // 1.6 and 2 and 3 at z -1.6. For example, i = 3 gives (0.8, 0.35, -1.6).
                    Vector3 sitio = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.6f : -1.6f);
                    ruedas[i] = Objeto("rueda" + i, g.transform, sitio).AddComponent<WheelCollider>();
                    ruedas[i].radius = 0.35f;
                    mallas[i] = Objeto("malla" + i, g.transform).transform;
                }
                cocheUno.rueda1 = ruedas[0];
                cocheUno.rueda2 = ruedas[1];
                cocheUno.rueda3 = ruedas[2];
                cocheUno.rueda4 = ruedas[3];
                cocheUno.meshrueda1 = mallas[0];
                cocheUno.meshrueda2 = mallas[1];
                cocheUno.meshrueda3 = mallas[2];
                cocheUno.meshrueda4 = mallas[3];
                // With three gears and 20 engine torque, first gear yields 20 × 20 = 400 wheel
                // torque at full throttle, which the first Move checks.
                cocheUno.GearRatio = new float[] { 20, 14, 10 };
                cocheUno.EngineTorke = 20;
                cocheUno.maxEngineRPM = 15000;
                cocheUno.minEngineRpm = 9000;
                cocheUno.frenada = 2000;
                // A braking zone tagged Zonafrenada sits at z 100, directly on the car's forward
                // path.
                Zona("Frenada", null, new Vector3(0, 0, 100), "Zonafrenada");
            });
            // Half steering input sets rueda1 to 10 degrees, and full throttle gives rueda4 the
            // 400 first-gear torque. Wheel mesh 3 is moved to its collider's z within the same
            // call.
            cocheUno.Move(0.5f, 1, 0, 0);
            Assert.Equal(10, cocheUno.rueda1.steerAngle);
            Assert.Equal(400, cocheUno.rueda4.motorTorque);
            Assert.Equal(cocheUno.rueda3.transform.position.z, cocheUno.meshrueda3.position.z);
            cocheUno.Move(0, 1, 0, 0);
            // Drives frame by frame at full throttle until the car reaches z 99 beside the zone.
            // The 1000-frame cap ends the loop even if it never gets there.
            for (int i = 0; i < 1000 && cocheUno.transform.position.z < 99; i++)
            {
                cocheUno.Move(0, 1, 0, 0);
                Motor.Fotograma();
            }
            // By then it has shifted up. Inside the zone, rueda1 carries the frenada value of
            // 2000, and a further Move gives rueda2 no drive torque.
            Assert.True(cocheUno.CurrentGear > 0);
            Assert.Equal(2000, cocheUno.rueda1.brakeTorque);
            cocheUno.Move(0, 1, 0, 0);
            Assert.Equal(0, cocheUno.rueda2.motorTorque);
            // At 40 m/s the car travels about 20 m in 0.5 s, after which the zone brake is gone
            // and throttle drives rueda2 again.
            cocheUno.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 40);
            Motor.Esperar(0.5f);
            Assert.Equal(0, cocheUno.rueda1.brakeTorque);
            cocheUno.Move(0, 1, 0, 0);
            Assert.True(cocheUno.rueda2.motorTorque > 0);
            // The third Move argument cuts drive and puts freno on rueda1. The fourth clears
            // rueda1's brake and puts freno on rueda4.
            cocheUno.Move(0, 0, 1, 0);
            Assert.Equal(0, cocheUno.rueda2.motorTorque);
            Assert.Equal(cocheUno.freno, cocheUno.rueda1.brakeTorque);
            cocheUno.Move(0, 0, 0, 1);
            Assert.Equal(0, cocheUno.rueda1.brakeTorque);
            Assert.Equal(cocheUno.freno, cocheUno.rueda4.brakeTorque);
        }

        /// <summary>
        /// Set by EscenaIA and replaced on every call, so after a second EscenaIA they point to the
        /// new scene's cars.
        /// </summary>
        static GameObject ia, obstaculo;

        /// <summary>
        /// Builds a route and two cars from the same prefab; the second is created with 300 where
        /// the first has 0.
        /// </summary>
        static void EscenaIA(string prefab)
        {
            Escena(() =>
            {
                Escenas.Ruta(null);
                ia = Coche(prefab, 0, 0);
                obstaculo = Coche(prefab, 0, 300);
            });
        }

        /// <summary>
        /// One physics step with this car at velocidad km/h and the car ahead at its own speed, its
        /// back distancia metres before this car's centre.
        /// </summary>
        static int Decision(float velocidad, float velocidadDelante, float distancia)
        {
            // Dividing by 3.6 turns km/h into m/s, so 100 gives 27.8. The 2.3 offset moves the
            // other car's centre so that its back lands distancia ahead. The returned value is the
            // decision made in that single 0.02 s step.
            ia.transform.position = Vector3.zero;
            ia.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, velocidad / 3.6f);
            obstaculo.transform.position = new Vector3(0, 0, distancia + 2.3f);
            obstaculo.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, velocidadDelante / 3.6f);
            Motor.Esperar(0.02f);
            return ia.GetComponent<ControlCocheIA2>().decisionesIA;
        }

        [Fact]
        public void CocheIA_DecideSegunLaVelocidadConLaQueSeAcerca()
        {
            EscenaIA("IAazul");
            // The car ahead has its controller switched off, so only Decision moves it.
            obstaculo.GetComponent<ControlCocheIA2>().enabled = false;
            ControlCocheIA2 coche = ia.GetComponent<ControlCocheIA2>();
            WaypointProgressTracker seguidor = ia.GetComponent<WaypointProgressTracker>();
            // At 100 against 90, a 25 m gap gives 0 and 8 m gives 2. If the car ahead is faster,
            // at 120, the same 8 m gives 1.
            Assert.Equal(0, Decision(100, 90, 25));
            Assert.Equal(2, Decision(100, 90, 8));
            Assert.Equal(1, Decision(100, 120, 8));
            Assert.False(seguidor.estaadelantando);
            // Closing at 30 km/h from 20 m sets the tracker's overtaking flag. Clearing
            // zonadeadelantar drops the flag within one frame, and the same case then gives 2.
            Decision(100, 70, 20);
            Assert.True(seguidor.estaadelantando);
            coche.zonadeadelantar = false;
            Motor.Fotograma();
            Assert.False(seguidor.estaadelantando);
            Assert.Equal(2, Decision(100, 70, 20));
            // Closing at 90 km/h from 10 m gives 2, sets eskivar2 and records the car ahead. Equal
            // speeds at the same gap clear eskivar2.
            Assert.Equal(2, Decision(120, 30, 10));
            Assert.True(coche.eskivar2);
            Assert.Same(obstaculo, coche.cocheobstaculo);
            Decision(100, 100, 10);
            Assert.False(coche.eskivar2);
            // With the other car moved 500 m ahead, the decision returns to 1 and eskivar2 stays
            // off.
            obstaculo.transform.position = new Vector3(0, 0, 500);
            Motor.Esperar(0.02f);
            Assert.Equal(1, coche.decisionesIA);
            Assert.False(coche.eskivar2);

            // A rival alongside keeps the car from turning into it; a barrier there does not.
            ia.transform.position = Vector3.zero;
            // A car at x -2.6, 2 m ahead, sets nogirarizquierda. Tagging both its root and its
            // first child as vallas clears the flag again.
            obstaculo.transform.position = new Vector3(-2.6f, 0, 2);
            Motor.Esperar(0.02f);
            Assert.True(coche.nogirarizquierda);
            obstaculo.tag = "vallas";
            obstaculo.transform.GetChild(0).tag = "vallas";
            Motor.Esperar(0.02f);
            Assert.False(coche.nogirarizquierda);
        }

        [Fact]
        public void CocheIA_AnteUnaVallaDaMarchaAtrasYEnLaZonaDeFrenadaFrena()
        {
            EscenaIA("IAazul");
            // Both the root and the first child are tagged, matching the alongside check in the
            // previous test.
            obstaculo.tag = "vallas";
            obstaculo.transform.GetChild(0).tag = "vallas";
            obstaculo.GetComponent<ControlCocheIA2>().enabled = false;
            ControlCocheIA2 coche = ia.GetComponent<ControlCocheIA2>();
            // salida is static and so shared by every ControlCocheIA2; it is set before the car is
            // asked to decide.
            ControlCocheIA2.salida = true;
            // A barrier 5 m ahead at 5 km/h gives decision 3. Within 0.2 s, maniobra is set with
            // negative throttle, and Avance shows the car reversing.
            Assert.Equal(3, Decision(5, 0, 5));
            Motor.Esperar(0.2f);
            Assert.True(coche.maniobra);
            Assert.True(coche.acelerador < 0);
            Assert.True(Avance(ia) < 0);

            // The other copy of the prefab waits in the zone, which this car still enters.
            obstaculo.transform.position = new Vector3(20, 0, 30);
            // At 150 km/h (41.7 m/s) the car covers about 29 m in 0.7 s and reaches the zone at z
            // 30. It then sets activafrenada and decision 2, with full frenotorque on wheel 0.
            GameObject zona = Zona("Frenada", null, new Vector3(0, 0, 30), "Zonafrenada");
            zona.AddComponent<VelocidadesPaso>().velocidadpaso = 100;
            ia.transform.position = Vector3.zero;
            ia.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 150 / 3.6f);
            Motor.Esperar(0.7f);
            Assert.True(coche.activafrenada);
            Assert.Equal(2, coche.decisionesIA);
            Assert.Equal(coche.frenotorque, coche.ruedascollider[0].brakeTorque);
            // Steps up to 100 frames until braking ends. At that point the decision is 1 and speed
            // is no higher than the zone's velocidadpaso of 100.
            for (int i = 0; i < 100 && coche.activafrenada; i++)
            {
                Motor.Fotograma();
            }
            Assert.False(coche.activafrenada);
            Assert.Equal(1, coche.decisionesIA);
            Assert.True(coche.velocidad <= 100);
        }

        [Fact]
        public void CocheIA_AlDerraparFrenaElLadoInteriorYCortaLaTraccionTrasera()
        {
            EscenaIA("IAazul");
            ControlCocheIA2 coche = ia.GetComponent<ControlCocheIA2>();
            ControlCocheIA2.salida = true;
            // A side slip of 0.5 on wheel 2 for 0.1 s sets esp and steers above 10. It puts 2000
            // brake on wheels 0 and 2 and cuts wheel 3's torque, while wheel 0 keeps driving.
            ia.transform.position = new Vector3(-40, 0, 0);
            coche.ruedascollider[2].deslizamientoLateral = 0.5f;
            Motor.Esperar(0.1f);
            Assert.True(coche.esp);
            Assert.True(coche.volante > 10);
            Assert.Equal(2000, coche.ruedascollider[0].brakeTorque);
            Assert.Equal(2000, coche.ruedascollider[2].brakeTorque);
            Assert.Equal(0, coche.ruedascollider[3].motorTorque);
            Assert.True(coche.ruedascollider[0].motorTorque > 0);
        }

        [Fact]
        public void CocheIAAntiguo_SombraSegunLasOpcionesYCorteTrasUnRivalQueAdelanta()
        {
            // Sombra is written before the scene is built; the Sombra child is active with 1 and
            // inactive with 0 in the second scene.
            PlayerPrefs.SetInt("Sombra", 1);
            EscenaIA("IAferraro");
            Assert.True(ia.transform.Find("Sombra").gameObject.activeSelf);
            ControlCocheIA.salida = true;
            ControlCocheIA delante = obstaculo.GetComponent<ControlCocheIA>();
            delante.enabled = false;
            // A car 7 m ahead that is flagged as overtaking becomes the target, and wheel 0's
            // drive torque drops to 0.
            obstaculo.transform.position = new Vector3(0, 0, 7);
            obstaculo.GetComponent<WaypointProgressTracker>().estaadelantando = true;
            ControlCocheIA coche = ia.GetComponent<ControlCocheIA>();
            Motor.Esperar(0.1f);
            Assert.Same(obstaculo, coche.cocheoblectivo);
            Assert.Equal(0, coche.ruedascollider[0].motorTorque);

            // The second EscenaIA replaces ia and obstaculo. Here the car ahead is not overtaking,
            // so this car starts overtaking itself and keeps full first-gear torque, EngineTorke ×
            // GearRatio[0].
            PlayerPrefs.SetInt("Sombra", 0);
            EscenaIA("IAferraro");
            Assert.False(ia.transform.Find("Sombra").gameObject.activeSelf);
            obstaculo.GetComponent<ControlCocheIA>().enabled = false;
            obstaculo.transform.position = new Vector3(0, 0, 7);
            coche = ia.GetComponent<ControlCocheIA>();
            Motor.Esperar(0.1f);
            Assert.Same(obstaculo, coche.cocheoblectivo);
            Assert.True(ia.GetComponent<WaypointProgressTracker>().estaadelantando);
            Assert.Equal(coche.EngineTorke * coche.GearRatio[0], coche.ruedascollider[0].motorTorque);

            // With no car ahead a slide cuts the engine only while it lasts.
            obstaculo.transform.position = new Vector3(0, 0, 500);
            // A 0.5 side slip on wheel 2 cuts wheel 0's torque, and setting it back to 0 restores
            // drive within 0.1 s.
            coche.ruedascollider[2].deslizamientoLateral = 0.5f;
            Motor.Esperar(0.1f);
            Assert.Equal(0, coche.ruedascollider[0].motorTorque);
            coche.ruedascollider[2].deslizamientoLateral = 0;
            Motor.Esperar(0.1f);
            Assert.True(coche.ruedascollider[0].motorTorque > 0);
        }

        [Fact]
        public void Buscadorobstaculos_SoloDejaElCarrilSiNoEsMuchoMasRapido()
        {
            EscenaIA("IAferraro");
            ControlCocheIA coche = ia.GetComponent<ControlCocheIA>();
            Buscadorobstaculos buscador = ia.transform.Find("Buscadorobstaculos").GetComponent<Buscadorobstaculos>();
            // The car closes from 150 on a 100 km/h car 12 m ahead. The search child reads the
            // speed ahead as roughly 100, and obstaculoenpista stays set; at 130 the same flag
            // clears.
            coche.obstaculoenpista = true;
            Decision2(150);
            Assert.InRange(buscador.velocidadobstaculo, 99, 101);
            Assert.True(coche.obstaculoenpista);
            Decision2(130);
            Assert.False(coche.obstaculoenpista);
        }

        /// <summary>
        /// Like Decision but with a fixed 12 m gap and 100 km/h ahead. It returns nothing, so
        /// callers read the controller fields afterwards.
        /// </summary>
        static void Decision2(float velocidad)
        {
            ia.transform.position = Vector3.zero;
            ia.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, velocidad / 3.6f);
            obstaculo.transform.position = new Vector3(0, 0, 12);
            obstaculo.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 100 / 3.6f);
            Motor.Esperar(0.02f);
        }
    }
}
