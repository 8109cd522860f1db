/*
 * Runs the splash screen before loading scene M1. Awake reads the device's hardware figures, Start
 * shows a notice and starts Tiemp, and Update cycles the loading label. After 5 seconds Tiemp
 * shows the hardware and picks a graphics tier from graphics memory. After 3 more it shows the
 * recommended settings and writes default sensitivities on a first play. After 2 more it loads M1.
 * Tier values are saved to PlayerPrefs only while Primerapartida is 0, so later choices made
 * elsewhere are kept.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Presentacion : MonoBehaviour
{
    //Create Texts
    public Text info;
    public Text loading;
   //Create counter
    private int contador;
   // Datos de las caracteristicas internas del movil para hacer un juego apto .
    private int memoriaGrafica;
    private int procesadores;
    private int memoriaSistema;
    private int frecuenciaProcesador;
   //Seleccion de las caracteristicas del juego para tu movil.
    private int cochesmax;
    private string sombras;
    private string espejos;
    private string mapas;

    private string load = "Loading";
    private string load2 = "Loading...";
    private string load3 = "Loading......";

    void Awake()
    {
        memoriaGrafica = SystemInfo.graphicsMemorySize;
        procesadores = SystemInfo.processorCount;
        memoriaSistema = SystemInfo.systemMemorySize;
        frecuenciaProcesador = SystemInfo.processorFrequency;
    }

    // Use this for initialization
    void Start()
    {
        contador = 0;
        // Stays until Tiemp replaces it after five seconds.
        info.text = "Thank you very much for dowload this game , if you want more updates rate us in google play and share with your friends."
+" With your help we can get to make the best racing games . "
+"\nThis game is not associated with the FIA and has nothing to do with it. "
+"\nCopying,extraction or distribution of this game is illegal and is punishable by law ," 
+ "\n\n\"Formula Fast 1\" v1.0 " + "\n2016 Norvolin All rights reserved.";
        StartCoroutine(Tiemp());

    }

    /// <summary>
    /// Ten seconds in total, in steps of 5, 3 and 2.
    /// </summary>
    IEnumerator Tiemp()
    {
        yield return new WaitForSeconds(5);
        SysInfo();
        yield return new WaitForSeconds(3);
        SysInfo2();
        // GetInt returns 0 for a key never saved, so a missing key counts as a first play.
        int primerapartida = PlayerPrefs.GetInt("Primerapartida");
        if (primerapartida == 0)
        {
            PlayerPrefs.SetFloat("Sensibilidad1", 0.14f);
            PlayerPrefs.SetFloat("Sensibilidad2", 0.14f);
        }
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("M1");
    }
    // Update is called once per frame
    void Update()
    {
        // Labels change on frames 1, 9 and 16; at 21 the counter resets and the next frame is 1
        // again, so one cycle is 21 frames and its duration depends on frame rate.
        contador++;

        if (contador < 21)
        {

            if (contador == 1)
            {
                loading.text = load;
            }
            if (contador == 9)
            {
                loading.text = load2;
            }
            if (contador == 16)
            {
                loading.text = load3;
            }
        }
        else
        {
            contador = 0;
        }
    }

    /// <summary>
    /// Tiers by graphics memory: under 256 MB all off with 6 cars, 256 to 511 mirrors only with 8,
    /// 512 to 1023 all on with 10, and 1024 or more all on with 15. Prefs store 1 for on and 0 for
    /// off.
    /// </summary>
    void SysInfo()
    {
        info.text = "graphicsMemorySize= " + memoriaGrafica + "\nprocessorCount= " + procesadores + "\nsystemMemorySize= " + memoriaSistema + "\nprocessorFrequency= " + frecuenciaProcesador + "\n\nadapting graphics to mobile.......";
        if (memoriaGrafica < 512)
        {
            if (memoriaGrafica < 256)
            {
                mapas = "OFF";
                sombras = "OFF";
                espejos = "OFF";
                cochesmax = 6;

                int primerapartida = PlayerPrefs.GetInt("Primerapartida");
                if (primerapartida == 0)
                {
                    PlayerPrefs.SetInt("Espejo", 0);
                    PlayerPrefs.SetInt("Sombra", 0);
                    PlayerPrefs.SetInt("Mapa", 0);
                    PlayerPrefs.SetInt("CoChsMAx", cochesmax);
                }
            }
            else
            {
                mapas = "OFF";
                sombras = "OFF";
                espejos = "ON";
                cochesmax = 8;

                int primerapartida = PlayerPrefs.GetInt("Primerapartida");
                if (primerapartida == 0)
                {
                    PlayerPrefs.SetInt("Espejo", 1);
                    PlayerPrefs.SetInt("Sombra", 0);
                    PlayerPrefs.SetInt("Mapa", 0);
                    PlayerPrefs.SetInt("CoChsMAx", cochesmax);
                }
            }
        }
        else if (memoriaGrafica < 1024)
        {
            mapas = "ON";
            sombras = "ON";
            espejos = "ON";
            cochesmax = 10;

            int primerapartida = PlayerPrefs.GetInt("Primerapartida");
            if (primerapartida == 0)
            {
                PlayerPrefs.SetInt("Espejo", 1);
                PlayerPrefs.SetInt("Sombra", 1);
                PlayerPrefs.SetInt("Mapa", 1);
                PlayerPrefs.SetInt("CoChsMAx", cochesmax);
            }
        }
        else
        {
            mapas = "ON";
            sombras = "ON";
            espejos = "ON";
            cochesmax = 15;

            int primerapartida = PlayerPrefs.GetInt("Primerapartida");
            if (primerapartida == 0)
            {
                PlayerPrefs.SetInt("Espejo", 1);
                PlayerPrefs.SetInt("Sombra", 1);
                PlayerPrefs.SetInt("Mapa", 1);
                PlayerPrefs.SetInt("CoChsMAx", cochesmax);
            }
        }
    }

    void SysInfo2()
    {
        // Shows the values SysInfo picked, whether or not they were saved.
        info.text = "Recommended for good performance:\n\nMaximum I.A.Cars: " + cochesmax + " (full version only)\nShadows: " + sombras + "\nMirrors: " + espejos + "\nMap: " + mapas + "\n\nThis values \u200B\u200Bcan be changed in options menu";
    }
}
