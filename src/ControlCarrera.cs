/*
 * Runs one race in a Unity scene: it spawns the player and AI cars on the grid, runs the start
 * lights, times laps with hundredth-second counters, ranks cars by progress along their waypoint
 * route and fills the results and championship tables. Awake reads the game mode and PlayerPrefs
 * to size every per-car array and spawn the cars, and Start binds the HUD texts and starts Timer
 * every 0.01 s and Cuentaatras every second. Cuentaatras lights the semaphores, releases the cars
 * and then starts Calculos for positions, while OnTriggerEnter on the line records laps for the
 * player and for each opponent. When the player completes the last lap the results panel opens,
 * Cuentaatras2 waits for the others or 20 ticks, PuntosCamp awards points and Siguiente steps
 * through the standings to the next scene. Several fields are static, so they keep their values
 * across scene loads; Start resets vueltas, centesimas2, mejorvuelta and vueltavalida for each
 * race.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using ChartboostSDK;
using System;
using System.Collections.Generic;



public class ControlCarrera : MonoBehaviour
{


    public Text posText;


    /// <summary>
    /// Reassigned in Start by looking the panels up by name, so any inspector values are replaced.
    /// </summary>
    public GameObject semaforo, semarojo, semambar, semaverde;


    /// <summary>
    /// centesimas feeds only the running lap display and is rolled into segundos and minutos;
    /// centesimas3 is the race clock from Start, used for opponents' laps and every total time;
    /// centVuelAnte keeps the player's previous lap so diferenciaVueltas is this lap minus that
    /// one.
    /// </summary>
    public int centesimas, centesimas3, centVuelAnte, diferenciaVueltas;
    /// <summary>
    /// The player's current lap in hundredths, zeroed at each counted crossing of the line.
    /// </summary>
    public static int centesimas2;
    public int segundos, minutos;
    int minu, segun, segun2, cente;
    public int tiempototal;
    public Text tiempovuelta, tiemultimavuelta, difernvuelta, recordvuelta;
    /// <summary>
    /// Player's best lap in hundredths; static, so Start puts it back to 100000 for each race.
    /// </summary>
    public static int mejorvuelta = 100000;

    /// <summary>
    /// Player lap texts and hundredths, indexed by lap number minus one and sized vueltasTotales in
    /// Awake.
    /// </summary>
    public string[] tiempoVuelta;
    public int[] tiempoVueltaCent;



    /// <summary>
    /// Countdown in seconds, lowered once per Cuentaatras tick: 2 red, 1 amber, 0 green and
    /// release, -2 lights removed, -5 ranking starts. Update also reads it to start the lap clock
    /// at green.
    /// </summary>
    public float timerAtras = 4f;
    /// <summary>
    /// Ticks Cuentaatras2 waits, after the player finishes, for the other cars before points are
    /// awarded.
    /// </summary>
    public float timerAtras2 = 20;




    public Text vuelta;
    /// <summary>
    /// Player crossings counted so far, so it is the lap in progress; it equals vueltasTotales + 1
    /// once the player has finished.
    /// </summary>
    public static int vueltas;
    public int vueltasTotales;
    public static int vueltasTotales2;
    /// <summary>
    /// A player crossing is counted only while this is false, and counting it sets it true.
    /// </summary>
    public static bool vueltavalida;

    /// <summary>
    /// Per-car race state, one entry per participant, indexed by grid slot.
    /// </summary>
    struct coche
    {

        public GameObject cocheobjecto;
        public string nombre;
        public float distanciarecorrida;
        public int posicion;
        public Transform cocheTransform;
        public WaypointProgressTracker scriptTracker;
        /// <summary>
        /// Starts at 999999999 so the first measured lap is always lower.
        /// </summary>
        public int mejorTiempo;
        public int tiempoTotal;
        public int vueltasrecorridas;
        /// <summary>
        /// Value of centesimas3 at this car's previous crossing.
        /// </summary>
        public int t_anterior;
        /// <summary>
        /// Lap times indexed by lap number 1 to vueltasTotales; the array has vueltasTotales + 1
        /// slots and slot 0 is not written.
        /// </summary>
        public int[] tvueltas;
        public string tempoTotal2;
        public string mellortempo;
        /// <summary>
        /// Championship points, loaded from PlayerPrefs under the car's nombre.
        /// </summary>
        public int puntosCamp;
        /// <summary>
        /// Set when an opponent completes its last lap; Calculos then stops changing its position.
        /// </summary>
        public bool fin;
        /// <summary>
        /// Set by OrdenarPunt once the car has a row in the sorted standings, so a car is not
        /// placed twice.
        /// </summary>
        public bool ptsasig;
    }
    public int participantes;
    /// <summary>
    /// Player's 0-based position copied at the finish; a value below 4 (top four) lets PuntosCamp
    /// store points and Siguiente advance the stage.
    /// </summary>
    public static int posi;
    /// <summary>
    /// Player's latest 0-based position from Calculos.
    /// </summary>
    int pos;
    coche[] cocheactual;
    /// <summary>
    /// Grid slot of the player, set to the last slot (participantes - 1).
    /// </summary>
    public int posicionjugador;
    public static GameObject jugador;
    /// <summary>
    /// Grid slots indexed by car, so it needs at least participantes entries.
    /// </summary>
    public Transform[] posparrilla;


    public float[] distancias;
    /// <summary>
    /// Text "name position" per rank, written by Calculos.
    /// </summary>
    public string[] clasifica;

    public GameObject paneltempos, panelCamp;
    public GameObject botonsiguPOs;
    /// <summary>
    /// The trophy scene, loaded after the last track of the championship.
    /// </summary>
    public const string escenaCopa = "Copa";

    /// <summary>
    /// Index of the opponent being handled in OnTriggerEnter; the opponent formatting helpers read
    /// the car through it.
    /// </summary>
    public int cochencontrol;
    GameObject panetTemGO, paneCampGO;
    GameObject nom, best, final;

    public Text[] posicionestablaNombre;
    public Text[] posicionestabla;
    public Text[] posicionesmejorV;
    /// <summary>
    /// Next free row (1-based) of the results table; each finishing car writes there and advances
    /// it, so rows follow finishing order.
    /// </summary>
    int i_pos_text;

    public Text[] puntCamptablaNombre;
    public Text[] puntCarrera;
    public Text[] puntCampeonato;
    public static int cocheseleccionado;
    /// <summary>
    /// Rotating index that picks the next opponent prefab.
    /// </summary>
    int cocheOPPselec;
    /// <summary>
    /// Each car's championship total after this race, in car order until OrdenarPunt sorts it.
    /// </summary>
    public int[] puntosOrd;

    MenuPausa scriptMePausa;

    /// <summary>
    /// Output of CambiarNombres for the car being built.
    /// </summary>
    string nombcoch;
    /// <summary>
    /// Index of the car being built in Awake; it is advanced with the loop so CambiarNombres reads
    /// the same car as i.
    /// </summary>
    int e;
    /// <summary>
    /// Per-prefab counts of opponents named so far; they pick the first, second or third name for
    /// that prefab.
    /// </summary>
    int nom1, nom2, nom3, nom4, nom5, nom6;

    int cochesmax;

    void Awake()
    {

        scriptMePausa = GameObject.Find("CanvasInGame").GetComponent<MenuPausa>();
        cochesmax = PlayerPrefs.GetInt("CoChsMAx");
        

        // Mode 0 is the championship: 3 laps and at most 10 cars. Mode 2 puts the player alone for
        // 100 laps; other modes read laps and opponents from PlayerPrefs.
        if (MenuPrincipal.mododexojo != 0)
        {
            if (MenuPrincipal.mododexojo == 2)
            {
                participantes = 1;
                vueltasTotales = 100;
            }
            else
            {

                vueltasTotales = PlayerPrefs.GetInt("Vueltas");
                participantes = PlayerPrefs.GetInt("Oponentes");
            }
        }
        else
        {
            vueltasTotales = 3;
            
            if (cochesmax < 10)
            {
                // Example: 7 unlocked cars give 7 participants; 12 give 10.
                participantes = cochesmax;
            }
            else
            {
                participantes = 10;
            }

            

            // Only the championship reads the player's car here; other modes use the static value
            // already held.
            cocheseleccionado = PlayerPrefs.GetInt("CarCamSel");
        }

       
        vueltasTotales2 = vueltasTotales;



        tiempoVuelta = new string[vueltasTotales];
        tiempoVueltaCent = new int[vueltasTotales];



        // Example: 10 participants put the player in slot 9, so Start shows "Pos: 10/10". With one
        // participant the player is slot 0 and no opponent is built.
        posicionjugador = participantes - 1;

        cocheactual = new coche[participantes];
        distancias = new float[participantes];
        clasifica = new string[participantes];
        puntosOrd = new int[participantes];


        switch (cocheseleccionado)
        {
            case 0:
            // Any index without its own case spawns the "Rojo" car.
            default:
                jugador = Instantiate(Resources.Load("Rojo", typeof(GameObject))) as GameObject;
                break;
            case 1:
                jugador = Instantiate(Resources.Load("Azul", typeof(GameObject))) as GameObject;
                break;
            case 2:
                jugador = Instantiate(Resources.Load("Negro", typeof(GameObject))) as GameObject;
                break;
            case 3:
                jugador = Instantiate(Resources.Load("Rojo2", typeof(GameObject))) as GameObject;
                break;
            case 4:
                jugador = Instantiate(Resources.Load("Gris", typeof(GameObject))) as GameObject;
                break;
            case 5:
                jugador = Instantiate(Resources.Load("RojoHalo", typeof(GameObject))) as GameObject;
                break;


        }

        for (int i = 0; i < participantes; i++)
        {

            if (i != posicionjugador)
            {
                // The counter is raised before the switch, so the first opponent gets case 1; case
                // 5 sets it to 0, so the sixth opponent gets case 1 again. Example: 9 opponents
                // get cases 1, 2, 3, 4, 5, 1, 2, 3, 4.
                cocheOPPselec = cocheOPPselec + 1;
                switch (cocheOPPselec)
                {
                    case 0:

                        cocheactual[i].cocheobjecto = Instantiate(Resources.Load("IArojoNovo", typeof(GameObject))) as GameObject;
                        break;
                    case 1:

                        cocheactual[i].cocheobjecto = Instantiate(Resources.Load("IAazul", typeof(GameObject))) as GameObject;
                        break;

                    case 2:

                        cocheactual[i].cocheobjecto = Instantiate(Resources.Load("IAnegro", typeof(GameObject))) as GameObject;
                        break;
                    case 3:

                        cocheactual[i].cocheobjecto = Instantiate(Resources.Load("IAgris", typeof(GameObject))) as GameObject;
                        break;
                    case 4:

                        cocheactual[i].cocheobjecto = Instantiate(Resources.Load("IArojo2", typeof(GameObject))) as GameObject;
                        break;
                    case 5:

                        cocheactual[i].cocheobjecto = Instantiate(Resources.Load("IArojoHalo", typeof(GameObject))) as GameObject;
                        cocheOPPselec = 0;
                        break;




                }

                // Opponents take the grid slot of their own index.
                cocheactual[i].cocheobjecto.transform.position = posparrilla[i].transform.position;
                cocheactual[i].cocheobjecto.transform.rotation = posparrilla[i].transform.rotation;
                cocheactual[i].cocheTransform = cocheactual[i].cocheobjecto.transform;
                cocheactual[i].posicion = i;
                cocheactual[i].distanciarecorrida = 0f;



                // Has to run after Instantiate because it reads the object name, which Unity gives
                // the "(Clone)" suffix.
                CambiarNombres();
                cocheactual[i].nombre = nombcoch;


                cocheactual[i].scriptTracker = cocheactual[i].cocheobjecto.GetComponent<WaypointProgressTracker>();


                cocheactual[i].mejorTiempo = 999999999;

                cocheactual[i].tiempoTotal = 0;
                cocheactual[i].vueltasrecorridas = 0;
                // One slot more than the lap count, since laps are stored from index 1.
                cocheactual[i].tvueltas = new int[vueltasTotales + 1];

                cocheactual[i].puntosCamp = PlayerPrefs.GetInt(cocheactual[i].nombre);


                cocheactual[i].fin = false;
                cocheactual[i].ptsasig = false;

            }
            else
            {
                // Same setup as for opponents; the name "player" is the marker that Calculos,
                // OrdenarPunt and the points key rely on.
                jugador.transform.position = posparrilla[i].transform.position;
                cocheactual[i].cocheobjecto = jugador;
                cocheactual[i].cocheobjecto.transform.position = posparrilla[i].transform.position;
                cocheactual[i].cocheobjecto.transform.rotation = posparrilla[i].transform.rotation;
                cocheactual[i].cocheTransform = cocheactual[i].cocheobjecto.transform;
                cocheactual[i].posicion = i;
                cocheactual[i].distanciarecorrida = 0f;



                cocheactual[i].nombre = "player";


                cocheactual[i].scriptTracker = cocheactual[i].cocheobjecto.GetComponent<WaypointProgressTracker>();


                cocheactual[i].mejorTiempo = 999999999;
                cocheactual[i].tiempoTotal = 0;
                cocheactual[i].vueltasrecorridas = 0;
                cocheactual[i].tvueltas = new int[vueltasTotales + 1];

                
                cocheactual[i].puntosCamp = PlayerPrefs.GetInt(cocheactual[i].nombre);


                cocheactual[i].fin = false;
                cocheactual[i].ptsasig = false;

            }

            // Keeps e equal to i for the next CambiarNombres call.
            e++;
        }

    }




    void Start()
    {

        tiempovuelta = GameObject.Find("tiempVuelta").GetComponent<Text>();
        tiemultimavuelta = GameObject.Find("tiempoultima").GetComponent<Text>();
        difernvuelta = GameObject.Find("diferenciatiempos").GetComponent<Text>();
        recordvuelta = GameObject.Find("recordvuelta").GetComponent<Text>();
        
        vuelta = GameObject.Find("vueltas").GetComponent<Text>();
        posText = GameObject.Find("posicion").GetComponent<Text>();


        semaforo = GameObject.Find("semaforopanel");
        semarojo = GameObject.Find("rojopanel");
        semambar = GameObject.Find("ambarpanel");
        semaverde = GameObject.Find("verdepanel");
        // Found while they are on; they go off here and Cuentaatras lights them one by one.
        semarojo.SetActive(false);
        semambar.SetActive(false);
        semaverde.SetActive(false);

        // The player starts in the last slot, so this shows last place until Calculos runs.
        posText.text = "Pos: " + (posicionjugador + 1).ToString() + "/" + participantes.ToString();
        // All three hundredth counters advance from here, so centesimas3 also counts the countdown
        // before green.
        InvokeRepeating("Timer", 0.01f, 0.01f);
        InvokeRepeating("Cuentaatras", 1f, 1f);
        vueltas = 0;

        vuelta.text = "Lap: " + vueltas.ToString() + "/" + vueltasTotales.ToString();

        tiempovuelta.text = "Time: 00:00:00";
        i_pos_text = 1;
        // Static flags that hold the AI and player cars; Cuentaatras sets them at green, and being
        // static they are cleared here for each race.
        ControlCocheIA2.salida = false;
        Coches.CarControl2.salida = false;
        timerAtras = 4f;

        centesimas2 = 0;
        centesimas = 0;
        centesimas3 = 0;
        mejorvuelta = 100000;


        AsignTablas();

        paneltempos.SetActive(false);
        panelCamp.SetActive(false);
        botonsiguPOs.SetActive(false);

        vueltavalida = false;

       
    }

    /// <summary>
    /// Each panel has a child "tempos" with one row per car; the row Text components are gathered
    /// into the table arrays.
    /// </summary>
    void AsignTablas()
    {
        panetTemGO = paneltempos.transform.Find("tempos").gameObject;
        paneCampGO = panelCamp.transform.Find("tempos").gameObject;

        ObtenrHijos2(panetTemGO);
        ObtenrHijos2(paneCampGO);
    }

    /// <summary>
    /// Walks the rows of a table; e counts filled rows separately from the child index, and each
    /// row must have "nom", "best" and "final" children.
    /// </summary>
    void ObtenrHijos2(GameObject gameobjecto)
    {


        int numberOfChildren = gameobjecto.transform.childCount;
        Transform[] kids = new Transform[numberOfChildren];

        int e = 0;

        for (int i = 0; i < numberOfChildren; i++)
        {
            kids[i] = gameobjecto.transform.GetChild(i);

            // A child named "panel0" is skipped by moving to the next child.
            if (kids[i].name == "panel0")
            {
                i++;
                kids[i] = gameobjecto.transform.GetChild(i);

            }
            nom = kids[i].transform.Find("nom").gameObject;
            best = kids[i].transform.Find("best").gameObject;
            final = kids[i].transform.Find("final").gameObject;



            if (gameobjecto == panetTemGO)
            {
                // Results table: nom is the name, final the total time, best the best lap.
                posicionestablaNombre[e] = nom.GetComponent<Text>();
                posicionestabla[e] = final.GetComponent<Text>();
                posicionesmejorV[e] = best.GetComponent<Text>();
            }

            if (gameobjecto == paneCampGO)
            {
                // Championship table: nom is the name, final the championship total, best the
                // points from this race.
                puntCamptablaNombre[e] = nom.GetComponent<Text>();
                puntCampeonato[e] = final.GetComponent<Text>();
                puntCarrera[e] = best.GetComponent<Text>();
            }


            e++;
        }

    }

    /// <summary>
    /// Same walk as the results branch of ObtenrHijos2, for the results table only.
    /// </summary>
    void ObtenrHijos()//Metodo devuelve hijos de cada panel del abuelo.
    {


        int numberOfChildren = panetTemGO.transform.childCount;
        Transform[] kids = new Transform[numberOfChildren];

        int e = 0;

        for (int i = 0; i < numberOfChildren; i++)
        {
            kids[i] = panetTemGO.transform.GetChild(i);

            if (kids[i].name == "panel0")
            {
                i++;
                kids[i] = panetTemGO.transform.GetChild(i);

            }
            nom = kids[i].transform.Find("nom").gameObject;
            best = kids[i].transform.Find("best").gameObject;
            final = kids[i].transform.Find("final").gameObject;

            posicionestablaNombre[e] = nom.GetComponent<Text>();
            posicionestabla[e] = final.GetComponent<Text>();
            posicionesmejorV[e] = best.GetComponent<Text>();

            e++;
        }

    }

    /// <summary>
    /// Runs every second once the player has finished; it ends after 20 ticks or as soon as the
    /// last results row has a name.
    /// </summary>
    void Cuentaatras2()
    {
        timerAtras2--;

        // The last row gets a name only when i_pos_text reaches it, that is when every car has
        // finished. Example: with 10 cars, row 9 is written by the tenth finisher.
        if (timerAtras2 <= 0 || posicionestablaNombre[participantes - 1].text != string.Empty)
        {
            // Points are filled before the button appears, so the first Siguiente press shows
            // them.
            PuntosCamp();
            botonsiguPOs.SetActive(true);
            CancelInvoke("Cuentaatras2");
        }

    }

    /// <summary>
    /// From timerAtras 4, the first tick gives 3 with no light, then red, amber and green on the
    /// next three ticks.
    /// </summary>
    void Cuentaatras()
    {

        timerAtras--;

        if (timerAtras <= 0)
        {
            ControlCocheIA2.salida = true;
            Coches.CarControl2.salida = true;
        }


        if (timerAtras == 2)
        {
            semarojo.SetActive(true);
            semambar.SetActive(false);
            semaverde.SetActive(false);
        }

        if (timerAtras == 1)
        {
            semarojo.SetActive(false);
            semambar.SetActive(true);
            semaverde.SetActive(false);
        }

        if (timerAtras == 0)
        {
            semarojo.SetActive(false);
            semambar.SetActive(false);
            semaverde.SetActive(true);
        }

        if (timerAtras <= -2)
        {
            Destroy(semaforo);
        }


        // Five seconds after green the countdown stops itself and Calculos starts one second
        // later, then every half second.
        if (timerAtras <= -5)
        {

            CancelInvoke("Cuentaatras");
            InvokeRepeating("Calculos", 1f, 0.5f);
            
            
        }
    }



    /// <summary>
    /// The trigger on this object is the line: tag "colliderplayer" counts player laps and tag
    /// "collideropp" counts opponent laps.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {


        if (other.tag == "colliderplayer")
        {
            

            if (!vueltavalida)
            {
                // When vueltas is 0 this is the start crossing: no lap is recorded, the counters
                // are zeroed and lap 1 begins.
                if (vueltas != 0)
                {
                    if (vueltas > 0)
                    {

                        if (vueltas > 1)
                        {
                            // Example: previous lap 7200 and this lap 7050 give -150, shown green
                            // as "-00:01:50".
                            diferenciaVueltas = centesimas2 - centVuelAnte;
                            CalcularTiempoDiff(diferenciaVueltas);

                            // vueltas is still the lap just completed: laps 3, 6, 9 show a
                            // rewarded video, laps 2, 4, 8 an interstitial, and lap 1 neither; 6
                            // takes the rewarded branch because 3 is tested first.
                            if (vueltas % 3 == 0)
                            {

                                Chartboost.showRewardedVideo(CBLocation.HomeScreen);

                            }
                            else if (vueltas % 2 == 0)
                            {
                                Chartboost.showInterstitial(CBLocation.HomeScreen);

                            }

                        }

                        // mejorvuelta starts each race at 100000 hundredths (1000 s), so any real
                        // lap beats it.
                        if (mejorvuelta > centesimas2)
                        {
                            mejorvuelta = centesimas2;



                            CalcularTiempoRecorg(mejorvuelta);
                            // Last-lap text turns green on a new best lap and red otherwise.
                            tiemultimavuelta.color = Color.green;
                        }
                        else
                        {
                            tiemultimavuelta.color = Color.red;

                        }




                    }
                    // Runs before vueltas is raised, so it stores the lap at index vueltas - 1.
                    CalcularTiempo(centesimas2);//Metodo para calcular tiempos de vuelta por entero.

                }



                // Keeps this lap for the next difference before the lap counters are zeroed.
                centVuelAnte = centesimas2;
                centesimas2 = 0;
                centesimas = 0;
                segundos = 0;
                minutos = 0;

                vueltas++;
                vuelta.text = "Lap: " + vueltas.ToString() + "/" + vueltasTotales.ToString();
                vueltavalida = true;

                // Export método en que calcula tiempo vuelta mas rapida y tiempo total cocheplayer

                if (vueltas == vueltasTotales + 1)
                {
                    // Calculos stops moving the player once vueltas is vueltasTotales + 1, so this
                    // freezes the finishing position.
                    posi = pos;
                    // Has to run before CalcularTiempoJuego, which advances i_pos_text; both then
                    // write the player's own row.
                    CalcularTiempoRecorg(mejorvuelta);//Metodo mejor vuelta player.
                    CalcularTiempoJuego();
                    paneltempos.SetActive(true);
                    InvokeRepeating("Cuentaatras2", 1f, 1f);
                }


                // Clears the lap difference text three seconds later.
                StartCoroutine("Quitartiempo");
            }
        }
        if (other.tag == "collideropp")
        {
            GameObject cocheopp = other.gameObject;
            // The opponent's trigger collider sits under the car object, so its parent is compared
            // with each car.
            GameObject cocheoppPadre = cocheopp.transform.parent.gameObject;


            for (int i = 0; i < cocheactual.Length; i++)
            {

                // A car whose count is past vueltasTotales has finished, so its later crossings
                // are ignored.
                if (cocheactual[i].vueltasrecorridas <= vueltasTotales)
                {
                    // Set before the match test so the helpers called inside read car i.
                    cochencontrol = i; //Variable importante que tiene el coche opp en el que se va calcular el tiempo por vuelta.
                    if (cocheoppPadre == cocheactual[i].cocheobjecto) // Condicion para saber que cubo es player y cual no.
                    {

                        // Every lap is recorded, however short. The first crossing
                        // (vueltasrecorridas 0) only sets t_anterior.
                        if (cocheactual[i].vueltasrecorridas != 0)//Almacenar algunas vueltas que si que miden centesimas de vuelta.
                        {
                            // Example: t_anterior 1500 and centesimas3 8700 give a 7200 lap,
                            // "01:12:00".
                            int calculoTiempoOponente = centesimas3 - cocheactual[i].t_anterior;


                            if (calculoTiempoOponente < cocheactual[i].mejorTiempo)
                            {
                                cocheactual[i].mejorTiempo = calculoTiempoOponente;
                            }


                            cocheactual[i].tvueltas[cocheactual[i].vueltasrecorridas] = calculoTiempoOponente;

                            // With 3 laps the crossings count 0 (start), 1, 2 and 3, so the fourth
                            // crossing, with vueltasrecorridas 3, finishes the race.
                            if (cocheactual[i].vueltasrecorridas == vueltasTotales)
                            {
                                cocheactual[i].fin = true;
                                // The best lap goes into row i_pos_text - 1 before
                                // CalcularTiempoJuegoParaOpo fills the same row and advances
                                // i_pos_text.
                                CalcularRecordOpo(cocheactual[i].mejorTiempo);
                                CalcularTiempoJuegoParaOpo();
                            }



                        }
                        cocheactual[i].vueltasrecorridas++;//Varible que recorre todas las vueltas de cada coche.
                        // The next lap of this car is measured from this crossing.
                        cocheactual[i].t_anterior = centesimas3;

                    }
                }
            }

        }
    }

    /// <summary>
    /// Called every 0.01 s from Start; each call adds one to every counter.
    /// </summary>
    void Timer()
    {
        centesimas2++;
        centesimas++;
        centesimas3++;
    }

    /// <summary>
    /// Example: 7345 gives minu 1, segun 73, segun2 13, cente 45, shown "Last: 01:13:45".
    /// </summary>
    void CalcularTiempo(int tempoInI)
    {
        minu = tempoInI / 6000;
        segun = tempoInI / 100;
        cente = tempoInI % 100;

        // segun of exactly 60 meets both tests and the second one leaves 0, so seconds stay in 0
        // to 59.
        if (segun <= 60)
        {
            segun2 = segun;
        }
        if (segun >= 60)
        {
            segun2 = segun % 60;
        }



        tiemultimavuelta.text = String.Format("Last: {0:00}:{1:00}:{2:00}", minu, segun2, cente);
        tiempoVuelta[vueltas - 1] = tiemultimavuelta.text;
        tiempoVueltaCent[vueltas - 1] = tempoInI;
    }

    /// <summary>
    /// Writes the player's row in the results table and colours the name by finishing place.
    /// </summary>
    void CalcularTiempoTotal(int tempoInI)
    {
        minu = tempoInI / 6000;
        segun = tempoInI / 100;
        cente = tempoInI % 100;

        if (segun <= 60)
        {
            segun2 = segun;
        }
        if (segun >= 60)
        {
            segun2 = segun % 60;
        }
        // Rows 1 to 4 (top four) are green, later rows red.
        if (i_pos_text <= 4)
        {
            posicionestablaNombre[i_pos_text - 1].color = Color.green;
        }
        else
        {
            posicionestablaNombre[i_pos_text - 1].color = Color.red;
        }
        posicionestablaNombre[i_pos_text - 1].text = i_pos_text.ToString() + ": Player";
        posicionestabla[i_pos_text - 1].text = String.Format("{0:00}:{1:00}:{2:00}", minu, segun2, cente);

        i_pos_text++;

        scriptMePausa.PanelesOFF();
    }

    /// <summary>
    /// Writes the opponent's row in the results table and keeps the formatted total on the car.
    /// </summary>
    void CalcularTiempoTotalOponent(int tempoInI)
    {
        minu = tempoInI / 6000;
        segun = tempoInI / 100;
        cente = tempoInI % 100;


        if (segun <= 60)
        {
            segun2 = segun;
        }
        if (segun >= 60)
        {
            segun2 = segun % 60;
        }

        cocheactual[cochencontrol].tempoTotal2 = String.Format("{0:00}:{1:00}:{2:00}", minu, segun2, cente);
 

        posicionestablaNombre[i_pos_text - 1].text = i_pos_text.ToString() + ": " + cocheactual[cochencontrol].nombre;
        posicionestabla[i_pos_text - 1].text = cocheactual[cochencontrol].tempoTotal2;
        i_pos_text++;
    }

    /// <summary>
    /// The nth opponent of a prefab gets that prefab's nth name; past the third, nombcoch keeps its
    /// last value. In the championship 9 opponents over five prefabs give each at most two names.
    /// </summary>
    void CambiarNombres()
    {
        switch (cocheactual[e].cocheobjecto.name)
        {
            case "IAazul(Clone)":
                nom1++;
                if (nom1 == 1)
                {
                    nombcoch = "M.Schumacher";
                }
                if (nom1 == 2)
                {
                    nombcoch = "S.Vettel";
                }
                if (nom1 == 3)
                {
                    nombcoch = "L.Hamilton";
                }
                break;

            case "IAnegro(Clone)":
                nom2++;
                if (nom2 == 1)
                {
                    nombcoch = "A.Prost";
                }
                if (nom2 == 2)
                {
                    nombcoch = "N.Lauda";
                }
                if (nom2 == 3)
                {
                    nombcoch = "N.Piquet";
                }
                break;

            case "IAgris(Clone)":
                nom3++;
                if (nom3 == 1)
                {
                    nombcoch = "A.Senna";
                }
                if (nom3 == 2)
                {
                    nombcoch = "R.Barrichello";
                }
                if (nom3 == 3)
                {
                    nombcoch = "L.Stewart";
                }
                break;

            case "IArojo2(Clone)":
                nom4++;
                if (nom4 == 1)
                {
                    nombcoch = "F.Alonso";
                }
                if (nom4 == 2)
                {
                    nombcoch = "D.Hill";
                }
                if (nom4 == 3)
                {
                    nombcoch = "M.Hakkinen";
                }
                break;

            case "IArojoHalo(Clone)":
                nom5++;
                if (nom5 == 1)
                {
                    nombcoch = "N.Mansell";
                }
                if (nom5 == 2)
                {
                    nombcoch = "K.Raikkonen";
                }
                if (nom5 == 3)
                {
                    nombcoch = "E. Fittipaldi";
                }
                break;

            case "IArojoNovo(Clone)":
                nom6++;
                if (nom6 == 1)
                {
                    nombcoch = "G.Villeneuve";
                }
                if (nom6 == 2)
                {
                    nombcoch = "J.Button";
                }
                if (nom6 == 3)
                {
                    nombcoch = "D.Coulthart";
                }
                break;

        }
    }

    void CalcularTiempoJuego()
    {

        // The player's total is the race clock at the finish.
        tiempototal = centesimas3;
        CalcularTiempoTotal(tiempototal);

    }

    void CalcularTiempoJuegoParaOpo()
    {

        cocheactual[cochencontrol].tiempoTotal = centesimas3;
        CalcularTiempoTotalOponent(cocheactual[cochencontrol].tiempoTotal);

    }

    /// <summary>
    /// Shows the best lap on the HUD and in the row at i_pos_text - 1.
    /// </summary>
    void CalcularTiempoRecorg(int tempoInI)
    {
        minu = tempoInI / 6000;
        segun = tempoInI / 100;
        cente = tempoInI % 100;

        if (segun <= 60)
        {
            segun2 = segun;
        }
        if (segun >= 60)
        {
            segun2 = segun % 60;
        }

        recordvuelta.text = String.Format("Best: {0:00}:{1:00}:{2:00}", minu, segun2, cente);
        posicionesmejorV[i_pos_text - 1].text = String.Format("{0:00}:{1:00}:{2:00}", minu, segun2, cente);
    }

    void CalcularRecordOpo(int tempoInI)
    {
        minu = tempoInI / 6000;
        segun = tempoInI / 100;
        cente = tempoInI % 100;

        if (segun <= 60)
        {
            segun2 = segun;
        }
        if (segun >= 60)
        {
            segun2 = segun % 60;
        }
        // The car keeps the value with the "Best:" prefix; the table row gets it without.
        cocheactual[cochencontrol].mellortempo = String.Format("Best: {0:00}:{1:00}:{2:00}", minu, segun2, cente);
        posicionesmejorV[i_pos_text - 1].text = String.Format("{0:00}:{1:00}:{2:00}", minu, segun2, cente);
    }

    /// <summary>
    /// Shows the lap difference with its sign: a negative input is made positive and shown green
    /// with "-", otherwise red with "+".
    /// </summary>
    void CalcularTiempoDiff(int tempoInI)
    {

        bool negativo = false;
        if (tempoInI < 0)
        {
            tempoInI = tempoInI * -1;
            negativo = true;
        }

        minu = tempoInI / 6000;
        segun = tempoInI / 100;
        cente = tempoInI % 100;

        if (segun <= 60)
        {
            segun2 = segun;
        }
        if (segun >= 60)
        {
            segun2 = segun % 60;
        }
        if (negativo)
        {
            difernvuelta.color = Color.green;
            difernvuelta.text = String.Format("-{0:00}:{1:00}:{2:00}", minu, segun2, cente);
        }


        if (!negativo)
        {
            difernvuelta.color = Color.red;
            difernvuelta.text = String.Format("+{0:00}:{1:00}:{2:00}", minu, segun2, cente);
        }






    }

    void Update()
    {

        // The lap clock display runs only from green onwards.
        if (timerAtras <= 0)
        {
            CalcularTiempoVuelActual();
        }


    }




    void CalcularTiempoVuelActual()
    {

        // Carries hundredths into seconds and seconds into minutes for the running display.
        if (centesimas >= 100)//Ajustar tiempo durante la vuelta para que no pase al siguiente segundo.
        {
            centesimas = 0;
            segundos++;
        }
        if (segundos >= 60)
        {
            segundos = 0;
            minutos++;
        }

        // Before the first crossing the display keeps "Time: 00:00:00".
        if (vueltas != 0)
        {
            tiempovuelta.text = String.Format("Time: {0:00}:{1:00}:{2:00}", minutos, segundos, centesimas);


        }
    }

    /// <summary>
    /// Every half second ranks the cars by how far they have come along their waypoint route and
    /// updates the player's position text.
    /// </summary>
    void Calculos()
    {

        for (int i = 0; i < participantes; i++)
        {

            // Rounded up, so cars within the same unit tie: 120.2 and 120.9 both become 121.
            cocheactual[i].distanciarecorrida = Mathf.Ceil(cocheactual[i].scriptTracker.progressDistance);


            distancias[i] = cocheactual[i].distanciarecorrida;

        }
        // Sorted then reversed, so index 0 holds the greatest distance.
        Array.Sort(distancias);
        Array.Reverse(distancias);


        for (int i = 0; i < participantes; i++)
        {
            for (int e = 0; e < participantes; e++)
            { //Bucle para distinguir los participantes de la carrera.


                // The inner loop does not stop at a match, so tied cars both take the last equal
                // index. Example: distances 120, 95, 95 give position 2 to both 95 cars.
                if (cocheactual[i].distanciarecorrida == distancias[e])
                {

                    // Finished opponents keep their position; the player keeps it once vueltas is
                    // vueltasTotales + 1.
                    if (cocheactual[i].fin == false)
                    {
                        if (cocheactual[i].nombre == "player")
                        {
                            if (vueltas != vueltasTotales + 1)
                            {
                                cocheactual[i].posicion = e;
                            }

                        }
                        else
                        {
                            cocheactual[i].posicion = e;
                        }
                    }


                    clasifica[e] = cocheactual[i].nombre + " " + cocheactual[i].posicion;

                    if (cocheactual[i].nombre == "player")
                    {
                        // pos is 0-based; the text adds one.
                        pos = cocheactual[i].posicion;
                        posText.text = "Pos: " + (pos + 1).ToString() + "/" + participantes.ToString();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Started at each counted player crossing.
    /// </summary>
    IEnumerator Quitartiempo()
    {
        yield return new WaitForSeconds(3f);
        difernvuelta.text = string.Empty;
    }

    //Players Prefs

    public void PuntosCamp()
    {
        // Championship only: each car gets points by its final position and its total is shown in
        // the row for that position.
        if (MenuPrincipal.mododexojo == 0)
        {
            for (int i = 0; i < participantes; i++)
            {

                puntCamptablaNombre[cocheactual[i].posicion].text = "-" + cocheactual[i].nombre;

                switch (cocheactual[i].posicion)
                {
                    // Points by position: 26, 20, 18, 15, 12, 6, 2, 1, then 0 from ninth place on.
                    // Example: a car in position 2 with 40 saved points reaches 58.
                    case 0:

                        puntCarrera[cocheactual[i].posicion].text = ("+ 26");
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 26;
                        puntosOrd[i] = cocheactual[i].puntosCamp;


                        break;

                    case 1:
                        puntCarrera[cocheactual[i].posicion].text = "+ 20";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 20;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                    case 2:
                        puntCarrera[cocheactual[i].posicion].text = "+ 18";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 18;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                    case 3:
                        puntCarrera[cocheactual[i].posicion].text = "+ 15";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 15;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                    case 4:
                        puntCarrera[cocheactual[i].posicion].text = "+ 12";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 12;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                    case 5:
                        puntCarrera[cocheactual[i].posicion].text = "+ 6";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 6;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                    case 6:
                        puntCarrera[cocheactual[i].posicion].text = "+ 2";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 2;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                    case 7:
                        puntCarrera[cocheactual[i].posicion].text = "+ 1";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp + 1;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                    default:
                        puntCarrera[cocheactual[i].posicion].text = "+ 0";
                        cocheactual[i].puntosCamp = cocheactual[i].puntosCamp;
                        puntosOrd[i] = cocheactual[i].puntosCamp;

                        break;

                }
                // Totals are saved under each car's name only when the player finished in the top
                // four; otherwise they are shown but not stored.
                if (posi < 4)
                {
                    PlayerPrefs.SetInt(cocheactual[i].nombre, cocheactual[i].puntosCamp);
                }

                puntCampeonato[cocheactual[i].posicion].text = cocheactual[i].puntosCamp.ToString();

            }
        }
    }


    /// <summary>
    /// botonsiguPOs. In the championship the first press shows the standings as PuntosCamp left
    /// them, the second sorts them, and the third goes back to the menu, a stage further on when
    /// the player finished in the top four (the rule by which PuntosCamp stores the points), or to
    /// the trophy scene after the last track. Outside the championship it goes back to the menu.
    /// </summary>
    public void Siguiente()
    {
        if (MenuPrincipal.mododexojo == 0)
        {
            // The first press swaps the results panel for the championship panel.
            if (!panelCamp.activeSelf)
            {
                paneltempos.SetActive(false);
                panelCamp.SetActive(true);
            }
            else if (!cocheactual[0].ptsasig)
            {
                // After the sort has run car 0 is marked, so the next press takes the last branch.
                OrdenarPunt();
            }
            else
            {
                // Example: with Loadingsc.pistas of length 5, a saved stage of 3 and a top four
                // finish give 4, which is saved before "M1" loads; a saved stage of 4 gives 5 and
                // the trophy scene loads without saving.
                int fase = PlayerPrefs.GetInt("Faseguardada");
                if (posi < 4)
                {
                    fase++;
                }

                if (fase < Loadingsc.pistas.Length)
                {
                    PlayerPrefs.SetInt("Faseguardada", fase);
                    SceneManager.LoadScene("M1");
                }
                else
                {
                    SceneManager.LoadScene(escenaCopa);
                }
            }
        }
        else
        {
            SceneManager.LoadScene("M1");
        }
    }

    /// <summary>
    /// Sorts the totals in descending order and fills each rank with a car that has that total and
    /// no row yet.
    /// </summary>
    public void OrdenarPunt()
    {
        Array.Sort(puntosOrd);
        Array.Reverse(puntosOrd);

        for (int i = 0; i < participantes; i++)
        {
            for (int e = 0; e < participantes; e++)
            {
                // Ties are split by ptsasig and the break: with totals 58, 40, 40, rank 1 takes
                // the first 40 car and rank 2 the other.
                if (puntosOrd[i] == cocheactual[e].puntosCamp)
                {
                    if (cocheactual[e].ptsasig != true)
                    {
                        puntCamptablaNombre[i].text = (i + 1).ToString() + "- " + cocheactual[e].nombre;
                        // The race-points column is cleared once the standings are sorted.
                        puntCarrera[i].text = String.Empty;
                        puntCampeonato[i].text = cocheactual[e].puntosCamp.ToString();
                        cocheactual[e].ptsasig = true;

                        if (cocheactual[e].nombre == "player")
                        {
                            // Stores the player's 1-based championship rank.
                            PlayerPrefs.SetInt("Posicioncam", i + 1);

                        }

                        break;

                    }
                }
            }
        }

    }



}
