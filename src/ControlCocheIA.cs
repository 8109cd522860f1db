using UnityEngine;
/// <summary>
/// AI car on WheelColliders. Wheels 0 and 1 steer, 2 and 3 give engine RPM, and meshrueda uses the
/// same order. GearRatio must be non-empty and CurrentGear a valid index, since both are read every
/// physics step.
/// </summary>
public class ControlCocheIA : MonoBehaviour {

	public float velocidad;//velocidad instantanea

	/// <summary>
	/// Static, so one start signal covers every AI car. Conduccion runs only while it is true, but
	/// gear changes run regardless.
	/// </summary>
	public static bool salida;

	public WheelCollider[] ruedascollider = new WheelCollider[4];//wheelcolliders
	public Transform[] meshrueda = new Transform [4];//meshrend wheels
	
	public float[] GearRatio;//repersenta cada relacion marcha 
	public int CurrentGear;// marcha actual
	public float engineRPM;//revoluciones por minuto del motor
	public float EngineTorke=120f;//fuerza bruta que coje cada marcha normal120 max 180
	public float maxEngineRPM=18000f;//maximas rpm del motor
	public float minEngineRpm=14000f;//minimas rpm del motro

	public float volante;//representa el almacenamiento de los giros de las ruedas
	public float acelerador;//aceleración aplicada sobre las ruedas
	public float freno;//cantidad de frenado super puesta
	public float frenotorque=3000f;//torque con el que vamos a poner el freno
	public float maxgiro=30f;//giro maximo del volante

	private Rigidbody _rigybody;//nos daf fisicas

	public Transform com;//donde van hacer las fuerzas

	public float horizontalInput;//Variable para force feedback
	public int frenoboton;//para ponr el freno comno un boton
	public Transform thisTransform;//para poder pillar la posicion del propio coche
	public float downForce;//Fuerza que siempre empuja al coche hacia nosotros asi evitar "volar"
	private float force;

	public float aceleradorBoton;//Para acelerar como un boton

	public float giroVolante;


	public bool fuerasfalto;//comprueba si estamos fuera del recto
	public int kers;//cantidad de Kers disponible
	public float potenciaKersReal;//Potencia añadida al Kers
	public float potenciaKersGuardado;//Potencia que guardamos para cuando cargamos el Kers

	private bool traccion;//True-->tracción, False--> empuje
	private bool marchatras;//True-->marcha atras , False--> mhrcha hacia delante
	private bool frenadaoff;//para hacer un stop a cuando tengamos que lanzar avanzar

	public float largoraycastRebufo;//Largo de los rayos para mirar atras

	public bool kersGaspulsado;//True-->Kers gastado || False Kers sin gastar
	public bool adelantar;//True-->quiere eavanzar || False-->no quiere avanzar

	public bool siendoAdelantado;//True-->te estan adelantando || False-->no te estan adelantando

	public bool obstaculoenpista;//if hay un obstaculo lo mete a true else false
	public GameObject rivalparaadelantar;
	public GameObject rivalpQueadelanta;
	ControlCocheIA cocheAtacado;



	public GameObject sitiodeadelantamientoderecha;//para guardar un punto virtual donde adelantar
	public GameObject sitiodeadelantamientoizquierda;//para guardar un punto virtual donde adelantar
	public GameObject vectoeObjecto;//pra guardar cual es el codigo a onde dirigirno sel adelantamiento


	public bool activafrenada;//si entra un area hay que frenar
	
	public float velocidadCurva;//velocidad de curva puesta en el juego
	VelocidadesPaso velocidadPasoScript;//copiar velocidad de paso del objeto rio

	public bool nogirarizquierda;//no gira a la izqueirda
	public bool nogirarderecha;//no gira a la derecha

	public bool frenaXobstaculo;

	public bool objetivofijado;
	public GameObject cocheoblectivo;
	ControlCocheIA cocheobjetivoscript;
	Coches.CarControl2 cocheMIOobjetivoscript;
	public float distanciaAcocheobjectivo;
	public float velocidadOponente;

	public bool frenaralgo;
	public Transform salidarallodelanteroDerecha;
	public Transform salidarallodelanteroIzquierda;
	public Transform salidaralloLateralDerecha;
	public Transform salidaralloLateralIzquierda;
	public Transform salidaralloDELANTERO;
	public byte opcion;
	private int i;


