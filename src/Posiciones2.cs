/*
 * Runs a race session. Awake loads "IAferraro" from Resources for every grid slot except the
 * player's, places each car on its grid position and fills one coche record per slot. Start
 * schedules three repeating tasks: Timer adds a hundredth every 0.01 s, Cuentaatras counts down
 * each second and then raises the start flags on ControlCocheIA and Coches.CarControl2, and
 * Calculos every 0.5 s advances checkpoints and re-ranks cars. OnTriggerEnter reacts to the
 * player's collider crossing this trigger, recording lap, difference, record and final total
 * times, but only while the static vueltavalida is false, and it sets that flag true. Update turns
 * the running counters into the live clock.
 */
using UnityEngine;
using UnityEngine.UI;

public class Posiciones2 : MonoBehaviour
{

	/// <summary>
	/// Hundredths within the current second for the live clock; Update rolls it over at 100.
	/// </summary>
	public int centesimas;
	/// <summary>
	/// Static hundredths since the last crossing, never rolled over, so it holds the whole lap
	/// time.
	/// </summary>
	public static int centesimas2;
	/// <summary>
	/// Previous lap time in hundredths, used for the lap difference.
	/// </summary>
	public int centVuelAnte;
	public int diferenciaVueltas;
	public int segundos;
	public int minutos;
	/// <summary>
	/// minu, segun, segun2 and cente are scratch fields shared by every time formatter.
	/// </summary>
	private int minu;
	private int segun;
	private int segun2;
	private int cente;
	private int tempoInI;
	public int tiempototal;
	public Text crono;
	public Text crono2;
	public Text crono3; //UI DIF
	public Text crono4;//UI RECORD
	public Text crono5;//Crono 5 vueltas
	public string[] tiempoVuelta;
	/// <summary>
	/// One slot per lap, indexed vueltas - 1.
	/// </summary>
	public int[] tiempoVueltaCent;
	/// <summary>
	/// Drops by 1 each second; the start is released when it reaches exactly 0, four ticks after
	/// the first at 1 s.
	/// </summary>
	public float timerAtras = 4f;

	public Text vuelta;
	public int vueltas;
	public int vueltasTotales;
	public static bool vueltavalida;
	/// <summary>
	/// Checkpoints in track order; each car's index wraps back to 0 after the last.
	/// </summary>
	public Transform[] puntoscontrol;
	private Transform[] coches;

	public Text posicion;
	public int playerpos;
	public int[] posicionesOrdenadas;
	public string[] posicionesSegunPCT;
	/// <summary>
	/// Structs in an array, so writing cocheactual[i].field changes the stored element in place.
	/// </summary>
	private coche[] cocheactual;
	public int cocheAcomparar;
	public int cocheComparado;

	/// <summary>
	/// Sizes every per-car array; posparrilla needs at least this many entries.
	/// </summary>
	public int participantes;
	public int posicionjugador;

	public GameObject jugador;

	private GameObject[] cars;
	public Transform[] posparrilla;

	/// <summary>
	/// 100000 hundredths is 1000 s, so any lap under that becomes the first record.
	/// </summary>
	public int record = 100000;

	void Awake ()
	{
		coches = new Transform[participantes];
		cars = new GameObject[participantes];
		cocheactual = new coche[participantes];
		posicionesOrdenadas = new int[participantes];
		posicionesSegunPCT = new string[participantes];
		tiempoVuelta = new string[vueltasTotales];
		tiempoVueltaCent = new int[vueltasTotales];

		for (int i = 0; i < participantes; i++) {
			if (i != posicionjugador) {
				cars [i] = Instantiate (Resources.Load ("IAferraro", typeof(GameObject))) as GameObject;
				coches [i] = cars [i].transform;
				cars [i].transform.position = posparrilla [i].transform.position;
				cocheactual [i].thistransform = coches [i].transform;
				cocheactual [i].puntoC = 0;
				cocheactual [i].puntoCT = 0;
				// Ranks start as grid indices 0..n-1; CalcularPosiciones only swaps them, so they
				// stay a permutation.
				cocheactual [i].posicion = i;
				cocheactual [i].distancia = 0f;
				cocheactual [i].nextpuntoC = false;
				cocheactual [i].nombre = coches [i].name;

			} else {
				jugador.transform.position = posparrilla [i].transform.position;
				coches [i] = jugador.transform;
				cocheactual [i].thistransform = coches [i].transform;
				cocheactual [i].puntoC = 0;
				cocheactual [i].puntoCT = 0;
				cocheactual [i].posicion = i;
				cocheactual [i].distancia = 0f;
				cocheactual [i].nextpuntoC = false;
				cocheactual [i].nombre = coches [i].name;
			
			}
		}


	}

