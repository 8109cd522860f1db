using UnityEngine;

/// <summary>
/// Probe on an AI car: looks along this object's local up axis for a car and may clear
/// obstaculoenpista on cocheIA depending on speed.
/// </summary>
public class Buscadorobstaculos : MonoBehaviour {
	public GameObject cocheIA;
	ControlCocheIA cocheIAscript;

	public GameObject cocheObstaculo;
	ControlCocheIA cocheObstaculoScript;
	Coches.CarControl2 cocheMIOObstaculoScript;

	public float velocidadobstaculo;//velocidad del obstaculo
	public float velocidadThis;//velocidad de nuestro coche

	public float distanciaderayos;//distancia de nuestro rayo

	// Use this for initialization
	void Awake () {
		//pillamos el script de control del coche
		cocheIAscript=cocheIA.GetComponent<ControlCocheIA>();

	}
	void Start () {

	}	
	// Update is called once per frame
	void Update () {
		// Twice the car's slipstream ray, recomputed every frame: at 100 km/h that is (100/10+5)×2
		// = 30 units.
		distanciaderayos=cocheIAscript.largoraycastRebufo*2;

		Vector3 fromLeft = transform.TransformDirection(Vector3.left);
		Debug.DrawRay(transform.position, fromLeft * 2, Color.red);
		// The 2 unit side rays only log.
		if (Physics.Raycast(transform.position, fromLeft, 2)) {
				Debug.Log("izquierda");
		}

		Vector3 fromRight = transform.TransformDirection(Vector3.right);
		Debug.DrawRay(transform.position, fromRight * 2, Color.red);
		if (Physics.Raycast(transform.position, fromRight, 2)) {
			Debug.Log("derecha");
		}

		Vector3 fromTop = transform.TransformDirection(Vector3.up);
		Debug.DrawRay(transform.position, fromTop*distanciaderayos, Color.red);
		// The second cast repeats the first to get the hit. Only Player (ControlCocheIA) or
		// Playeryo (CarControl2) tags count.
		if (Physics.Raycast(transform.position,fromTop,distanciaderayos)) {
			Ray ray = new Ray(transform.position,transform.up);
			RaycastHit hit1;
			if (Physics.Raycast(ray, out hit1, distanciaderayos)) {	
				//Dibujamos la posible colisión							
				Debug.DrawLine(ray.origin, hit1.point);

				if(hit1.transform.tag == "Player" || hit1.transform.tag == "Playeryo"){
					//cocheObstaculo cogemos el valor del transform
					cocheObstaculo=hit1.transform.gameObject;

					//Si es una IA
					if(hit1.transform.tag == "Player"){
						//pillamos el script de control del coche obstaculo

						cocheObstaculoScript=cocheObstaculo.GetComponent<ControlCocheIA>();

						//con este sctipt cogemos la velocidad y se la passamos
						//aparte de la variable
						velocidadobstaculo=cocheObstaculoScript.velocidad;

						Decision();
					}

					//si es el player
					else if(hit1.transform.tag == "Playeryo"){
						//si es el player la velocidad hay que cogerla del coche del player
						//asi que pillamos el script  de player
						cocheMIOObstaculoScript=cocheObstaculo.GetComponent<Coches.CarControl2>();

						//si es el coche - player cogemos la velocidad
						velocidadobstaculo=cocheMIOObstaculoScript.velocidad;

						Decision();
					}
				}
			}

		}

	}
	//De esta funcion se encarga de la decision de adelantar o no depende de la velocidad
	void Decision(){
		//Si nuestra velocidad supera en mas de 40 la del obstaculo no hacemos nada
		velocidadThis=cocheIAscript.velocidad;

		// Compared in each car's velocidad: 150 against 100 leaves obstaculoenpista alone, 130
		// against 100 clears it.
		if (velocidadThis > (velocidadobstaculo + 40)) {

		} else {
			//en caso contrario seguimos su estela y esperamos a que pueda cambiar de carril y adelantarlo cuando 
			//este libre el lateral
			cocheIAscript.obstaculoenpista=false;
		}
	}

}