	public GameObject sombra;
	/// <summary>
	/// Static, so every AI car's shadow object follows the same flag: the options' "Sombra", 1 on.
	/// </summary>
	public static bool sombrabol;

	public bool zonadeadelantar;

	public WaypointProgressTracker trakerscript;
	public WaypointProgressTracker trakerscriptobjectivo;
	private bool objetivoadelantando;

	public bool noadelantar;

	public bool esp;
	//___________________________________________________________________________
	
	//___________________________________________________________________________
	//				Funciones o metodosr leidos de CIS
	//___________________________________________________________________________
	//bool Skidding
	//recibe
	public bool Skidding {
		get;
		private set;
	}
	
	//float BrakeInput
	//Devuelve propiedad del freno
	public float BrakeInput {
		get;
		private set;
	}
	
	//float CurrentSteerAngle
	//Devuelve de angulo de giro
	public float CurrentSteerAngle {
		get {
			return volante;
		}
	}
	
	//Float current speed
	//Pilla la velocidad de el rigidbody de unity
	public float CurrentSpeed {
		// Miles per hour: 10 m/s × 2.2369363 ≈ 22.4, unlike velocidad, which is km/h.
		get{return _rigybody.velocity.magnitude*2.2369363f;}
	}
	
	//float MaxSpeed
	//Pilla la velocidad maxima del coche
	private float m_Topspeed = 350f;
	public float MaxSpeed {
		get{return m_Topspeed;}
	}
	
	
	
	
	//float Revs
	//DEvueve las revoluciones
	public float Revs {
		get;
		private set;
	}
	

	void Awake(){
		
		trakerscript = GetComponent<WaypointProgressTracker>();
		
	}