	// Use this for initialization
	void Start ()
	{
		InvokeRepeating ("Calculos", 1f, 0.5f);
		InvokeRepeating ("Timer", 0.01f, 0.01f);
		InvokeRepeating ("Cuentaatras", 1f, 1f);
	}

	void Cuentaatras ()
	{
		if ((timerAtras -= 1) == 0) {
			CancelInvoke ("Cuentaatras");
			ControlCocheIA.salida = true;
			Coches.CarControl2.salida = true;
		}

	}

	//Contar vueltas
	void OnTriggerEnter (Collider other)
	{
		// The first crossing (vueltas 0) only starts timing; each later one closes the lap just
		// run.
		if (other.tag == "colliderplayer" && vueltavalida == false) {
			if (vueltas != 0) {
				//Tiempo Diferencia
				if (vueltas > 1) { //Desde la 2
					// 6200 - 6350 = -150 hundredths, shown in green as "-00:01:50".
					diferenciaVueltas = centesimas2 - centVuelAnte;
					CalcularTiempoDiff (diferenciaVueltas);
				}

				//Tiempo Record
				if (record > centesimas2) {
					record = centesimas2;
					CalcularTiempoRecorg (record);
				}
				CalcularTiempo (centesimas2);
			}

			//Coger mejor tiempo y resetear crono a 0
			centVuelAnte = centesimas2;
			// centVuelAnte is saved before the counter is zeroed, or the difference would lose the
			// lap.
			centesimas2 = 0;
			centesimas = 0;
			segundos = 0;
			minutos = 0;

			vueltas++;
			vuelta.text = vueltas.ToString ();
			vueltavalida = true;

			//Calcular tiempo final
			// vueltasTotales + 1 crossings end the last lap, since the first one only starts lap 1.
			if (vueltas == vueltasTotales + 1) {
				CalcularTiempoJuego ();
			}
		}
	}

	void Timer ()
	{
		centesimas2 += 1;
		centesimas += 1;
	}

	//Calcular tiempo para v actual
	void CalcularTiempo (int tempoInI)
	{
		// 7534 gives minu 1, segun 75, segun2 15, cente 34, printed "01:15:34"; at exactly 60 both
		// tests run and the second leaves 0.
		minu = tempoInI / 6000;
		segun = tempoInI / 100;
		cente = tempoInI % 100; 
		if (segun <= 60) {
			segun2 = segun;
		}
		if (segun >= 60) {
			segun2 = segun % 60;
		}

		crono2.text = string.Format ("{0:00}:{1:00}:{2:00}", minu, segun2, cente);
		tiempoVuelta [vueltas - 1] = crono2.text;
		tiempoVueltaCent [vueltas - 1] = tempoInI;
	}

	void CalcularTiempoTotal (int tempoInI)
	{
		minu = tempoInI / 6000;
		segun = tempoInI / 100;
		cente = tempoInI % 100; 
		if (segun <= 60) {
			segun2 = segun;
		}
		if (segun >= 60) {
			segun2 = segun % 60;
		}

		crono5.text = string.Format ("{0:00}:{1:00}:{2:00}", minu, segun2, cente);
	}


	void CalcularTiempoJuego ()
	{
		// Sums every lap slot and reformats after each addition, so crono5 ends on the full total.
		for (int i = 0; i < (tiempoVueltaCent.Length); i++) {
			tiempototal = tiempototal + tiempoVueltaCent [i];
			CalcularTiempoTotal (tiempototal);
		}
	}

	//Calcular tiempo record
	void CalcularTiempoRecorg (int tempoInI)
	{
		minu = tempoInI / 6000;
		segun = tempoInI / 100;
		cente = tempoInI % 100; 
		if (segun <= 60) {
			segun2 = segun;
		}
		if (segun >= 60) {
			segun2 = segun % 60;
		}

		crono4.text = string.Format ("{0:00}:{1:00}:{2:00}", minu, segun2, cente);
	}


	//Calcular diferencia
	void CalcularTiempoDiff (int tempoInI)
	{
		// The sign is kept in negativo, because it is printed separately from the made-positive
		// value.
		bool negativo = false;
		// -150 becomes 150 with negativo set, then prints as "-00:01:50".
		if (tempoInI < 0) {
			tempoInI *= -1;
			negativo = true;
		}
		minu = tempoInI / 6000;
		segun = tempoInI / 100;
		cente = tempoInI % 100; 
		if (segun <= 60) {
			segun2 = segun;
		}
		if (segun >= 60) {
			segun2 = segun % 60;
		}

		if (negativo == true) {
			crono3.color = Color.green;
			crono3.text = string.Format ("-{0:00}:{1:00}:{2:00}", minu, segun2, cente);
		} else {
			crono3.color = Color.red;
			crono3.text = string.Format ("+{0:00}:{1:00}:{2:00}", minu, segun2, cente);
		}

	}

