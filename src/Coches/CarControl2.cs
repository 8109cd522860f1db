/*
 * Drives a four-wheel Rigidbody car through WheelColliders. Each Update reads input from polled
 * touch-button CheckInput flags or from keyboard axes. It then sets per-wheel torques in a fixed
 * order: rolling resistance, differential, brake, handbrake, so a later step overwrites brake
 * values left by an earlier one. Each FixedUpdate moves the wheel meshes, derives speed, engine
 * RPM and drive torque, steers wheels 0 and 1 and shifts gears. Update turns input into
 * aceleradorBoton, which FixedUpdate makes into torque, and Update's differential uses the
 * acelerador and volante of the latest FixedUpdate. No throttle is given until the static salida
 * flag is true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coches{
    public class CarControl2 : MonoBehaviour {

        private Rigidbody _rigybody;

        /// <summary>
        /// Speed in km/h, rewritten each FixedUpdate and read by steering, braking and upshift
        /// checks.
        /// </summary>
        public float velocidad;
        public Text velocidadText;

        /// <summary>
        /// Indexed by CurrentGear; a ratio turns wheel rpm into engine RPM and EngineTorke into
        /// drive torque, and the six-gear loop in FixedUpdate needs at least six entries.
        /// </summary>
        public float[] GearRatio;
        public int CurrentGear;
        public float EngineTorke;
        public float maxEngineRPM;
        public float minEngineRpm;
        public float engineRPM;
        /// <summary>
        /// Steering angle in degrees for wheels 0 and 1; a magnitude above 5 switches Diferencial,
        /// Frenada and FrenadaDeMano into their turning cases.
        /// </summary>
        public float volante;
        public float acelerador;
        
        public Transform com;
        [Range(-0.5f, 0.5f)]
        public float comDesplazamiento;
        [Range(-0.5f, 0.5f)]
        public float comDesplazamientolateral;
        public float freno = 1500f;
        /// <summary>
        /// Steering angle at standstill; FixedUpdate subtracts a tenth of the speed from it.
        /// </summary>
        public float maxgiro = 20f;

        public GameObject lucesFre;

        /// <summary>
        /// Same order as meshrueda: 0 and 1 are the steered pair, and the braking code treats 0/2
        /// and 1/3 as matching sides.
        /// </summary>
        public WheelCollider[] ruedascollider = new WheelCollider[4];
        public Transform[] meshrueda = new Transform[4];

        public float[] maxRPMruedaMarcha = new float[6];
        /// <summary>
        /// Minimum speed in km/h for an upshift into the gear of the same index.
        /// </summary>
        public float[] velocidadruedaMarcha = new float[6];
        public Text rpm1;
        public Text rpm2;
        public Text rpm3;
        public Text rpm4;
        public Text torqu1;
        public Text torqu2;
        public Text torqu3;
        public Text torqu4;
        public Text marcha;
        public Text rpmmotor;
        public Text rpmdecambio;
        public Text rpmderueda;
        public Text rpmderueda2;
        public Text rpmderueda3;
        public Text rpmderueda4;
        public Text velocidadcambio;
        public Text comZ;
        public float[] rpmmarchas = new float[6];
        /// <summary>
        /// Keyboard rev limit: at or above this engine RPM Conduccion holds throttle at 0.1.
        /// </summary>
        public float corteRpm;
        /// <summary>
        /// Throttle of 0, 0.1 or 1; ResistenciaRodadura compares it exactly with 0 and 1, so 0.1
        /// takes neither branch there.
        /// </summary>
        public float aceleradorBoton;
        public AnimationCurve torqueMotor = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 0.6f), new Keyframe(0.7f, 1));
        public float difernciaGiro;
        public float difernciaGiro2;
        /// <summary>
        /// Extra torque for wheels 2 and 3: 200 under full throttle, 0 when coasting, both set only
        /// above 5 km/h.
        /// </summary>
        public float difernciaGiroCentral;
        public float frenodeRueda;
        public float frenotorque;
        public float frenotorquemano;
        public int frenoboton;
        /// <summary>
        /// 1 while X is held; besides braking it makes engine RPM read wheels 0 and 1.
        /// </summary>
        public float frenoMano;
        /// <summary>
        /// Read in Awake, the only place the touch buttons are looked up.
        /// </summary>
        public bool mobileInput;
        private GameObject gasButton;
        private GameObject brakeButton;
        private GameObject leftTurnButton;
        private GameObject rightTurnButton;
        private CheckInput gasButtonScriptObject;
        private CheckInput brakeButtonScriptObject;
        private CheckInput leftTurnButtonScriptObject;
        private CheckInput rightTurnButtonScriptObject;
        public float horizontalInput;
        /// <summary>
        /// Set by the race at the green light; until then neither the gas button nor the keyboard
        /// gives throttle.
        /// </summary>
        public static bool salida;

        /// <summary>
        /// Missing buttons are only logged; CheckInput still reads a CheckInput component from all
        /// four buttons every frame, so each must exist under its expected name.
        /// </summary>
        void Awake()
        {
            FindControlButtons();

            if (mobileInput)
            {

                if (gasButton == null)
                {
                    Debug.LogError("Please Assign the Gas Button object", gasButton);
                }

                if (brakeButton == null)
                {
                    Debug.LogError("Please Assign the Brake Button object", brakeButton);
                }

                if (leftTurnButton == null)
                {
                    Debug.LogError("Please Assign the Left Turn Button object", leftTurnButton);
                }

                if (rightTurnButton == null)
                {
                    Debug.LogError("Please Assign the Right Turn Button object", rightTurnButton);
                }
            }
        }

        /// <summary>
        /// GameObject.Find matches by name and only returns active objects; a missing object leaves
        /// its reference and script reference null.
        /// </summary>
        private void FindControlButtons()
        {
            if (mobileInput)
            {
                gasButton = GameObject.Find("GasButton");
                brakeButton = GameObject.Find("BrakeButton");
                leftTurnButton = GameObject.Find("LeftTurnButton");
                rightTurnButton = GameObject.Find("RightTurnButton");

                gasButtonScriptObject = gasButton?.GetComponent<CheckInput>();
                brakeButtonScriptObject = brakeButton?.GetComponent<CheckInput>();
                leftTurnButtonScriptObject = leftTurnButton?.GetComponent<CheckInput>();
                rightTurnButtonScriptObject = rightTurnButton?.GetComponent<CheckInput>();
            }
        }

        /// <summary>
        /// In touch mode left then right is applied: left gives -1 or resets to 0, then a pressed
        /// right overwrites with 1, so both held gives 1. Frenada reads the brake flag later in the
        /// same Update.
        /// </summary>
        private void CheckInput()
        {

            if (mobileInput)
            {
                ControlGas(gasButtonScriptObject.isButtonPressed);
                ControlBrakes(brakeButtonScriptObject.isButtonPressed);
                ControlLeftTurn(leftTurnButtonScriptObject.isButtonPressed);
                ControlRightTurn(rightTurnButtonScriptObject.isButtonPressed);
            }
            else
            {
                // Without the touch buttons the keyboard's axes drive and steer.
                Conduccion();
                horizontalInput = Input.GetAxis("Horizontal");
            }
        }


        void ControlLeftTurn(bool pressed)
        {

            if (pressed)
            {
                horizontalInput = -1f;
            }
            else
            {
                horizontalInput = 0f;
            }
        }

        /// <summary>
        /// Does nothing when released, so the value ControlLeftTurn just wrote stands.
        /// </summary>
        void ControlRightTurn(bool pressed)
        {

            if (pressed)
            {
                horizontalInput = 1f;
            }
            else
            {
            }
        }

        /// <summary>
        /// Touch throttle is all or nothing and, unlike Conduccion, has no corteRpm limit.
        /// </summary>
        void ControlGas(bool pressed)
        {

            if (pressed && salida)
            {
                aceleradorBoton = 1f;
            }
            else
            {
                aceleradorBoton = 0;
            }
        }

        void ControlBrakes(bool pressed)
        {

            if (pressed)
            {
                frenoboton = 1;
            }
            else
            {
                frenoboton = 0;
            }
        }

        void Start()
        {
            _rigybody = GetComponent<Rigidbody>();
            _rigybody.centerOfMass = com.localPosition;
        }

        /// <summary>
        /// Order matters: coasting brakes first, then drive torque and turn braking, then the brake
        /// (or a rerun of ResistenciaRodadura when no pedal is used), and the handbrake last so it
        /// wins.
        /// </summary>
        void Update()
        {
            CheckInput();
            ResistenciaRodadura();
            Diferencial();
            Frenada();
            FrenadaDeMano();


        }

        void FixedUpdate()
        {

            {
                Quaternion quat;
                Vector3 pos;
                for (int i = 0; i < 4; i++)
                {
                    ruedascollider[i].GetWorldPose(out pos, out quat);
                    meshrueda[i].position = pos;
                    meshrueda[i].rotation = quat;
                }
            }


            // Converts m/s to km/h: 25 m/s becomes 90 km/h.
            velocidad = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
            // At 50 m/s drag is 0.1.
            _rigybody.drag = GetComponent<Rigidbody>().velocity.magnitude / 500;


            // Example: wheels at 300 and 320 rpm with ratio 10 give 3100.
            if (frenoMano == 1)
            {
                engineRPM = ((ruedascollider[0].rpm + ruedascollider[1].rpm) / 2) * GearRatio[CurrentGear];
            }
            else
            {
                engineRPM = ((ruedascollider[2].rpm + ruedascollider[3].rpm) / 2) * GearRatio[CurrentGear];
            }

            // Example: EngineTorke 100, ratio 3 and full throttle give 300; the 0.1 limit gives
            // 30.
            acelerador = EngineTorke * GearRatio[CurrentGear] * aceleradorBoton;
            // Pitch is 0.2 at zero RPM and 1.2 at maxEngineRPM, reaching the 1.6 cap at 1.4 times
            // maxEngineRPM; Abs counts backward wheel spin the same.
            GetComponent<AudioSource>().pitch = Mathf.Abs(engineRPM / maxEngineRPM) + 0.2f;

            if (GetComponent<AudioSource>().pitch > 1.6f)
            {
                GetComponent<AudioSource>().pitch = 1.6f;
            }

            // Steering narrows with speed: with maxgiro 20, 100 km/h allows 10 degrees, and from
            // 200 km/h none. horizontalInput runs from -1 to 1.
            volante = Mathf.Max(maxgiro - velocidad / 10, 0) * horizontalInput;


            ruedascollider[0].steerAngle = volante;
            ruedascollider[1].steerAngle = volante;
            CambioMarcha();
            for (int i = 0; i < 6; i++)
            {
                rpmmarchas[i] = ((ruedascollider[0].rpm + ruedascollider[1].rpm) / 2) * GearRatio[i];

            }

        }

        /// <summary>
        /// Either search can skip several gears, and if no ratio fits the gear stays.
        /// </summary>
        void CambioMarcha()
        {
            if (engineRPM >= maxEngineRPM && CurrentGear + 1 < velocidadruedaMarcha.Length && velocidad >= velocidadruedaMarcha[CurrentGear + 1])
            {
                int AuxGear = CurrentGear;

                // Takes the first ratio keeping wheel 0 alone at or under maxEngineRPM: wheel 0 at
                // 500 rpm, max 7000, ratios 20, 14, 10: 10000 fails, 7000 fits, so gear 1.
                for (int i = 0; i < GearRatio.Length; i++)
                {
                    if (ruedascollider[0].rpm * GearRatio[i] <= maxEngineRPM)
                    {
                        AuxGear = i;
                        break;
                    }
                }
                CurrentGear = AuxGear;
            }

            if (engineRPM <= minEngineRpm)
            {
                int AuxGear = CurrentGear;

                // Takes the highest gear keeping the average of wheels 0 and 1 at or above
                // minEngineRpm; standing still gives 0 for every ratio, so with a positive minimum
                // the gear is kept.
                for (int i = GearRatio.Length - 1; i >= 0; i--)
                {
                    if (((ruedascollider[0].rpm + ruedascollider[1].rpm) / 2) * GearRatio[i] >= minEngineRpm)
                    {
                        AuxGear = i;
                        break;
                    }
                }
                CurrentGear = AuxGear;
            }



        }


        /// <summary>
        /// At or above corteRpm throttle is 0.1 whatever the key or salida. Below it, forward input
        /// over 0.1 after salida gives 1 and anything else, reverse included, gives 0; backing up
        /// comes from Frenada.
        /// </summary>
        void Conduccion()
        {
            if (engineRPM < corteRpm)
            {
                if (Input.GetAxis("Vertical") > 0.1f && salida)
                {
                    aceleradorBoton = 1;
                }
                else
                {
                    aceleradorBoton = 0;
                }
            }
            else
            {
                aceleradorBoton = 0.1f;
            }
        }

        /// <summary>
        /// Up to 5 degrees of steering every wheel is driven, with 2 and 3 also getting
        /// difernciaGiroCentral. Beyond that the faster wheel of each pair gets no torque and
        /// frenodeRueda as brake: wheels 0 and 1 at 320 and 300 rpm leave wheel 0 braked, wheel 1
        /// driven, difernciaGiro 2.
        /// </summary>
        void Diferencial()
        {
            difernciaGiro = ((ruedascollider[0].rpm - ruedascollider[1].rpm) / 10);
            difernciaGiro2 = ((ruedascollider[2].rpm - ruedascollider[3].rpm) / 10);

            if (volante > 5 || volante < -5)
            {
                // Equal rpm within a pair takes neither branch, so the pair keeps its earlier
                // torques.
                if (ruedascollider[0].rpm > ruedascollider[1].rpm)
                {
                    ruedascollider[0].motorTorque = 0;
                    ruedascollider[1].motorTorque = acelerador;
                    ruedascollider[0].brakeTorque = frenodeRueda;


                }
                else if (ruedascollider[0].rpm < ruedascollider[1].rpm)
                {
                    // Makes difernciaGiro positive when wheel 1 is faster.
                    difernciaGiro = difernciaGiro * -1;
                    ruedascollider[0].motorTorque = acelerador;
                    ruedascollider[1].motorTorque = 0;
                    ruedascollider[1].brakeTorque = frenodeRueda;
                }
            }
            else
            {
                ruedascollider[0].motorTorque = acelerador;
                ruedascollider[1].motorTorque = acelerador;
            }


            if (volante > 5 || volante < -5)
            {
                if (ruedascollider[2].rpm > ruedascollider[3].rpm)
                {

                    ruedascollider[2].motorTorque = 0;
                    ruedascollider[3].motorTorque = acelerador + difernciaGiroCentral;
                    ruedascollider[2].brakeTorque = frenodeRueda;


                }
                else if (ruedascollider[2].rpm < ruedascollider[3].rpm)
                {
                    difernciaGiro2 = difernciaGiro2 * -1;
                    ruedascollider[2].motorTorque = acelerador + difernciaGiroCentral;
                    ruedascollider[3].motorTorque = 0;
                    ruedascollider[3].brakeTorque = frenodeRueda;
                }
            }
            else
            {
                ruedascollider[2].motorTorque = acelerador + difernciaGiroCentral;
                ruedascollider[3].motorTorque = acelerador + difernciaGiroCentral;
            }




        }

        /// <summary>
        /// Above 5 km/h coasting puts a tenth of frenodeRueda on wheels 0 and 1 and all of it on 2
        /// and 3 (300 gives 30 and 300), while full throttle clears all brakes. Throttle 0.1 leaves
        /// brakes and difernciaGiroCentral as they were. At 5 km/h or less all brakes clear.
        /// </summary>
        void ResistenciaRodadura()
        {

            if (velocidad > 5)
            {
                if (aceleradorBoton == 0)
                {
                    ruedascollider[0].brakeTorque = frenodeRueda / 10;
                    ruedascollider[1].brakeTorque = frenodeRueda / 10;
                    ruedascollider[2].brakeTorque = frenodeRueda;
                    ruedascollider[3].brakeTorque = frenodeRueda;
                    difernciaGiroCentral = 0;
                }
                else if (aceleradorBoton == 1)
                {
                    ruedascollider[0].brakeTorque = 0;
                    ruedascollider[1].brakeTorque = 0;
                    ruedascollider[2].brakeTorque = 0;
                    ruedascollider[3].brakeTorque = 0;
                    difernciaGiroCentral = 200;
                }
            }
            else
            {
                ruedascollider[0].brakeTorque = 0;
                ruedascollider[1].brakeTorque = 0;
                ruedascollider[2].brakeTorque = 0;
                ruedascollider[3].brakeTorque = 0;
            }





        }

        /// <summary>
        /// The Z key changes frenoboton only on its press and release frames.
        /// </summary>
        void Frenada()
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                frenoboton = 1;
            }
            else if (Input.GetKeyUp(KeyCode.Z))
            {
                frenoboton = 0;
            }

            // Above 2 km/h, turning over 5 degrees with frenotorque 3000 and steering 10 gives
            // 1000 on wheels 0 and 2 and 3000 on 1 and 3; negative steering swaps sides, straight
            // gives 3000 on all.
            if (frenoboton == 1)
            {
                float frenoReducido = 3f;

                if (velocidad > 2)
                {
                    if (volante > 5 || volante < -5)
                    {
                        if (volante > 5)
                        {
                            ruedascollider[0].brakeTorque = frenotorque / frenoReducido;
                            ruedascollider[1].brakeTorque = frenotorque;
                            ruedascollider[2].brakeTorque = frenotorque / frenoReducido;
                            ruedascollider[3].brakeTorque = frenotorque;

                        }
                        else if (volante < -5)
                        {
                            ruedascollider[1].brakeTorque = frenotorque / frenoReducido;
                            ruedascollider[0].brakeTorque = frenotorque;
                            ruedascollider[3].brakeTorque = frenotorque / frenoReducido;
                            ruedascollider[2].brakeTorque = frenotorque;
                        }
                    }
                    else
                    {
                        ruedascollider[0].brakeTorque = frenotorque;
                        ruedascollider[1].brakeTorque = frenotorque;
                        ruedascollider[2].brakeTorque = frenotorque;
                        ruedascollider[3].brakeTorque = frenotorque;
                    }
                }
                else if (frenoboton == 1)
                {
                    // At 2 km/h or less the brake drives every wheel at -100; brake torques are
                    // left as earlier steps set them.
                    ruedascollider[1].motorTorque = -100;
                    ruedascollider[0].motorTorque = -100;
                    ruedascollider[2].motorTorque = -100;
                    ruedascollider[3].motorTorque = -100;
                }

            }
            else if (frenoboton == 0 && aceleradorBoton == 0)
            {
                // Replaces any turn braking Diferencial set this Update with coasting brakes.
                ResistenciaRodadura();
            }





        }



        /// <summary>
        /// Like Frenada with a factor of 10 and no speed condition: frenotorque 3000 while steering
        /// 10 gives 300 on wheels 0 and 2. Releasing X resets nothing here; brakes stay until a
        /// later step rewrites them.
        /// </summary>
        void FrenadaDeMano()
        {
            if (Input.GetKeyDown(KeyCode.X))
            {
                frenoMano = 1;
            }
            else if (Input.GetKeyUp(KeyCode.X))
            {
                frenoMano = 0;
            }

            if (frenoMano == 1)
            {
                float frenoReducido = 10f;

                if (volante > 5 || volante < -5)
                {
                    if (volante > 5)
                    {
                        ruedascollider[0].brakeTorque = frenotorque / frenoReducido;
                        ruedascollider[1].brakeTorque = frenotorque;
                        ruedascollider[2].brakeTorque = frenotorque / frenoReducido;
                        ruedascollider[3].brakeTorque = frenotorque;
                    }
                    else if (volante < -5)
                    {
                        ruedascollider[1].brakeTorque = frenotorque / frenoReducido;
                        ruedascollider[0].brakeTorque = frenotorque;
                        ruedascollider[3].brakeTorque = frenotorque / frenoReducido;
                        ruedascollider[2].brakeTorque = frenotorque;
                    }
                }
                else
                {
                    ruedascollider[0].brakeTorque = frenotorque;
                    ruedascollider[1].brakeTorque = frenotorque;
                    ruedascollider[2].brakeTorque = frenotorque;
                    ruedascollider[3].brakeTorque = frenotorque;
                }
            }
            else if (frenoMano == 0)
            {
            }





        }

        /// <summary>
        /// The Rigidbody gets com's position before com moves, so each call applies the offsets of
        /// the previous one; the Range limits bind only in the Inspector.
        /// </summary>
        void CalculoCOM()
        {
            _rigybody = GetComponent<Rigidbody>();
            _rigybody.centerOfMass = com.localPosition;

            com.localPosition = new Vector3(comDesplazamientolateral, -0.8f, comDesplazamiento);

            DesplazarCOMReal();
        }

        /// <summary>
        /// Coasting lowers the offset toward -0.6 by 0.01 per call while braking or 0.005
        /// otherwise, so from -0.3 it takes 30 or 60 calls; throttle raises it toward -0.3, and a
        /// value above -0.3 jumps straight there.
        /// </summary>
        void DesplazarCOM()
        {
            comZ.text = "comZ: " + comDesplazamiento;
            if (aceleradorBoton == 0)
            {
                if (comDesplazamiento > -0.6f)
                {
                    if (frenoboton == 1)
                    {
                        comDesplazamiento = comDesplazamiento - 0.01f;
                    }
                    else
                    {
                        comDesplazamiento = comDesplazamiento - 0.005f;
                    }
                }
                else
                {
                    comDesplazamiento = -0.6f;
                }
            }
            else
            {

                if (comDesplazamiento < -0.3)
                {
                    comDesplazamiento = comDesplazamiento + 0.01f;

                }
                else
                {
                    comDesplazamiento = -0.3f;
                }



            }
        }

        /// <summary>
        /// Above 2 km/h coasting raises the offset toward 0.5 and throttle lowers it toward -0.5;
        /// overshoot is clamped a call late (braking from 0.495 gives 0.505, then 0.5). At 2 km/h
        /// or less it snaps to 0.
        /// </summary>
        void DesplazarCOMReal()
        {
            if (velocidad > 2)
            {
                if (aceleradorBoton == 0)
                {
                    if (comDesplazamiento < 0.5f)
                    {

                        if (frenoboton == 1)
                        {
                            comDesplazamiento = comDesplazamiento + 0.01f;
                        }
                        else
                        {
                            comDesplazamiento = comDesplazamiento + 0.005f;
                        }
                    }
                    else
                    {
                        comDesplazamiento = 0.5f;
                    }
                }
                else
                {
                    if (comDesplazamiento > -0.5f)
                    {
                        comDesplazamiento = comDesplazamiento - 0.01f;
                    }
                    else
                    {
                        comDesplazamiento = -0.5f;
                    }
                }






            }
            else
            {
                comDesplazamiento = 0;
            }
        }

        /// <summary>
        /// Positive steering moves the offset toward -0.5, negative toward 0.5, by 0.01 per call;
        /// with steering exactly 0 it steps back without snapping, so 0.005 alternates with -0.005.
        /// </summary>
        void DesplazarCOMRealLateral()
        {
            if (velocidad > 2)
            {

                if (volante > 0 || volante < 0)
                {
                    if (volante > 0)
                    {
                        if (comDesplazamientolateral > -0.5f)
                        {
                            comDesplazamientolateral = comDesplazamientolateral - 0.01f;
                        }
                        else
                        {
                            comDesplazamientolateral = -0.5f;
                        }
                    }
                    else if (volante < 0)
                    {
                        if (comDesplazamientolateral < 0.5f)
                        {
                            comDesplazamientolateral = comDesplazamientolateral + 0.01f;
                        }
                        else
                        {
                            comDesplazamientolateral = 0.5f;
                        }
                    }
                }
                else if (comDesplazamientolateral > 0)
                {
                    comDesplazamientolateral = comDesplazamientolateral - 0.01f;
                }
                else if (comDesplazamientolateral < 0)
                {
                    comDesplazamientolateral = comDesplazamientolateral + 0.01f;
                }
            }
            else
            {
                comDesplazamientolateral = 0;
            }
        }






    }
}