	void Start () {
		zonadeadelantar=true;
		sombrabol = PlayerPrefs.GetInt("Sombra") == 1;
		//cogemos la transform del objeto al que esta enganchado el script
		thisTransform=transform;
		_rigybody= GetComponent<Rigidbody> ();//cogemos el rigidbody del objeto para dar las fuerzas
		// centerOfMass is in the car's local space, so com is taken as a direct child of the car.
		_rigybody.centerOfMass=com.localPosition;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		CambioMarcha();
		if(salida==true){
		Conduccion();
		}
		// A car alongside on either side stops overtaking and closes the overtaking zone. In this
		// class only Start and a Zonaadelantar trigger reopen it.
		if(nogirarderecha==true || nogirarizquierda==true){
			noadelantar=true;
			zonadeadelantar=false;
		}
		else{
			noadelantar=false;
		}

		//si es tru despalzamos la sonmbra
		if (sombrabol) {
			sombra.SetActive(true);
		} else {
			sombra.SetActive(false);
		}

		// Driven wheels turning (engineRPM over 100) while the car is under 2 km/h. Conduccion
		// then brakes wheels 0 and 1 and drives only 2 and 3.
		if (engineRPM > 100 && velocidad < 2) {
			traccion=true;
		}else {
			traccion=false;
		}		
		//Si la accion de frenar es aplicable
		if (activafrenada) {
			AutoFrenar();		
			
		}
	}
	
	
	void FixedUpdate(){
		//Mira si el control eléctronico esta activdo 
		WheelHit wheelHit;//para caputar los datos del collider

		// Only wheel 2's sideways slip is read. Above 0.2 the car goes through AutoFrenar even
		// outside a braking zone.
		ruedascollider[2].GetGroundHit(out wheelHit);
		//si la fuerza lateral que esta recibiendo la rueda es mayor a la de marcda
		// se recontruy y como se recontruye limita el coche sus prestaciones
		// es decir frena
		if (Mathf.Abs(wheelHit.sidewaysSlip) > 0.2f) {
			esp=true;

			AutoFrenar();
		} else {
			// The engine cut of a slide ends with it, unless a braking zone still holds it.
			if (esp && activafrenada==false) {
				frenadaoff=false;
			}
			esp=false;
		}

		//llamamos para buscar obstaculos que esten en los laterales de el coche y en el que podamos chocar
		PosicionGanadaSN();
		CocheAnterior();

		

		// Forces 10° on both steered wheels for 25 physics steps (0.5 s at a 0.02 s fixed step).
		// Giro leaves the wheels alone meanwhile.
		if(obstaculoenpista==true)
		{
			i++;
			ruedascollider[0].steerAngle=10f;
			ruedascollider[1].steerAngle=10f;
		
			if(i==25){
				obstaculoenpista=false;
				i=0;
			}
		}
		//Le aplicamos fuerza para que no se "vuele "en el aire
		ApplyDownForce();

		//Parte de la libreria CIS que nos muestra las ruederdas del coche segun vamos avanzando
		//Calculamos las posiciones y rotaciones de las mesh segun la posicion de las ruedas
		Quaternion rot ;
		Vector3 pos;
		// This loop's i is local and does not touch the obstacle counter field.
		for (int i = 0; i < 4; i++) {
			ruedascollider[i].GetWorldPose(out pos , out rot);
			meshrueda[i].position=pos;
			meshrueda[i].rotation=rot;
		}
		//da la velocidad del coche calculando el rigidbody con el defaule de la libreria car controller de unity
		velocidad = (GetComponent<Rigidbody>().velocity.magnitude)*3.6f;

		//redece a medida que va aumentando su velocidad por lo que es mas "urbano igual abajo"
		_rigybody.drag=(GetComponent<Rigidbody>().velocity.magnitude/1000);

		//calcula la RPM md las ruedas
		engineRPM=( ruedascollider[2].rpm+ruedascollider[3].rpm )/2f*GearRatio[CurrentGear];

		//calcula el motor de el coche
		GetComponent<AudioSource>().pitch = Mathf.Abs(engineRPM / maxEngineRPM) + 0.6f;
		if (GetComponent<AudioSource>().pitch > 2) {
			GetComponent<AudioSource>().pitch = 2;
		}
		
		//calcula para la sonrisa inteligente
		//si no estas lo suficientemente cerca no aceleras de golpe
		//por lo que adelantas poco
		largoraycastRebufo = velocidad/10+5;
		//--------------------

		if (zonadeadelantar == true) {
			//buscamos a los coches delanteros a los que queremos adelantar
			//el raycast que buscara el rebufo con el largo calculado anteriormente
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			Debug.DrawRay(transform.position, forward * largoraycastRebufo, Color.green);
			if (Physics.Raycast (transform.position, forward, largoraycastRebufo)) {
				
				//quiere anunciar a los demas que va a adelantar
				Ray ray = new Ray (thisTransform.position, thisTransform.forward);
				RaycastHit hit;
				// Only a car within 5 units marks this car as overtaking. Nothing here clears the
				// mark; AutoFrenar's release branch does.
				if (Physics.Raycast (ray, out hit, 5)) {
					if (hit.transform.tag == "Player" || hit.transform.tag == "Playeryo") {
						if (noadelantar == false) {
							trakerscript.estaadelantando = true;
						}
					}
				}
			} else if (kersGaspulsado == false) {
				potenciaKersReal = 0;
			}
		}
	}
	//mira si los coches estan a la izquierda o derecha paraq que no gire
	//hacia un coche
	public void PosicionGanadaSN(){
		//Coche DELANTEROS
		Vector3 adele2IZQ = salidarallodelanteroIzquierda.TransformDirection(Vector3.left);
		Vector3 adele2IZQ2 = salidarallodelanteroIzquierda.TransformDirection(Vector3.left+Vector3.forward);
		Vector3 adele2DER = salidarallodelanteroDerecha.TransformDirection(Vector3.right+Vector3.forward);
		//LATERALES
		Vector3 adeleLIZQ3 = salidaralloLateralIzquierda.TransformDirection(Vector3.left);
		Vector3 adele2DER2 = salidarallodelanteroDerecha.TransformDirection(Vector3.right);
		Vector3 adeleLDER = salidaralloLateralDerecha.TransformDirection(Vector3.right);


		Debug.DrawRay(salidarallodelanteroIzquierda.position,adele2IZQ * 2, Color.red);	
		Debug.DrawRay(salidarallodelanteroIzquierda.position,adele2IZQ2 * 3, Color.red);	
		Debug.DrawRay(salidarallodelanteroDerecha.position,adele2DER * 3, Color.red);
		
		Debug.DrawRay(salidaralloLateralIzquierda.position,adeleLIZQ3 * 2, Color.red);	
		Debug.DrawRay(salidarallodelanteroDerecha.position,adele2DER2 * 2, Color.red);
		Debug.DrawRay(salidaralloLateralDerecha.position,adeleLDER * 2, Color.red);

		// Ray normalises its direction, so the diagonal rays reach 3 units although their drawn
		// lines are about 4.2 long.
		Ray rayadelantIZQ =new Ray(salidarallodelanteroIzquierda.position,adele2IZQ);
		Ray rayadelantIZQ2 =new Ray(salidarallodelanteroIzquierda.position,adele2IZQ2);
		Ray rayadelantDER =new Ray(salidarallodelanteroDerecha.position,adele2DER);
		
		Ray rayalateralIZQ =new Ray(salidaralloLateralIzquierda.position,adeleLIZQ3);
		Ray rayalateralDER =new Ray(salidarallodelanteroDerecha.position,adele2DER2);
		Ray rayalateralDER2 =new Ray(salidaralloLateralDerecha.position,adeleLDER);
		RaycastHit hit;
		// With || the second ray is cast only if the first misses, and hit holds the first hit. A
		// non-car hit leaves the flag as it was; it clears only when both rays miss.
		if(Physics.Raycast(rayadelantIZQ,out hit,2)||Physics.Raycast(rayalateralIZQ,out hit,2))

		{
			if(hit.transform.tag == "Player" || hit.transform.tag == "Playeryo"){
				nogirarizquierda=true;
			}
		}
		else{
			nogirarizquierda=false;
		}
		
		if(Physics.Raycast(rayalateralDER,out hit,2)||Physics.Raycast(rayalateralDER2,out hit,2))
		{
			if(hit.transform.tag == "Player" || hit.transform.tag == "Playeryo"){
				nogirarderecha=true;
			}
		}
		else{
			nogirarderecha=false;
		}

		// A car on a front diagonal becomes the target; nothing here unsets it.
		if(Physics.Raycast(rayadelantIZQ2,out hit,3)||Physics.Raycast(rayadelantDER,out hit,3))
		{
			if(hit.transform.tag == "Player" || hit.transform.tag == "Playeryo"){
				cocheoblectivo = hit.transform.gameObject;
				objetivofijado=true;
			}
		}

	}

