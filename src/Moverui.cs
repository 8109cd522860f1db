using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lets the player pick each touch button in turn and move it in steps of 10 units or scale it in
/// steps of 0.1. The offsets are always taken from where the button was when it was selected or
/// last reset.
/// </summary>
public class Moverui : MonoBehaviour {

    private GameObject botonamover;
    public GameObject gas;
    public GameObject gasGiros;
    public GameObject brake;
    public GameObject brakeG;
    public GameObject derecha;
    public GameObject izquierda;
    public Text boton;
    public static bool giroscopio;


    public int alto;
    public int lado;
    public float tamaño;
    public float tamañoinicial;
    public int siguiente;
    public float posinicialX;
    public float posinicialY;

    private int primerapartida;


    void Awake () {
        primerapartida = PlayerPrefs.GetInt ("Eslaprimera");
        // "Eslaprimera" is 1 once Gravar has stored a layout.
        if (primerapartida == 1) {
            Cargar ();
        }
    }

    /// <summary>
    /// Starting from -1, the increment in PasarSiguienteBot makes the first button selected GAS.
    /// The buttons are those of the stored control mode, "ControlMod" 1 being the gyroscope.
    /// </summary>
    public void EntrarAmover()
    {
        giroscopio = PlayerPrefs.GetInt("ControlMod") == 1;
        siguiente = -1;
        PasarSiguienteBot();
    }

    public void PasarSiguienteBot()
    {

        // The index is advanced before the checks, so the siguiente == 0 branches match only on
        // entry. The wrap branch sets the label to GAS and then stores 0, so the next step gives 1
        // (BRAKE).
        siguiente += 1;

        alto = 0;
        lado = 0;
        tamaño = 0;
        // The gyroscope layout cycles through two buttons only; steering is not on screen in that
        // mode.
        if (giroscopio)
        {
            if (siguiente == 0)
            {
                boton.text = "GAS";
                botonamover = gasGiros;
            }
            if (siguiente == 1)
            {
                boton.text = "BRAKE";
                botonamover = brakeG;
            }

            if (siguiente >= 2)
            {
                boton.text = "GAS";
                botonamover = gasGiros;
                siguiente = 0;
            }
        }
        else
        {
            if (siguiente == 0)
            {
                boton.text = "GAS";
                botonamover = gas;
            }
            if (siguiente == 1)
            {
                boton.text = "BRAKE";
                botonamover = brake;
            }
            if (siguiente == 2)
            {
                boton.text = "RIGHT";
                botonamover = derecha;
            }
            if (siguiente == 3)
            {
                boton.text = "LEFT";
                botonamover = izquierda;
            }
            if (siguiente >= 4)
            {
                boton.text = "GAS";
                botonamover = gas;
                siguiente = 0;
            }
        }


        // Records the base position and scale, so moves and resizes are offsets from this point
        // and do not build on one another.
        posinicialX = botonamover.transform.position.x;
        posinicialY = botonamover.transform.position.y;
        tamañoinicial = botonamover.transform.localScale.x;

    }

    public void MoverenX()
    {
        lado = lado + 10;
        Moverboton();
    }

    public void MoverenXResta()
    {
        lado = lado - 10;
        Moverboton();
    }
    public void MoverenY()
    {
        alto = alto + 10;
        Moverboton();
    }
    public void MoverenYResta()
    {
        alto = alto - 10;
        Moverboton();
    }

    public void Moverboton()
    {
        botonamover.transform.position = new Vector3(posinicialX + lado, posinicialY + alto, botonamover.transform.position.z);
    }

    public void MasTamaño()
    {
        tamaño = tamaño + 0.1f;
        MoverTamaño();
    }

    public void MenosTamaño()
    {
        tamaño = tamaño - 0.1f;
        MoverTamaño();
    }

    public void MoverTamaño()
    {
        // Scales uniformly from the x scale at selection. For example, a base of 1 after three
        // MenosTamaño steps gives 0.7; enough steps give zero or a negative scale, which is not
        // checked.
        botonamover.transform.localScale = new Vector3(tamañoinicial + tamaño, tamañoinicial + tamaño, 1);
    }

    public void ResetearPosicions()
    {
        alto = 0;
        lado = 0;
        tamaño = 0;
        giroscopio = PlayerPrefs.GetInt("ControlMod") == 1;

        // Only the buttons of the active control scheme are put back to their fixed screen
        // positions and a scale of 1.
        if (giroscopio)
        {
            gasGiros.transform.position = new Vector3(1075.973f, 162.6619f,0);
            gasGiros.transform.localScale = new Vector3(1, 1, 1);

            brakeG.transform.position = new Vector3(135.6148f, 163.3899f, 0);
            brakeG.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            gas.transform.position = new Vector3(1076.164f, 163.5767f, 0);
            gas.transform.localScale = new Vector3(1, 1, 1);

            brake.transform.position = new Vector3(874.8191f, 165.1917f, 0);
            brake.transform.localScale = new Vector3(1, 1, 1);

            derecha.transform.position = new Vector3(360.4029f, 167.0607f, 0);
            derecha.transform.localScale = new Vector3(1, 1, 1);

            izquierda.transform.position = new Vector3(135.4664f, 167.0705f, 0);
            izquierda.transform.localScale = new Vector3(1, 1, 1);
        }
        // The selected button's next steps start from where the reset put it.
        if (botonamover != null)
        {
            posinicialX = botonamover.transform.position.x;
            posinicialY = botonamover.transform.position.y;
            tamañoinicial = botonamover.transform.localScale.x;
        }
        Gravar();
    }
    /// <summary>
    /// Stores each button's position and scale, and marks that a layout is stored.
    /// </summary>
    public void Gravar () {
        GravarBoton (gas, "gas");
        GravarBoton (gasGiros, "gasGiros");
        GravarBoton (brake, "brake");
        GravarBoton (brakeG, "brakeG");
        GravarBoton (derecha, "derecha");
        GravarBoton (izquierda, "izquierda");
        PlayerPrefs.SetInt ("Eslaprimera", 1);
    }

    void Cargar () {
        CargarBoton (gas, "gas");
        CargarBoton (gasGiros, "gasGiros");
        CargarBoton (brake, "brake");
        CargarBoton (brakeG, "brakeG");
        CargarBoton (derecha, "derecha");
        CargarBoton (izquierda, "izquierda");
    }

    void GravarBoton (GameObject botonagravar, string clave) {
        PlayerPrefs.SetFloat (clave + "X", botonagravar.transform.position.x);
        PlayerPrefs.SetFloat (clave + "Y", botonagravar.transform.position.y);
        PlayerPrefs.SetFloat (clave + "Tam", botonagravar.transform.localScale.x);
    }

    void CargarBoton (GameObject botonacargar, string clave) {
        float tam = PlayerPrefs.GetFloat (clave + "Tam");
        botonacargar.transform.position = new Vector3 (PlayerPrefs.GetFloat (clave + "X"), PlayerPrefs.GetFloat (clave + "Y"), botonacargar.transform.position.z);
        botonacargar.transform.localScale = new Vector3 (tam, tam, 1);
    }


}