	void Update ()
	{

		if (centesimas >= 100) {
			centesimas = 0; 
			segundos += 1;
		}

		if (segundos >= 60) {
			segundos = 0; 
			minutos += 1;
		}

		crono.text = string.Format ("{0:00}:{1:00}:{2:00}", minutos, segundos, centesimas);

	}

	void Calculos ()
	{

		// 1-based rank from the ranking made by the previous Calculos call.
		playerpos = cocheactual [posicionjugador].posicion + 1;
		posicion.text = playerpos.ToString ();

		//calculo de posiciones
		for (int i = 0; i < participantes; i++) {
			cocheactual [i].distancia = Vector3.Distance (puntoscontrol [cocheactual [i].puntoC].transform.position, cocheactual [i].thistransform.position);

			// Within 50 units the car moves to its next checkpoint; nextpuntoC blocks advancing on
			// two ticks in a row. puntoCT, not puntoC, is what ranking compares.
			if (cocheactual [i].distancia < 50 && cocheactual [i].nextpuntoC == false) {
				cocheactual [i].nextpuntoC = true;
				if (cocheactual [i].puntoC < puntoscontrol.Length - 1) {
					cocheactual [i].puntoC++;
					cocheactual [i].puntoCT++;
				} else {
					cocheactual [i].puntoC = 0;
				}
			} else {
				cocheactual [i].nextpuntoC = false;
			}

		}
		CalcularPosiciones ();
	}

	public void CalcularPosiciones ()
	{
		
		// Pairwise swaps: more checkpoints passed ranks ahead. On equal checkpoints, the car
		// nearer its next checkpoint ranks ahead. A car is not compared with itself.
		for (int i = 0; i < coches.Length; i++) {
			// Every ordered pair is visited, so each pair is checked twice, once from each side.
			for (int j = coches.Length - 1; j >= 0; j--) {

				if (cocheactual [i].puntoCT == cocheactual [j].puntoCT && i != j) {
					if (cocheactual [i].distancia < cocheactual [j].distancia) {
						if (cocheactual [i].posicion > cocheactual [j].posicion) {
							int c = cocheactual [i].posicion;
							cocheactual [i].posicion = cocheactual [j].posicion;
							cocheactual [j].posicion = c;
						}
					} else {
						if (cocheactual [i].posicion < cocheactual [j].posicion) {
							int c = cocheactual [i].posicion;
							cocheactual [i].posicion = cocheactual [j].posicion;
							cocheactual [j].posicion = c;
						}
					}
				} else if (cocheactual [i].puntoCT != cocheactual [j].puntoCT && i != j) {
					if (cocheactual [i].puntoCT > cocheactual [j].puntoCT) {
						if (cocheactual [i].posicion > cocheactual [j].posicion) {
							int c = cocheactual [i].posicion;
							cocheactual [i].posicion = cocheactual [j].posicion;
							cocheactual [j].posicion = c;
						}
					} else {
						if (cocheactual [i].posicion < cocheactual [j].posicion) {
							int c = cocheactual [i].posicion;
							cocheactual [i].posicion = cocheactual [j].posicion;
							cocheactual [j].posicion = c;
						}
					}
				}

			}

		}

		for (int i = 0; i < coches.Length; i++) {
			posicionesOrdenadas [i] = cocheactual [i].posicion;
		}

		// Since ranks are a permutation, the sorted array is 0..n-1 and posicionesSegunPCT[j] gets
		// the name of the car ranked j.
		System.Array.Sort (posicionesOrdenadas);


		for (int i = 0; i < coches.Length; i++) {
			for (int j = 0; j < coches.Length; j++) {
				if (cocheactual [i].posicion == posicionesOrdenadas [j]) {
					posicionesSegunPCT [j] = cocheactual [i].nombre;
					break;
				}
			}
		}
		

	}

	struct coche
	{

		public string nombre;
		public Transform thistransform;

		/// <summary>
		/// puntoC is the next checkpoint's index, puntoCT the count of advances, distancia the
		/// distance to puntoC, posicion the 0-based rank.
		/// </summary>
		public int puntoC;
		public int puntoCT;
		public bool nextpuntoC;
		public float distancia;
		public int posicion;
	}
}