	//busca el coche anterior para coger las distancias con el
	public void CocheAnterior(){

		// Only when something is within the slipstream length does the unlimited second cast along
		// the same axis pick a target.
		Vector3 forward = salidaralloDELANTERO.TransformDirection(Vector3.forward);
		Debug.DrawRay(salidaralloDELANTERO.position, forward * largoraycastRebufo, Color.red);
		if (Physics.Raycast (salidaralloDELANTERO.position, forward,largoraycastRebufo)) {
			Ray ray1=new Ray(salidaralloDELANTERO.position,salidaralloDELANTERO.forward);
			RaycastHit hit1;
			if(Physics.Raycast(ray1,out hit1))
			{
				//si hemos encontrado un coche lo fijamos como objetivo
				if(hit1.transform.tag == "Player" || hit1.transform.tag == "Playeryo"){
					cocheoblectivo = hit1.transform.gameObject;
					objetivofijado=true;
				}
			}
		}
		else
		{
			//fuera de rango
			if (kersGaspulsado == false) {
				potenciaKersReal = 0;
			}
			}		
		
		
		if (objetivofijado==true) {
			//buscamos la distancia hasta el coche anterior
			Vector3 direccionObjetivo=(cocheoblectivo.transform.position-salidaralloDELANTERO.position).normalized;
			RaycastHit hit2;
			Ray ray2=new Ray(salidaralloDELANTERO.position,direccionObjetivo);
			if(Physics.Raycast(ray2,out hit2))
			{
				//si el objeto que se guarda es diferente al que se esta almacenando
				//si lo esta hace el seguimiento igualmente
				cocheoblectivo= hit2.transform.gameObject;
				if(hit2.transform.tag == "Player" || hit2.transform.tag == "Playeryo"){
				
				trakerscriptobjectivo=cocheoblectivo.GetComponent<WaypointProgressTracker>();
					if(trakerscriptobjectivo.estaadelantando){
						
						objetivoadelantando=true;
					}
						else{
							objetivoadelantando=false;
						}

				}

				distanciaAcocheobjectivo=hit2.distance;
				//dibujamos la colicion
				Debug.DrawRay(salidaralloDELANTERO.position, direccionObjetivo * distanciaAcocheobjectivo, Color.blue);


				// Under 6 units from an overtaking target the engine is cut. Otherwise the cut is
				// lifted only outside a braking zone.
				if (distanciaAcocheobjectivo < 6 && objetivoadelantando) {
					frenadaoff=true;
				}
					else{
						if(activafrenada==false)
						{frenadaoff=false;}
					}
				//si la vaya esta dentro entonces no hace el recorrido es decir
				//no ejecuta el script asi no mete los valores de distanciaacoche objectivo y demas en el ontrigger enter
				if(hit2.transform.tag =="vallas"||distanciaAcocheobjectivo>largoraycastRebufo){
					

					objetivofijado=false;
					cocheoblectivo=null;

				}
			}						
		}
	}




