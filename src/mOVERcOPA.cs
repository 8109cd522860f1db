/*
 * Shows the end-of-championship screen from the saved finishing place in Posicioncam. Places 1 to
 * 3 activate oro, plata or bronce with their own message. Any other value activates none and
 * prints the number. The object spins each frame. Continuar works in two presses: the first only
 * swaps the message, and every later one clears saved progress and reloads M1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mOVERcOPA : MonoBehaviour
{
    private int posicioncam;
    public GameObject oro;
    public GameObject plata;
    public GameObject bronce;
    public Text texto;
    /// <summary>
    /// Counts Continuar presses.
    /// </summary>
    private int i;

    void Start()
    {
        oro.SetActive(false);
        plata.SetActive(false);
        bronce.SetActive(false);
        i = 0;

        // A never-saved key reads 0 and falls to the default message.
        posicioncam = PlayerPrefs.GetInt("Posicioncam");


        switch (posicioncam)
        {
            case 1: oro.SetActive(true);
                texto.text = "Congratulations you won the championship,the whole game unlocked ";
                break;
            case 2: plata.SetActive(true);
                texto.text = "Congratulations have been second,the whole game unlocked ";
                break;
            case 3: bronce.SetActive(true);
                texto.text = "Congratulations have been third,the whole game unlocked ";
                break;
            default: texto.text = "Congratulations , you've finished the championship " + posicioncam + "th,the whole game unlocked ";
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Turns 10 degrees per second about the object's own up axis.
        transform.Rotate(Vector3.up * (Time.deltaTime * 10));
    }

    public void Continuar()
    {
        // The first press only changes the text; the reset waits for another press.
        if (i == 0)
        {
            texto.text = "Thank you very much for buying this game with your purchase helps us continue creating and improving games,\n Formula Fast 1, 2016 Norvolin All rights reserved,\n music by Kim Norden, theme Drive";
        }
        else
        {
            // Zeroes the saved stage and camera choice and deletes the player and per-driver keys
            // before reloading M1.
            PlayerPrefs.SetInt("Faseguardada", 0);
            PlayerPrefs.SetInt("CarCamSel", 0);
            PlayerPrefs.DeleteKey("player");
            PlayerPrefs.DeleteKey("F.Alonso");
            PlayerPrefs.DeleteKey("S.Vettel");
            PlayerPrefs.DeleteKey("L.Hamilton");
            PlayerPrefs.DeleteKey("A.Prost");
            PlayerPrefs.DeleteKey("N.Lauda");
            PlayerPrefs.DeleteKey("N.Piquet");
            PlayerPrefs.DeleteKey("A.Senna");
            PlayerPrefs.DeleteKey("R.Barrichello");
            PlayerPrefs.DeleteKey("L.Stewart");
            PlayerPrefs.DeleteKey("M.Schumacher");
            PlayerPrefs.DeleteKey("D.Hill");
            PlayerPrefs.DeleteKey("M.Hakkinen");
            PlayerPrefs.DeleteKey("N.Mansell");
            PlayerPrefs.DeleteKey("K.Raikkonen");
            PlayerPrefs.DeleteKey("E. Fittipaldi");
            PlayerPrefs.DeleteKey("G.Villeneuve");
            PlayerPrefs.DeleteKey("J.Button");
            PlayerPrefs.DeleteKey("D.Coulthart");


            SceneManager.LoadScene("M1");
         
        }
        i++;




    }


}
