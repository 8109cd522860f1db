/*
 * Handles the options screen: Start reads each setting from PlayerPrefs into a field and its
 * control, and each toggle handler writes its setting back straight away. The opponent count, lap
 * count, sensitivities and graphics index change only in fields and are saved together by
 * GuardarAlgunasCosas. On a first run, marked by "Primerapartida" being 0, Resetear writes default
 * values. The flags use two encodings: for the assists, 0 means the box is ticked, while for the
 * mirror, shadows and map, 1 means ticked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class Opciones : MonoBehaviour {

    public Text sensibilidad1;
    public float sensibifloat1;
    public Slider slider1;
    public Text sensibilidad2;
    public float sensibifloat2;
    public Slider slider2;

    public Toggle casilla1;
    public Toggle casilla2;
    /// <summary>
    /// "ControlMod" value, where 0 means casilla1 is on and 1 means casilla2 is on.
    /// </summary>
    public int modocontroles;
    /// <summary>
    /// Stays 0 until GuardarAlgunasCosas stores 1, so every Start before that runs Resetear.
    /// </summary>
    public int primerapartida;

    /// <summary>
    /// A value of 0 means the box is ticked; a missing key reads as 0, so the assist starts ticked.
    /// </summary>
    public int autofreno;
    public int autogas;

    public Toggle autofrenocasilla;
    public Toggle autogascasilla;

    public int ayudavolante;
    public Toggle ayudavolantecasilla;


    /// <summary>
    /// A value of 1 means the box is ticked, so a missing key leaves the mirror unticked. The
    /// shadow and map flags follow the same rule.
    /// </summary>
    public int espejo;
    public Toggle espejocasilla;

    public int sombras;
    public Toggle sombracasilla;

    public int map;
    public Toggle mapcasilla;

    public int oponentes;
    public Text oponets;

    public int vueltas;
    public Text cvuelts;

    public Dropdown calidadgrafica;
    public int calidadgraficavalor;

    /// <summary>
    /// Upper limit for oponentes, read from "CoChsMAx"; if that key was never stored it reads 0,
    /// and MasCoches then never raises the count.
    /// </summary>
    public int cochesmax;



    // Use this for initialization
    void Start () {


        autofreno = PlayerPrefs.GetInt("Autofreno");
        autogas = PlayerPrefs.GetInt("AutoAcelera");
        ayudavolante = PlayerPrefs.GetInt("Ayudavolante");
        espejo = PlayerPrefs.GetInt("Espejo");
        sombras = PlayerPrefs.GetInt("Sombra");
        map = PlayerPrefs.GetInt("Mapa");
        oponentes = PlayerPrefs.GetInt("Oponentes");
        vueltas = PlayerPrefs.GetInt("Vueltas");
        primerapartida = PlayerPrefs.GetInt("Primerapartida");
        modocontroles = PlayerPrefs.GetInt("ControlMod");
        sensibifloat1 = PlayerPrefs.GetFloat("Sensibilidad1");
        sensibifloat2 = PlayerPrefs.GetFloat("Sensibilidad2");
        cochesmax = PlayerPrefs.GetInt("CoChsMAx");
        calidadgraficavalor = PlayerPrefs.GetInt("Calidad");

        slider1.value = sensibifloat1;
        slider2.value = sensibifloat2;
        calidadgrafica.value = calidadgraficavalor;

        if (modocontroles == 0)
        {
            casilla1.isOn = true;
            casilla2.isOn = false;
        }
        else
        {
            casilla1.isOn = false;
            casilla2.isOn = true;
        }



        // Runs after the fields have been read. It writes the defaults and resets the sliders,
        // opponents and laps, so the labels set at the end of Start show 4 and 4.
        if (primerapartida == 0)
        {
            Resetear();

        }



        // Only 0 and 1 are handled; any other stored value leaves the toggle as it is in the
        // scene.
        if (autofreno == 0)
        {
            autofrenocasilla.isOn = true;
        }
        else if (autofreno == 1)
        {
            autofrenocasilla.isOn = false;
        }

        if (autogas == 0)
        {
            autogascasilla.isOn = true;
        }
        else if (autogas == 1)
        {
            autogascasilla.isOn = false;
        }


        if (ayudavolante == 0)
        {
            ayudavolantecasilla.isOn = true;
        }
        else if (ayudavolante == 1)
        {
            ayudavolantecasilla.isOn = false;
        }

        if (espejo == 1)
        {
            espejocasilla.isOn = true;
        }
        else if (espejo == 0)
        {
            espejocasilla.isOn = false;
        }

        if (sombras == 1)
        {
            sombracasilla.isOn = true;
        }
        else if (sombras == 0)
        {
            sombracasilla.isOn = false;
        }

        if (map == 1)
        {
            mapcasilla.isOn = true;
        }
        else if (map == 0)
        {
            mapcasilla.isOn = false;
        }


        oponets.text = oponentes.ToString();
        cvuelts.text = vueltas.ToString();



    }

    /// <summary>
    /// Rewrites the labels on every GUI event, so the plain numbers set in Start are replaced
    /// straight away and the counters stay current without extra calls. The sensitivities follow
    /// their sliders here, so GuardarAlgunasCosas saves what the sliders show.
    /// </summary>
    void OnGUI()
    {
        oponets.text = "IA.Cars: "+oponentes.ToString();
        cvuelts.text = "Laps: "+vueltas.ToString();
        sensibifloat1 = slider1.value;
        sensibifloat2 = slider2.value;
        sensibilidad1.text = sensibifloat1.ToString("0.00");
        sensibilidad2.text = sensibifloat2.ToString("0.00");
    }

 /// <summary>
 /// Keeps the two control toggles exclusive: casilla1 on gives mode 0 and turns casilla2 off, and
 /// casilla1 off forces casilla2 on and mode 1. giroscopio mirrors this from casilla2's side.
 /// </summary>
 public void Botones () {
        if (casilla1.isOn)
        {
            casilla2.isOn = false;
            modocontroles = 0;

        }
        if (!casilla1.isOn)
        {
            casilla2.isOn = true;
            modocontroles = 1;

        }

        PlayerPrefs.SetInt("ControlMod", modocontroles);

    }
    public void giroscopio()
    {
        if (casilla2.isOn)
        {
            casilla1.isOn = false;
            modocontroles = 1;

        }
        if (!casilla2.isOn)
        {
            casilla1.isOn = true;
            modocontroles = 0;

        }

        PlayerPrefs.SetInt("ControlMod", modocontroles);
    }

    /// <summary>
    /// The only place, other than Resetear, that stores opponents, laps, sensitivities and the
    /// graphics index. It also sets "Primerapartida" so defaults are not written again.
    /// </summary>
    public void GuardarAlgunasCosas()
    {
        PlayerPrefs.SetInt("Primerapartida", 1);
        PlayerPrefs.SetFloat("Sensibilidad1", sensibifloat1);
        PlayerPrefs.SetFloat("Sensibilidad2", sensibifloat2);
        PlayerPrefs.SetInt("Oponentes", oponentes);
        PlayerPrefs.SetInt("Vueltas", vueltas);
        PlayerPrefs.SetInt("Calidad", calidadgraficavalor);

    }

    /// <summary>
    /// Defaults are 0.2 for both sensitivities, all three assists ticked, and 4 opponents and 4
    /// laps. The mirror, shadow, map and quality settings are not changed.
    /// </summary>
    public void Resetear()
    {
        slider1.value = 0.2f;
        slider2.value = 0.2f;
        PlayerPrefs.SetFloat("Sensibilidad1", slider1.value);
        PlayerPrefs.SetFloat("Sensibilidad2", slider2.value);
        PlayerPrefs.SetInt("Autofreno",0);
        autofrenocasilla.isOn = true;
        PlayerPrefs.SetInt("AutoAcelera", 0);
        autogascasilla.isOn = true;
        PlayerPrefs.SetInt("Ayudavolante", 0);
        ayudavolantecasilla.isOn = true;

        oponentes = 4;
        PlayerPrefs.SetInt("Oponentes", oponentes);
        vueltas = 4;
        PlayerPrefs.SetInt("Vueltas", vueltas);
    }

    public void Autofrenar()
    {
        if (autofrenocasilla.isOn)
        {
            autofreno = 0;
        }
        else if (!autofrenocasilla.isOn)
        {
            autofreno = 1;
        }
        PlayerPrefs.SetInt("Autofreno", autofreno);
    }


    public void AutoGas()
    {
        if (autogascasilla.isOn)
        {
            autogas = 0;
        }
        else if (!autogascasilla.isOn)
        {
            autogas = 1;
        }
        PlayerPrefs.SetInt("AutoAcelera", autogas);
    }
    public void AyudaVol()
    {
        if (ayudavolantecasilla.isOn)
        {
            ayudavolante = 0;
        }
        else if (!ayudavolantecasilla.isOn)
        {
            ayudavolante = 1;
        }
        PlayerPrefs.SetInt("Ayudavolante", ayudavolante);
    }

    public void Espello()
    {
        if (espejocasilla.isOn)
        {
            espejo = 1;
        }
        else if (!espejocasilla.isOn)
        {
            espejo = 0;
        }
        PlayerPrefs.SetInt("Espejo", espejo);
    }
    public void Sombra()
    {
        if (sombracasilla.isOn)
        {
            sombras = 1;
        }
        else if (!sombracasilla.isOn)
        {
            sombras = 0;
        }
        PlayerPrefs.SetInt("Sombra", sombras);
    }
    public void Mapa()
    {
        if (mapcasilla.isOn)
        {
            map = 1;
        }
        else if (!mapcasilla.isOn)
        {
            map = 0;
        }
        PlayerPrefs.SetInt("Mapa", map);
    }

    /// <summary>
    /// Raises the count one step at a time up to cochesmax; for example, with cochesmax 6 the count
    /// can go 4, 5, 6 and then stops.
    /// </summary>
    public void MasCoches()
    {
        if (oponentes<cochesmax)
        {
            oponentes += 1;
        }
    }

    /// <summary>
    /// Four is the lowest count allowed here, the same value Resetear writes.
    /// </summary>
    public void MenosCoches()
    {
        if (oponentes>4)
        {
            oponentes -= 1;
        }
    }

    /// <summary>
    /// Laps range from 1 to 19.
    /// </summary>
    public void MasVueltas()
    {
        if (vueltas<19)
        {
            vueltas += 1;
        }
    }

    public void MenosVueltas()
    {
        if (vueltas>1)
        {
            vueltas -= 1;
        }
     
    }

    /// <summary>
    /// Only records the dropdown index; it is stored when GuardarAlgunasCosas runs.
    /// </summary>
    public void Graficosdrow()
    {
        calidadgraficavalor = calidadgrafica.value;
    }

}