	public void DiferenciaVelocidades(){
		float velocidadDiferencia =velocidad-velocidadOponente;
		if (velocidadDiferencia > 2) {
		
		}
		else{
		}
	}

	//funcion que nos indica si hay objetos que interferen en nuestra carrera
	public void ObstaculoDelante(){
		Vector3 forward = thisTransform.TransformDirection(Vector3.forward);
		Debug.DrawRay(thisTransform.position, forward * largoraycastRebufo, Color.red);
		// Anything within the ray starts braking. Once it clears, one AutoFrenar call releases the
		// brakes if speed is already at or below velocidadCurva.
		Ray rayFORWARD = new Ray (thisTransform.position, forward);//hace un raycast con direccion frente
		
		RaycastHit hit;
		//si entra en la funcion es que efectivamente hay un objeto enfrente
		if (Physics.Raycast (rayFORWARD, out hit, largoraycastRebufo)) {
			//dibujamos el rayo si las dudas
			Debug.DrawLine (rayFORWARD.origin, hit.point);
			frenaXobstaculo=true;
			activafrenada=true;
		}
		else if(frenaXobstaculo==true)
		{

			frenaXobstaculo=false;
			AutoFrenar();
		}
	}
	//Esta funcion ba a poner el rival que esta adelantando en una variable y lo mandara a una funcion que trabajara con el
	public void Atacante(GameObject rival){
		rivalpQueadelanta = rival;
		
	}
	//__________________________________________________________________________________________________________
	//								FUNCIONES PARA EL CALCULO DEL MOVIMIENTO DE LAS RUEDAS
	//__________________________________________________________________________________________________________

	private void CambioMarcha() {
		// Upshift to the first index that keeps wheel 0's RPM within maxEngineRPM. At 1000 rpm
		// with ratios 20, 15, 10 it picks index 1 (15000). If nothing fits, the gear is kept.
		if (engineRPM >= maxEngineRPM) {
			int gearNum = CurrentGear;
			for(int i=0; i<GearRatio.Length;i++){
				if (ruedascollider[0].rpm*GearRatio[i]<= maxEngineRPM){
					gearNum=i;
					break;
				}
			}
			CurrentGear=gearNum;
		}
		
		// Downshift scans from the last index for the first ratio that lifts the front-pair
		// average to minEngineRpm. The pitch set here is overwritten in FixedUpdate.
		if (engineRPM <= minEngineRpm) {
			int gearNum = CurrentGear;
			for(int i=GearRatio.Length-1; i>=0;i--){
				if ((ruedascollider[0].rpm+ruedascollider[1].rpm)/2f*GearRatio[i]>= minEngineRpm){
					GetComponent<AudioSource>().pitch = Mathf.Abs(engineRPM / maxEngineRPM) + 1f;
					gearNum=i;
					break;
				}
			}
			CurrentGear=gearNum;
		}
	}

	public void Giro(float direccion){
		// Steering toward a side with a car on it is zeroed.
		if(nogirarizquierda == true && direccion<0){
			direccion = 0;
		}
		if(nogirarderecha == true && direccion>0){
			direccion = 0;
		}
		// Skipped while overtaking or avoiding, so the wheels keep their other steering. Input
		// -1..1 maps to ±maxgiro degrees.
		if (adelantar == false && obstaculoenpista == false) {
			direccion = Mathf.Clamp (direccion, -1f, 1f);
			volante = direccion * maxgiro;
			ruedascollider [0].steerAngle = volante;
			ruedascollider [1].steerAngle = volante;
		}
	}

