/*
 * Drives an AI race car from its wheel colliders and raycasts. FixedUpdate samples wheel slip,
 * applies downforce, derives speed in km/h, engine RPM and audio pitch, and then casts rays ahead
 * and to the sides for cars tagged Player or Playeryo. Those casts write a shared decision code in
 * decisionesIA, plus dodge and no-turn flags. Update shifts gear and, once the static salida flag
 * is set, Conduccion turns the decision code into motor and brake torque, while Giro bends a
 * steering input by the same flags. Trigger zones enable braking for curves or allow overtaking.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlCocheIA2 : MonoBehaviour
{
  /// <summary>
  /// Indices 0 and 1 are steered by Giro, wheels 2 and 3 feed engineRPM, and all four are driven
  /// unless esp is set.
  /// </summary>
  public WheelCollider[] ruedascollider = new WheelCollider[4];
  /// <summary>
  /// Matched by index with ruedascollider and posed from those colliders only above 3 km/h.
  /// </summary>
  public Transform[] meshrueda = new Transform[4];
  public float velocidad;
  /// <summary>
  /// Static, so one assignment starts every car of this class at once; until then Conduccion never
  /// runs.
  /// </summary>
  public static bool salida;
  public float EngineTorke = 120f;
  public float maxEngineRPM = 18000.0f;
  public float minEngineRpm = 14000.0f;
  /// <summary>
  /// Must be non-empty, since CurrentGear indexes it in FixedUpdate and Conduccion.
  /// </summary>
  public float[] GearRatio;
  public int CurrentGear;
  /// <summary>
  /// Mean rpm of wheels 2 and 3 times the current ratio: 500 and 700 rpm at ratio 20 give 12000.
  /// </summary>
  public float engineRPM;
  public float volante;
  public float acelerador;
  public float frenotorque = 3000f;
  public float freno;
  public float maxgiro = 30f;
  private Rigidbody _rigybody;
  public Transform com;
  public Transform thisTransform;
  public float downForce;
  private float force;
  [SerializeField] private float m_Topspeed = 350;
  /// <summary>
  /// Extra motor torque added to each driven wheel: 100 while a tagged car is on the centre forward
  /// ray, otherwise 0.
  /// </summary>
  public float rebufo;
  /// <summary>
  /// Forward ray range in metres grows with speed: 150 km/h gives 150/10 + 15 = 30.
  /// </summary>
  public float largoraycastRebufo;
  public bool activafrenada;
  public float velocidadCurva;
  private VelocidadesPaso velocidadPasoScript;
  public bool nogirarizquierda;
  public bool nogirarderecha;
  public bool frenaralgo;
  public Transform salidarallodelanteroDerecha;
  public Transform salidarallodelanteroIzquierda;
  public Transform salidarallodelanteroDerecha2;
  public Transform salidarallodelanteroIzquierda2;

  public Transform salidaralloLateralDerecha;
  public Transform salidaralloLateralIzquierda;
  public Transform salidaralloDELANTERO;
  public float distoponente;
  public byte opcion;
  public bool zonadeadelantar;
  public WaypointProgressTracker trakerscript;
  public WaypointProgressTracker trakerscriptobjectivo;
  public bool noadelantar;

  public bool esp;
  /// <summary>
  /// Read by Conduccion: 0 coasts, 1 accelerates, 2 brakes, and 3 reverses with the steering
  /// flipped; any other value keeps the previous inputs.
  /// </summary>
  public int decisionesIA;
  public int modofrenada;
  public float acelerarDecision;
  public float frenarDecision;
  /// <summary>
  /// Each flag forces full steering lock in Giro, away from the side stored in derVSiz.
  /// </summary>
  public bool eskivar;
  public bool eskivar2;
  /// <summary>
  /// True when the obstacle lies to the right, which makes Giro steer to -1, away from it.
  /// </summary>
  public bool derVSiz;
  public GameObject cocheobstaculo;
  public float direccion2;

  private Vector3 fwdRF;
  private Ray rayRF;
  private RaycastHit hitRF;

  private Vector3 frontEQ;
  private Vector3 front2EQ;



  private Ray rayDI2;
  private Ray rayDDD2;

  private RaycastHit hitEQ;

  private Vector3 direccionDI;
  private Vector3 direccionLI;
  private Vector3 direccionDD;
  private Vector3 direccionLD;

  private Ray rayDI;
  private Ray rayLI;

  private Ray rayDD;
  private Ray rayLD;
  private RaycastHit hit;
  private AudioSource audio;


  /// <summary>
  /// When true, Giro flips the steering sign; decision 3 sets it and decision 1 clears it.
  /// </summary>
  public bool maniobra;

  private void Awake()
  {
    // Fetched in Awake so the tracker exists before Update writes estaadelantando.
    trakerscript = GetComponent<WaypointProgressTracker>();
  }
  // Use this for initialization
  void Start()
  {
    audio = GetComponent<AudioSource>();
    zonadeadelantar = true;
    thisTransform = transform;
    _rigybody = GetComponent<Rigidbody>();
    // Requires com to be assigned.
    _rigybody.centerOfMass = com.localPosition;
  }
  // Update is called once per frame
  void Update()
  {
    // Gear selection runs every frame, even before salida is set.
    CambioMarcha();
    if (salida == true)
    {
      Conduccion();
    }

    // A car alongside blocks overtaking, and zonadeadelantar stays false until a Zonaadelantar
    // trigger sets it again.
    if (nogirarderecha == true || nogirarizquierda == true)
    {
      noadelantar = true;
      zonadeadelantar = false;
    }
    else
      noadelantar = false;
    if (velocidad > 3f)
    {
      for (int i = 0; i < 4; i++)
      {
        Quaternion quat;
        Vector3 pos;
        ruedascollider[i].GetWorldPose(out pos, out quat);
        meshrueda[i].position = pos;
        meshrueda[i].rotation = quat;
      }
    }

    if (activafrenada == true)
    {
      AutoFrenar();
    }
    // Outside an overtaking zone, any overtake the raycasts started on the tracker is cancelled.
    if (zonadeadelantar == false)
    {
      trakerscript.estaadelantando = false;

    }
  }

  public bool Skidding { get; private set; }
  public float BrakeInput { get; private set; }
  public float CurrentSteerAngle { get { return volante; } }
  /// <summary>
  /// Converts metres per second to miles per hour.
  /// </summary>
  public float CurrentSpeed { get { return _rigybody.velocity.magnitude * 2.2369363f; } }
  public float MaxSpeed { get { return m_Topspeed; } }
  public float Revs { get; private set; }
  void FixedUpdate()
  {
    WheelHit hit;
    // Slip is sampled on wheel 2 only; sideways slip above 0.2 switches Conduccion to its esp
    // torque split.
    ruedascollider[2].GetGroundHit(out hit);
    if (Mathf.Abs(hit.sidewaysSlip) > 0.2f)
    {
      esp = true;
    }
    else
      esp = false;
    ApplyDownForce();
    velocidad = _rigybody.velocity.magnitude * 3.6f;
    // Drag grows with speed: 50 m/s gives 0.05.
    _rigybody.drag = (_rigybody.velocity.magnitude) / 1000;
    engineRPM = (ruedascollider[2].rpm + ruedascollider[3].rpm) / 2.0f * GearRatio[CurrentGear];
    // Pitch is 0.6 at zero rpm and capped at 2; for example, 9000 of 18000 rpm gives 1.1.
    audio.pitch = Mathf.Abs(engineRPM / maxEngineRPM) + 0.6f;
    if (audio.pitch > 2)
    {
      audio.pitch = 2;
    }
    largoraycastRebufo = (velocidad / 10) + 15;
    // Order matters: EsquivarMinirallo can overwrite the decision Rallofrontal just set, and
    // PosicionGanadaSN refreshes the no-turn flags read by Update and Giro.
    Rallofrontal();
    EsquivarMinirallo();
    PosicionGanadaSN();

  }
  /// <summary>
  /// Classifies a car on the centre ray by obstvelocidad, its km/h minus ours, at 120 km/h: at 110
  /// it coasts beyond 15 m and otherwise brakes; at 90 it overtakes if allowed and otherwise
  /// brakes; at 60 it dodges and brakes; at 120 or faster it accelerates. A gap of exactly -20
  /// matches neither branch and keeps the previous decision.
  /// </summary>
  public void Rallofrontal()
  {
    fwdRF = transform.TransformDirection(Vector3.forward);
    rayRF = new Ray(thisTransform.position, fwdRF);

    Debug.DrawRay(rayRF.origin, rayRF.direction * largoraycastRebufo, Color.blue);
    if (Physics.Raycast(rayRF, out hitRF, largoraycastRebufo))
    {
      if (hitRF.transform.tag == "Player" || hitRF.transform.tag == "Playeryo")
      {
        rebufo = 100;
        float distanciaObstaculo = hitRF.distance;
        cocheobstaculo = hitRF.transform.gameObject;
        // The hit car must carry a Rigidbody.
        float velObstaculo = cocheobstaculo.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        float obstvelocidad = velObstaculo - velocidad;
        // While a braking zone is active, AutoFrenar owns decisionesIA instead.
        if (activafrenada == false)
        {
          if (obstvelocidad < 0)
          {
            if (obstvelocidad > -50)
            {
              if (obstvelocidad > -20)
              {
                if (distanciaObstaculo > 15)
                {
                  decisionesIA = 0;
                }
                else
                {
                  decisionesIA = 2;
                }
              }
              else if (obstvelocidad < -20)
              {
                if (zonadeadelantar == true)
                {
                  trakerscript.estaadelantando = true;
                }
                else
                  decisionesIA = 2;
              }
            }
            else
            {
              // DirecObs runs only at the start of a dodge, so the side stays fixed until eskivar
              // clears.
              if (eskivar == false)
              {
                DirecObs();
              }
              eskivar = true;
              decisionesIA = 2;
            }
          }
          else
            decisionesIA = 1;

        }
      }
      else
      {
        rebufo = 0;
        // Against an object tagged vallas below 15 km/h, the car reverses with decision 3.
        if (hitRF.transform.tag == "vallas" && velocidad < 15)
        {
          decisionesIA = 3;
        }
        else
        {
          eskivar = false;
          if (activafrenada == false)
          {
            decisionesIA = 1;

          }
        }
      }
    }
    else
    {
      // With nothing in range, slipstream and dodge end and the car accelerates, unless a braking
      // zone is active.
      rebufo = 0;
      eskivar = false;
      if (activafrenada == false)
      {
        decisionesIA = 1;
      }
    }
  }
  /// <summary>
  /// Only draws a debug ray toward cocheobstaculo, which must already be set.
  /// </summary>
  public void RalloAobjetivo()
  {
    Vector3 forward = (cocheobstaculo.transform.position - salidaralloDELANTERO.position).normalized;
    Debug.DrawRay(salidaralloDELANTERO.position, forward * 50, Color.blue);
  }
  /// <summary>
  /// Atan2 of the obstacle's local x over z gives its bearing, where positive means right: local
  /// (2, 0, 10) gives about 11 degrees, so derVSiz becomes true.
  /// </summary>
  public void DirecObs()
  {
    Vector3 localTarget;
    float angle;
    localTarget = thisTransform.InverseTransformPoint(cocheobstaculo.transform.position);
    angle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
    if (angle > 0)
    {
      derVSiz = true;
    }
    else
    {
      derVSiz = false;
    }
  }
  /// <summary>
  /// Two 2 m side rays set the matching no-turn flag, with distoponente = 2 - hit distance, so a
  /// car 0.5 m away gives 1.5. When both rays hit, the right side's value is the one kept.
  /// </summary>
  public void PosicionGanadaSN()
  {
    direccionDI = salidarallodelanteroIzquierda.TransformDirection(Vector3.left);
    direccionDD = salidarallodelanteroDerecha.TransformDirection(Vector3.right);
    Debug.DrawRay(salidarallodelanteroIzquierda.position, direccionDI * 1.5f, Color.red);
    Debug.DrawRay(salidarallodelanteroDerecha.position, direccionDD * 1.5f, Color.red);
    rayDI = new Ray(salidarallodelanteroIzquierda.position, direccionDI);
    rayDD = new Ray(salidarallodelanteroDerecha.position, direccionDD);
    if (Physics.Raycast(rayDI, out hit, 2f))
    {
      if (hit.transform.tag == "Player" || hit.transform.tag == "Playeryo")
      {
        distoponente = 2 - hit.distance;
        nogirarizquierda = true;
      }
      else
      {
        nogirarizquierda = false;
      }
    }
    else
    {
      nogirarizquierda = false;


    }
    if (Physics.Raycast(rayDD, out hit, 2f))
    {
      if (hit.transform.tag == "Player" || hit.transform.tag == "Playeryo")
      {
        distoponente = 2 - hit.distance;
        nogirarderecha = true;

      }
      else
      {
        nogirarderecha = false;
      }
    }
    else
    {
      nogirarderecha = false;
    }
  }
  /// <summary>
  /// Diagonal rays at half the forward range; a tagged car on either diagonal clears eskivar.
  /// </summary>
  public void Esquivar()
  {
    Vector3 direccionA = salidarallodelanteroIzquierda.TransformDirection(Vector3.left + Vector3.forward);
    Vector3 direccionD = salidarallodelanteroDerecha.TransformDirection(Vector3.right + Vector3.forward);
    Debug.DrawRay(salidarallodelanteroIzquierda.position, direccionA * (largoraycastRebufo / 2), Color.red);
    Debug.DrawRay(salidarallodelanteroDerecha.position, direccionD * (largoraycastRebufo / 2), Color.red);
    Ray rayDI = new Ray(salidarallodelanteroIzquierda.position, direccionA);
    Ray rayDD = new Ray(salidarallodelanteroDerecha.position, direccionD);
    RaycastHit hit;
    if (Physics.Raycast(rayDI, out hit, largoraycastRebufo / 2))
    {
      if (hit.transform.tag == "Player" || hit.transform.tag == "Playeryo")
      {
        eskivar = false;
      }
    }
    else
    {
      nogirarizquierda = false;


    }
    if (Physics.Raycast(rayDD, out hit, largoraycastRebufo / 2))
    {
      if (hit.transform.tag == "Player" || hit.transform.tag == "Playeryo")
      {
        eskivar = false;
      }
    }
  }
  /// <summary>
  /// Two forward rays from the front corners. Because of the short-circuit, the right ray is cast
  /// only when the left one misses, and hitEQ holds whichever ray hit.
  /// </summary>
  public void EsquivarMinirallo()
  {
    frontEQ = salidarallodelanteroIzquierda2.TransformDirection(Vector3.forward);
    front2EQ = salidarallodelanteroDerecha2.TransformDirection(Vector3.forward);
    Debug.DrawRay(salidarallodelanteroIzquierda2.position, frontEQ * largoraycastRebufo, Color.blue);
    Debug.DrawRay(salidarallodelanteroDerecha2.position, front2EQ * largoraycastRebufo, Color.blue);
    rayDI2 = new Ray(salidarallodelanteroIzquierda2.position, frontEQ);
    rayDDD2 = new Ray(salidarallodelanteroDerecha2.position, front2EQ);
    if (Physics.Raycast(rayDI2, out hitEQ, largoraycastRebufo) || Physics.Raycast(rayDDD2, out hitEQ, largoraycastRebufo))
    {
      // The dodge holds only while the checks below still call for it.
      eskivar2 = false;
      if (hitEQ.transform.tag == "Player" || hitEQ.transform.tag == "Playeryo")
      {
        // A car seen on a corner ray ends the centre ray's dodge, and eskivar2 may take over
        // below.
        eskivar = false;
        float distanciaObstaculo = hitEQ.distance;
        // This local hides the field, so the cocheobstaculo that DirecObs reads is not changed
        // here.
        GameObject cocheobstaculo = hitEQ.transform.gameObject;
        float velObstaculo = cocheobstaculo.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        float obstvelocidad = velObstaculo - velocidad;
        if (activafrenada == false)
        {
          if (velocidad > 5)
          {

            if (obstvelocidad < 0)
            {
              if (obstvelocidad > -50)
              {
                if (obstvelocidad > -20)
                {
                  if (distanciaObstaculo > 15)
                  {
                    decisionesIA = 0;
                  }
                  else
                  {
                    decisionesIA = 2;
                  }
                }
                else if (obstvelocidad < -20)
                {

                  if (zonadeadelantar == true)
                  {
                    trakerscript.estaadelantando = true;
                  }
                  else
                    decisionesIA = 2;
                }
              }
              else
              {
                // Closing faster than 50 km/h dodges away from whichever corner hits within half
                // range; if both corners hit, the later right check wins.
                if (Physics.Raycast(rayDI2, out hitEQ, largoraycastRebufo / 2))
                {
                  derVSiz = false;
                  eskivar2 = true;

                }
                if (Physics.Raycast(rayDDD2, out hitEQ, largoraycastRebufo / 2))
                {
                  derVSiz = true;
                  eskivar2 = true;
                }
              }
            }
          }
          else
          {
            // At 5 km/h or less, the car accelerates and steers around anything within half range.
            decisionesIA = 1;
            if (Physics.Raycast(rayDI2, out hitEQ, largoraycastRebufo / 2))
            {
              derVSiz = false;
              eskivar2 = true;

            }
            if (Physics.Raycast(rayDDD2, out hitEQ, largoraycastRebufo / 2))
            {
              derVSiz = true;
              eskivar2 = true;
            }
          }

        }
      }
    }
    else
    {
      eskivar2 = false;
    }
  }



  /// <summary>
  /// Above the limit, the lowest index keeping wheel 0 at or under maxEngineRPM is chosen: at 1000
  /// rpm with ratios {20, 15, 10}, index 1 gives 15000. Below the limit, the highest index lifting
  /// the front-wheel mean to minEngineRpm is chosen. If no index qualifies, the gear is kept.
  /// </summary>
  private void CambioMarcha()
  {
    if (engineRPM >= maxEngineRPM)
    {
      int gear = CurrentGear;
      for (int i = 0; i < GearRatio.Length; i++)
      {
        if (ruedascollider[0].rpm * GearRatio[i] <= maxEngineRPM)
        {
          gear = i;
          break;
        }
      }

      CurrentGear = gear;
    }

    if (engineRPM <= minEngineRpm)
    {
      int gear = CurrentGear;
      for (int i = GearRatio.Length - 1; i >= 0; i--)
      {
        if (((ruedascollider[0].rpm + ruedascollider[1].rpm) / 2f) * GearRatio[i] >= minEngineRpm)
        {
          audio.pitch = Mathf.Abs(engineRPM / maxEngineRPM) + 1;
          gear = i;
          break;
        }
      }
      CurrentGear = gear;
    }
  }

  /// <summary>
  /// Steps run in this order: a nudge away from a car alongside (skipped while overtaking), a
  /// full-lock dodge unless that side is blocked, the maniobra flip, a clamp, and scaling. For
  /// example, input -0.5 with a left car at distoponente 1.5 becomes 1, or 30 degrees.
  /// </summary>
  public void Giro(float direccion)
  {
    direccion2 = direccion;
    if (trakerscript.estaadelantando == false)
    {
      if (nogirarizquierda == true && direccion < 0)
      {
        direccion = direccion + distoponente;
      }
      if (nogirarderecha == true && direccion > 0)
      {
        direccion = direccion - distoponente;
      }
    }

    if (eskivar == true)
    {

      if (derVSiz == true)
      {
        if (nogirarizquierda == false)
        {
          direccion = -1;
        }

      }
      else
      {
        if (nogirarderecha == false)
        {
          direccion = 1;
        }
      }
    }
    if (eskivar2 == true)
    {

      if (derVSiz == true)
      {
        if (nogirarizquierda == false)
        {
          direccion = -1;
        }

      }
      else
      {
        if (nogirarderecha == false)
        {
          direccion = 1;
        }
      }
    }
    if (maniobra == true)
    {
      direccion *= -1;
    }


    direccion = Mathf.Clamp(direccion, -1, 1);
    volante = direccion * maxgiro;
    ruedascollider[0].steerAngle = volante;
    ruedascollider[1].steerAngle = volante;
  }
  /// <summary>
  /// Drive torque is EngineTorke times the ratio times the decision: 120 × 10 × 1 = 1200, plus a
  /// rebufo of 100, gives 1300 per wheel.
  /// </summary>
  private void Conduccion()
  {
    switch (decisionesIA)
    {
      case 0:
        acelerarDecision = 0;
        frenarDecision = 0;
        break;
      case 1:
        acelerarDecision = 1;
        frenarDecision = 0;
        maniobra = false;
        break;
      case 2:
        acelerarDecision = 0;
        frenarDecision = 1;
        break;
      case 3:
        acelerarDecision = -1;
        frenarDecision = 0;
        maniobra = true;
        break;
      default:
        break;
    }

    acelerador = EngineTorke * GearRatio[CurrentGear] * acelerarDecision;
    freno = frenotorque * frenarDecision;

    // Under slip, a steer past ±10 degrees brakes wheel pair 0 and 2 or 1 and 3 and cuts drive on
    // the wheels 2 and 3, while the front wheels stay driven. Brake torques not touched here keep
    // their earlier values.
    if (esp == true)
    {
      if (volante > 10)
      {
        ruedascollider[0].brakeTorque = 2000;
        ruedascollider[2].brakeTorque = 2000;
        ruedascollider[2].motorTorque = 0;
        ruedascollider[3].motorTorque = 0;

      }
      else if (volante < -10)
      {
        ruedascollider[1].brakeTorque = 2000;
        ruedascollider[3].brakeTorque = 2000;
        ruedascollider[2].motorTorque = 0;
        ruedascollider[3].motorTorque = 0;

      }
      ruedascollider[0].motorTorque = acelerador + rebufo;
      ruedascollider[1].motorTorque = acelerador + rebufo;


    }
    else
    {
      ruedascollider[0].brakeTorque = freno;
      ruedascollider[1].brakeTorque = freno;
      ruedascollider[2].brakeTorque = freno;
      ruedascollider[3].brakeTorque = freno;

      ruedascollider[0].motorTorque = acelerador + rebufo;
      ruedascollider[1].motorTorque = acelerador + rebufo;
      ruedascollider[2].motorTorque = acelerador + rebufo;
      ruedascollider[3].motorTorque = acelerador + rebufo;
    }
  }
  void OnTriggerEnter(Collider other)
  {
    // A Zonafrenada collider must carry VelocidadesPaso; its speed becomes the target for
    // AutoFrenar.
    if (other.tag == "Zonafrenada")
    {
      velocidadPasoScript = other.GetComponent<VelocidadesPaso>();
      velocidadCurva = velocidadPasoScript.velocidadpaso;
      activafrenada = true;
    }
    if (other.tag == "Zonaadelantar")
    {
      zonadeadelantar = true;
    }
  }
  /// <summary>
  /// Brakes while above the zone speed; for example, 180 km/h against 120 holds decision 2 until
  /// the speed is reached, and then the car accelerates and the zone ends.
  /// </summary>
  private void AutoFrenar()
  {
    switch (modofrenada)
    {

      case 0:
        if (velocidad > velocidadCurva)
        {
          decisionesIA = 2;
        }
        else
        {
          decisionesIA = 1;
          activafrenada = false;
        }
        break;

    }
  }
  private void ApplyDownForce()
  {
    // Scales with speed squared: downForce 0.5 at 40 m/s pushes 800 N along the car's down axis.
    force = downForce * _rigybody.velocity.sqrMagnitude;
    _rigybody.AddForceAtPosition(force * -thisTransform.up, thisTransform.position);
  }
}