	public void Giro2(float direccion){
		if(nogirarizquierda == true && direccion<0){
			direccion = 0;
		}
		if(nogirarderecha == true && direccion>0){
			direccion = 0;
		}
		volante = direccion;
		direccion = Mathf.Clamp (direccion, -1f, 1f);
		volante = direccion * maxgiro;
		
		ruedascollider [0].steerAngle = volante;
		ruedascollider [1].steerAngle = volante;

	}
	private void Conduccion () {

		//asigna la fuerza maxima a cada rueda en funcion a la marcha en la que estemos
		if (frenadaoff == false) {
			
			// Torque scales with the gear ratio: 120 × 3 = 360.
			acelerador = EngineTorke * GearRatio [CurrentGear];
			// Off asphalt, brake release is left to the speed check below.
			if (fuerasfalto == false) { 
				ruedascollider [0].brakeTorque = 0f; 		
				ruedascollider [1].brakeTorque = 0f;
				ruedascollider [2].brakeTorque = 0f; 		
				ruedascollider [3].brakeTorque = 0f; 
			}
			
			
			
			// KERS is not added during this start.
			if (traccion==true){
				ruedascollider [0].brakeTorque = frenotorque; 		
				ruedascollider [1].brakeTorque = frenotorque; 		
				ruedascollider [2].motorTorque = acelerador; 		
				ruedascollider [3].motorTorque = acelerador; 		
			}
			else if (traccion==false){
				if(fuerasfalto == false) {
					ruedascollider [0].motorTorque = acelerador+potenciaKersReal; 
					ruedascollider [1].motorTorque = acelerador+potenciaKersReal;
					ruedascollider [2].motorTorque = acelerador+potenciaKersReal; 
					ruedascollider [3].motorTorque = acelerador+potenciaKersReal;
				}
				else if(fuerasfalto ==true ) {
					// Off asphalt, above 50 km/h all four wheels brake with motor torque
					// unchanged, and below 50 they get half torque. At exactly 50 neither branch
					// runs and the last values stay.
					if(velocidad>50){
						ruedascollider [0].brakeTorque = frenotorque; 
						ruedascollider [1].brakeTorque = frenotorque;
						ruedascollider [2].brakeTorque = frenotorque; 
						ruedascollider [3].brakeTorque = frenotorque;
					}
					else if(velocidad<50)
					{
						ruedascollider [0].motorTorque = acelerador/2; 
						ruedascollider [1].motorTorque = acelerador/2;
						ruedascollider [2].motorTorque = acelerador/2; 
						ruedascollider [3].motorTorque = acelerador/2;
						ruedascollider [0].brakeTorque = 0; 			
						ruedascollider [1].brakeTorque = 0;
						ruedascollider [2].brakeTorque = 0; 			
						ruedascollider [3].brakeTorque = 0; 
					}
				}
				
			}			
		}

		//en caso de estar en el frenadaoff se pone a 0 el brakeTorque y el movimiento de las ruedas
		else if (frenadaoff == true) {
			// Only motor torque is zeroed; brakeTorque stays as AutoFrenar set it.
			acelerador = 0;
			ruedascollider [0].motorTorque = 0; 			
			ruedascollider [1].motorTorque = 0;
			ruedascollider [2].motorTorque = 0; 			
			ruedascollider [3].motorTorque = 0; 
		}
		
		
	}
	//funcion que mira si estas en una zona de frenada
	//lo hace con on trigger
	private void OnTriggerEnter(Collider other) {
		//si entra en la zona de frenada
		if (other.tag == "Zonafrenada") {
			// A Zonafrenada trigger must carry VelocidadesPaso. Its velocidadpaso is the target
			// speed until the next zone.
			velocidadPasoScript=other.GetComponent<VelocidadesPaso>();//pillamos el script de velocidad de paso
			velocidadCurva=velocidadPasoScript.velocidadpaso;//pillamos la velocidad de paso

			activafrenada=true;//le decimos que hay que iniciar el aspecto de frenada
		}
		if (other.tag == "Zonaadelantar") {
			zonadeadelantar=true;//activamos la zona de adelantamiento
		}
	}
	//funcion que se encarga alas ultimas de hacer el calculo de frenada en el momento exacto para que no sepase de velocidad

	/*
	 * la llamada a la funcion de frenada antes del caculo de frenada se hacepor medio del trigger
	 * que esta situado antes de la curva, segun va entrando le vamos otorgando fuerza de frenado
	 * y vamos mirando la velocidad de el coche, cuando no supere una velocidad la que sae definida por
	 * el trigger, la desactivamos poniendo activafrenada=false
	 */
	void AutoFrenar(){
		// velocidadCurva keeps the last zone's value and is 0 before any zone, so an esp call
		// before then brakes at any speed.
		if (velocidad > velocidadCurva || frenaXobstaculo==true) {

			// While esp is set the engine is cut but the brakes are not applied here.
			if(esp==true){
						frenadaoff=true;
					}
			else{


				frenadaoff=true;
				ruedascollider[0].brakeTorque=frenotorque;
				ruedascollider[1].brakeTorque=frenotorque;
				ruedascollider[2].brakeTorque=frenotorque;
				ruedascollider[3].brakeTorque=frenotorque;
			}


		}
		else if (esp==true){

			frenadaoff=true;

		}
		else{
			// The release also ends overtaking and closes the overtaking zone.
			trakerscript.estaadelantando=false;
			zonadeadelantar=false;
			activafrenada=false;
			frenadaoff=false;
			ruedascollider[0].brakeTorque=0;
			ruedascollider[1].brakeTorque=0;
			ruedascollider[2].brakeTorque=0;
			ruedascollider[3].brakeTorque=0;

		}

	}

	void OnTriggerExit(Collider other) {
	}

	void ControlKers(bool pressed){//funcion que se encarga tanto de dar potencia a los coches como de cargar y quitar carga de el Kers
		if (pressed) {			
			// The last unit still grants the boost before VaciarKers empties it.
			if (kers > 0) {//si el kers es superior a 0 le damos le añadimos la potencia kers.
				potenciaKersReal = potenciaKersGuardado;
			}
			else{//en caso de no ser superior a cero es decir 0 potencia Kers a 0
				potenciaKersReal=0;
			}
			marchatras=false;//puede usarse mientras que no marcha atras
			VaciarKers();//contnuamente vamos restanto carga al Kers
		} else {
			
			potenciaKersReal=0;//en caso de no usar el Kers la potencia del kers es 0 inesesaria
			
		}
	}
	
	void ApplyDownForce(){
		// Grows with speed squared: downForce 1 at 20 m/s gives 400, pushed along the car's down
		// axis at its origin.
		force=downForce*_rigybody.velocity.sqrMagnitude;
		_rigybody.AddForceAtPosition(force*-thisTransform.up,thisTransform.position);
	
	}
	void CargarKers(){//cada vez que llamamos le añadimos 1 de Kers
		kers++;
		// Capped at 500, while VaciarKers floors the charge at 0.
		if (kers >500) {
			kers=500;
		}
	}
	void VaciarKers(){//cada que llamamos esta funcion le quitamos una carga de Kers
		kers--;
		if (kers<0) {
			kers=0;
		}
	}

	//Funcion de la libreria que utilizamos para el control de el coche 
	//o la dirección de el mismo
	public void Conduccion2 () {
		// opcion only sets acelerador and freno, except case 3, which writes wheel torques like
		// Conduccion's off-asphalt branch. Any other value, 0 included, selects full torque.
		switch (opcion) {
		case 1:
			acelerador=0;
			freno=0;
			break;
		case 2:
			acelerador=0;
			freno=frenotorque;
			break;
		case 3:
			if(velocidad>50){
				ruedascollider [0].brakeTorque = frenotorque; 		
				ruedascollider [1].brakeTorque = frenotorque; 		
				ruedascollider [2].brakeTorque = frenotorque; 		
				ruedascollider [3].brakeTorque = frenotorque; 
			}
			else if(velocidad<50)
			{
				ruedascollider [0].motorTorque = acelerador/2; 		
				ruedascollider [1].motorTorque = acelerador/2;
				ruedascollider [2].motorTorque = acelerador/2; 			
				ruedascollider [3].motorTorque = acelerador/2;
				ruedascollider [0].brakeTorque = 0; 			
				ruedascollider [1].brakeTorque = 0;
				ruedascollider [2].brakeTorque = 0; 			
				ruedascollider [3].brakeTorque = 0; 
			}
			break;
		default://acelerar
			acelerador=EngineTorke * GearRatio [CurrentGear];
			freno=0;
			break;

				
		}
		
		
	}
}
