/*
 * Drives the main menu scene: it switches between the menu panels, lets the player browse cars and
 * then tracks with one pair of arrow buttons, and starts a race by loading the "Loading" scene.
 * Progress comes from PlayerPrefs ("Faseguardada", "Desbloqueos", "CarCamSel"), and the unlock
 * count decides which car or track is locked. The static mododexojo records the chosen mode, and
 * each mode button sets it before opening car selection. Irafase then either loads the race
 * straight away (mode 0) or goes on to track selection, handing the car and track to
 * ControlCarrera and Loadingsc. The desbloqueado flag is shared by the car and track choosers, and
 * Update reflects it in the padlock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuPrincipal : MonoBehaviour
{


    /// <summary>
    /// Car index read from "CarCamSel"; Start and Campeonato copy it into seleccionCoche only when
    /// a championship is saved.
    /// </summary>
    int carCamSel;
    /// <summary>
    /// Value of "Faseguardada"; nonzero means a championship is saved, which changes the behaviour
    /// of Start, Campeonato, BorrarCampeonato and Irafase.
    /// </summary>
    int faseguardada;
    /// <summary>
    /// Unlock count compared against each car's and track's threshold; after Start it is never
    /// below faseguardada.
    /// </summary>
    int desbloqueos;
    /// <summary>
    /// Lock state of whichever car or track was shown last; Irafase will not go on while it is
    /// false, and Update shows the padlock from it.
    /// </summary>
    bool desbloqueado;
    public GameObject candado;
    public GameObject textbloqueado;
    /// <summary>
    /// Seconds left before Cuentaatras3 hides the locked message; it is set back to 1 whenever the
    /// countdown ends.
    /// </summary>
    int timerAtras2;
    /// <summary>
    /// Set to 0 by Start, ContinuarOEmpezarCampeonato and ContinCampeo, to 1 by Carrera, to 2 by
    /// Timeatack and to 3 by Multiplayer. Being static, other scripts can read it and it keeps its
    /// value across scene loads.
    /// </summary>
    public static int mododexojo;



    public GameObject m_principal;
    public GameObject m_campeonato;
    public GameObject m_borrar_campeonato;
    public GameObject m_confirmarsalir;
    public GameObject m_opciones;
    public GameObject m_elegircoche;

    public GameObject botonContinue;
    //COCHES

    public GameObject cocheRojo;
    public GameObject cocheAzul;
    public GameObject cocheNegro;

    public GameObject cocheRojo2;
    public GameObject cocheGris;
    public GameObject cocheRojoHalo;

    public GameObject cocheRojoIma;
    public GameObject cocheAzulIma;
    public GameObject cocheNegroIma;

    public GameObject cocheRojo2Ima;
    public GameObject cocheGrisIma;
    public GameObject cocheRojoHaloIma;

    /// <summary>
    /// Car index from 0 to 5, matching the cases in Elegircoche.
    /// </summary>
    public int seleccionCoche;

    /// <summary>
    /// False while the arrows browse cars, true while they browse tracks; Irafase sets it and
    /// Iramenuprincipal clears it.
    /// </summary>
    public bool selccionpista;

    //Pistas
    public int seleccionTramo;
    public GameObject botondere;
    public GameObject botoniz;

    public GameObject plataforma;
    public GameObject panelinfo;
    public GameObject panelcircuit;
    public GameObject barcelona;
    public GameObject monza;
    public GameObject hokeinjein;
    public GameObject barein;
    public GameObject austria;
    public GameObject australia;
    public GameObject canada;
    public GameObject china;
    public GameObject silverstone;
    public GameObject interlagos;

    public Text nombrecircuit;
    public Text infocircuit;
	
	//QuantoscochesRealVuelts
	public GameObject iacars;
	public GameObject vueltsocul;
	
	public GameObject bmas;
	public GameObject bmenos;
	public GameObject bmas2;
	public GameObject bmenos2;

    public GameObject panelcomprar;


    public void PanelComprar()
    {

        panelcomprar.SetActive(true);
    }

    public void PanelComprarOff()
    {
        panelcomprar.SetActive(false);
    }
    public void Fullversion()
    {

        panelcomprar.SetActive(false);
        Application.OpenURL("market://details?id=com.example.racinggame");

    }


    /// <summary>
    /// Shows an interstitial at the SDK's default location.
    /// </summary>
    public void Inter()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
    }



    /////COCHES

    public void Movderecha()
    {

        // The same arrows move through cars or tracks depending on selccionpista. No clamping
        // happens here; the chooser methods hide the arrow at each end of the list, so the buttons
        // cannot step past it.
        if (!selccionpista)
        {
            seleccionCoche += 1;
            Elegircoche();
        }
        else if (selccionpista)
        {
            seleccionTramo += 1;
            ElegirCircuit();
        }
    }

    public void Movdizquier()
    {


        if (!selccionpista)
        {
            seleccionCoche -= 1;
            Elegircoche();
        }
        else if (selccionpista)
        {
            seleccionTramo -= 1;
            ElegirCircuit();
        }

    }


    void Start()
    {

        mododexojo = 0;
        // selccionpista is still false at this point, so this only shows the main panel and hides
        // the others.
        Iramenuprincipal();

        faseguardada = PlayerPrefs.GetInt("Faseguardada");


        desbloqueos = PlayerPrefs.GetInt("Desbloqueos");

        // Raises the unlock count to the saved stage and writes it back; for example, a saved
        // stage of 3 with 2 unlocks stores 3. When the two values are equal it simply writes the
        // same value again.
        if (desbloqueos <= faseguardada)
        {
            desbloqueos = faseguardada;
            PlayerPrefs.SetInt("Desbloqueos", desbloqueos);
        }


        // With a championship saved, the menu shows its car, so that car is what the Elegircoche
        // call below stores again.
        carCamSel = PlayerPrefs.GetInt("CarCamSel");
        if (faseguardada != 0)
        {
            seleccionCoche = carCamSel;
        }

        // Sets the visible car, the arrows and desbloqueado for the first time, before any Update
        // runs.
        Elegircoche();

        // The menu opens on car selection: the car platform and info panel are shown and the track
        // panel is hidden.
        plataforma.SetActive(true);
        panelinfo.SetActive(true);
        panelcircuit.SetActive(false);



        timerAtras2 = 1;
		

      


    }

    // Update is called once per frame
    void Update()
    {
        // Unlocking hides both the padlock and the message. Locking shows only the padlock,
        // because the message appears only when Irafase is pressed on a locked item.
        if (desbloqueado)
        {
            candado.SetActive(false);
            textbloqueado.SetActive(false);
        }
        else
        {
            candado.SetActive(true);

        }

		// Mode 2 hides the AI car and lap controls. The else branch acts only when iacars is
		// hidden, so the controls are restored once rather than on every frame.
		if(mododexojo == 2)
		{
			iacars.SetActive(false);
			vueltsocul.SetActive(false);
			bmas.SetActive(false);
			bmenos.SetActive(false);
			bmas2.SetActive(false);
			bmenos2.SetActive(false);
			
		}else if(!iacars.activeSelf){
			
			iacars.SetActive(true);
			vueltsocul.SetActive(true);
			bmas.SetActive(true);
			bmenos.SetActive(true);
			bmas2.SetActive(true);
			bmenos2.SetActive(true);
			
		}
    }

    /// <summary>
    /// Shows only the model and image for seleccionCoche, sets desbloqueado from desbloqueos, and
    /// hides the left arrow at 0 and the right arrow at 5. The thresholds are: car 1 needs 2
    /// unlocks, car 2 needs 3, car 3 needs 4, car 4 needs 6 and car 5 needs 8. For example, 5
    /// unlocks opens cars 0 to 3 and locks cars 4 and 5.
    /// </summary>
    void Elegircoche()
    {

        switch (seleccionCoche)
        {

            case 0:

                desbloqueado = true;

                botoniz.SetActive(false);
                botondere.SetActive(true);

                cocheRojo.SetActive(true);
                cocheAzul.SetActive(false);
                cocheNegro.SetActive(false);
                cocheRojo2.SetActive(false);
                cocheGris.SetActive(false);
                cocheRojoHalo.SetActive(false);

                cocheRojoIma.SetActive(true);
                cocheAzulIma.SetActive(false);
                cocheNegroIma.SetActive(false);
                cocheRojo2Ima.SetActive(false);
                cocheGrisIma.SetActive(false);
                cocheRojoHaloIma.SetActive(false);

                break;

            case 1:

                if (desbloqueos >= 2)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);

                cocheRojo.SetActive(false);
                cocheAzul.SetActive(true);
                cocheNegro.SetActive(false);
                cocheRojo2.SetActive(false);
                cocheGris.SetActive(false);
                cocheRojoHalo.SetActive(false);

                cocheRojoIma.SetActive(false);
                cocheAzulIma.SetActive(true);
                cocheNegroIma.SetActive(false);
                cocheRojo2Ima.SetActive(false);
                cocheGrisIma.SetActive(false);
                cocheRojoHaloIma.SetActive(false);

                break;

            case 2:

                if (desbloqueos >= 3)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);

                cocheRojo.SetActive(false);
                cocheAzul.SetActive(false);
                cocheNegro.SetActive(true);
                cocheRojo2.SetActive(false);
                cocheGris.SetActive(false);
                cocheRojoHalo.SetActive(false);

                cocheRojoIma.SetActive(false);
                cocheAzulIma.SetActive(false);
                cocheNegroIma.SetActive(true);
                cocheRojo2Ima.SetActive(false);
                cocheGrisIma.SetActive(false);
                cocheRojoHaloIma.SetActive(false);

                break;

            case 3:

                if (desbloqueos >= 4)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);

                cocheRojo.SetActive(false);
                cocheAzul.SetActive(false);
                cocheNegro.SetActive(false);
                cocheRojo2.SetActive(true);
                cocheGris.SetActive(false);
                cocheRojoHalo.SetActive(false);

                cocheRojoIma.SetActive(false);
                cocheAzulIma.SetActive(false);
                cocheNegroIma.SetActive(false);
                cocheRojo2Ima.SetActive(true);
                cocheGrisIma.SetActive(false);
                cocheRojoHaloIma.SetActive(false);

                break;

            case 4:

                if (desbloqueos >= 6)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);

                cocheRojo.SetActive(false);
                cocheAzul.SetActive(false);
                cocheNegro.SetActive(false);
                cocheRojo2.SetActive(false);
                cocheGris.SetActive(true);
                cocheRojoHalo.SetActive(false);

                cocheRojoIma.SetActive(false);
                cocheAzulIma.SetActive(false);
                cocheNegroIma.SetActive(false);
                cocheRojo2Ima.SetActive(false);
                cocheGrisIma.SetActive(true);
                cocheRojoHaloIma.SetActive(false);

                break;

            case 5:

                if (desbloqueos >= 8)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(false);

                cocheRojo.SetActive(false);
                cocheAzul.SetActive(false);
                cocheNegro.SetActive(false);
                cocheRojo2.SetActive(false);
                cocheGris.SetActive(false);
                cocheRojoHalo.SetActive(true);

                cocheRojoIma.SetActive(false);
                cocheAzulIma.SetActive(false);
                cocheNegroIma.SetActive(false);
                cocheRojo2Ima.SetActive(false);
                cocheGrisIma.SetActive(false);
                cocheRojoHaloIma.SetActive(true);

                break;
        }

        // Only championship mode stores the choice, so browsing cars in the other modes leaves the
        // championship's car stored as it was.
        if (mododexojo == 0)
        {
            PlayerPrefs.SetInt("CarCamSel", seleccionCoche);
        }

    }




    /// <summary>
    /// Shows one track with its name and length text, and sets desbloqueado and the arrows. Track n
    /// needs n unlocks, except track 9, which needs 8. For example, 3 unlocks opens tracks 0 to 3.
    /// Track 0 hides the left arrow and track 9 hides the right arrow.
    /// </summary>
    void ElegirCircuit()
    {



        // Hides every layout first, since each case only turns its own on.
        TrazadasOFF();
        switch (seleccionTramo)
        {

            case 0:

                desbloqueado = true;

                barcelona.SetActive(true);
                botoniz.SetActive(false);
                botondere.SetActive(true);
                nombrecircuit.text = "Spain";
                infocircuit.text = "4655 m.";
                break;
            case 1:

                if (desbloqueos >= 1)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                monza.SetActive(true);
                botoniz.SetActive(true);
                botondere.SetActive(true);
                nombrecircuit.text = "Italy";
                infocircuit.text = "5793 m.";
                break;
            case 2:

                if (desbloqueos >= 2)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);
                hokeinjein.SetActive(true);
                nombrecircuit.text = "Germany";
                infocircuit.text = "4574 m.";
                break;
            case 3:

                if (desbloqueos >= 3)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);
                barein.SetActive(true);
                nombrecircuit.text = "Barein";
                infocircuit.text = "5.303 m.";
                break;
            case 4:

                if (desbloqueos >= 4)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);
                austria.SetActive(true);
                nombrecircuit.text = "Austria";
                infocircuit.text = "4326 m.";
                break;
            case 5:

                if (desbloqueos >= 5)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);
                australia.SetActive(true);
                nombrecircuit.text = "Australia";
                infocircuit.text = "5303 m.";
                break;
            case 6:

                if (desbloqueos >= 6)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);
                canada.SetActive(true);
                nombrecircuit.text = "Canada";
                infocircuit.text = "4361 m.";
                break;
            case 7:

                if (desbloqueos >= 7)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);
                china.SetActive(true);
                nombrecircuit.text = "China";
                infocircuit.text = "5451 m.";
                break;
            case 8:

                if (desbloqueos >= 8)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                botoniz.SetActive(true);
                botondere.SetActive(true);
                silverstone.SetActive(true);
                nombrecircuit.text = "G.Britain";
                infocircuit.text = "5891 m.";
                botondere.SetActive(true);
                break;
            case 9:

                if (desbloqueos >= 8)
                {
                    desbloqueado = true;
                }
                else
                {
                    desbloqueado = false;
                }

                interlagos.SetActive(true);
                nombrecircuit.text = "Brazil";
                infocircuit.text = "4309 m.";
                botoniz.SetActive(true);
                botondere.SetActive(false);
                break;
        }

    }

    void TrazadasOFF()
    {

        barcelona.SetActive(false);
        monza.SetActive(false);
        hokeinjein.SetActive(false);
        barein.SetActive(false);
        austria.SetActive(false);
        australia.SetActive(false);
        canada.SetActive(false);
        china.SetActive(false);
        silverstone.SetActive(false);
        interlagos.SetActive(false);
    }

    /// <summary>
    /// Confirm button. On a locked item it shows the message for about a second; otherwise its
    /// effect depends on the mode and on which list is being browsed.
    /// </summary>
    public void Irafase()
    {
        if (desbloqueado)
        {
            textbloqueado.SetActive(false);
            // Outside mode 0 there are two steps: the first press fixes the car and opens track
            // selection, and the second press loads the chosen track.
            if (mododexojo != 0)
            {
                if (!selccionpista)
                {
                    // The car is handed over before tracks are browsed, because the arrows then
                    // change seleccionTramo and no longer change the car.
                    ControlCarrera.cocheseleccionado = seleccionCoche;
                    plataforma.SetActive(false);
                    panelcircuit.SetActive(true);
                    panelinfo.SetActive(false);
                    // Refreshes the track display and replaces desbloqueado with the lock state of
                    // the current track.
                    ElegirCircuit();
                    selccionpista = true;
                }
                else if (selccionpista)
                {
                    // The track index goes to Loadingsc before the "Loading" scene is loaded.
                    Loadingsc.fase = seleccionTramo;
                    SceneManager.LoadScene("Loading");
                }

            }
            else
            {
                // With a championship saved, the car is not passed on here; the race is left to
                // use whatever ControlCarrera already holds.
                if (faseguardada == 0)
                {
                    ControlCarrera.cocheseleccionado = seleccionCoche;
                }
                SceneManager.LoadScene("Loading");
            }

        }
        else
        {
            textbloqueado.SetActive(true);
            // With timerAtras2 at 1, the first call after one second hides the message and cancels
            // the repeat.
            InvokeRepeating("Cuentaatras3", 1, 1);
        }
    }

    /// <summary>
    /// Counts timerAtras2 down once per call and stops its own repeating invoke when it reaches
    /// zero.
    /// </summary>
    void Cuentaatras3()
    {
        timerAtras2 -= 1;

        if (timerAtras2 <= 0)
        {
            textbloqueado.SetActive(false);
            timerAtras2 = 1;
            CancelInvoke("Cuentaatras3");
        }


    }
    public void SalirJuego()
    {
        Application.Quit();
    }

    public void SalirJuegoPregunta()
    {
        m_confirmarsalir.SetActive(true);
        m_principal.SetActive(false);
    }

    /// <summary>
    /// Back button. From track selection it returns to car selection; otherwise it shows the main
    /// panel and hides the rest.
    /// </summary>
    public void Iramenuprincipal()
    {
        if (!selccionpista)
        {
            m_principal.SetActive(true);
            m_campeonato.SetActive(false);
            m_borrar_campeonato.SetActive(false);
            m_confirmarsalir.SetActive(false);
            m_opciones.SetActive(false);
            m_elegircoche.SetActive(false);

            panelcircuit.SetActive(false);
        }
        else if (selccionpista)
        {

            panelcircuit.SetActive(false);
            plataforma.SetActive(true);
            panelinfo.SetActive(true);
            selccionpista = false;
            // desbloqueado last held the track's lock state, so the car is shown again to restore
            // its own lock state and arrows.
            Elegircoche();
        }

    }
    /// <summary>
    /// A saved championship is only dropped after the confirmation panel; with nothing saved, the
    /// championship starts at once.
    /// </summary>
    public void BorrarCampeonato()
    {
        if (faseguardada != 0)
        {
            m_campeonato.SetActive(false);
            m_borrar_campeonato.SetActive(true);
        }
        else
        {
            ContinuarOEmpezarCampeonato();
        }
    }

    /// <summary>
    /// Clears the saved stage and the per-name result keys listed below. The unlock count and
    /// "CarCamSel" are left as they are.
    /// </summary>
    public void BorrarCampeonatoPregunta()
    {
        faseguardada = 0;
        PlayerPrefs.SetInt("Faseguardada", faseguardada);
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
        m_campeonato.SetActive(true);
        m_borrar_campeonato.SetActive(false);

        // Reloading the scene brings the menu back with faseguardada read again as 0.
        SceneManager.LoadScene("M1");

    }

    /// <summary>
    /// With a saved championship, the stored car is put back on screen and Continue is offered;
    /// otherwise Continue is hidden.
    /// </summary>
    public void Campeonato()
    {
        if (faseguardada != 0)
        {
            seleccionCoche = carCamSel;
            Elegircoche();

            botonContinue.SetActive(true);
        }
        else
        {
            botonContinue.SetActive(false);
        }
        m_campeonato.SetActive(true);
        m_principal.SetActive(false);
    }

    public void Elegircochemenu()
    {
        m_principal.SetActive(false);
        m_elegircoche.SetActive(true);
    }

    public void ContinuarOEmpezarCampeonato()
    {
        mododexojo = 0;
        // Stores the car on screen as the championship's car, as each arrow press does.
        Elegircoche();
        m_campeonato.SetActive(false);
        Elegircochemenu();
    }

    /// <summary>
    /// Each mode button only sets mododexojo and opens car selection; Irafase reads the mode later.
    /// </summary>
    public void Carrera()
    {
        mododexojo = 1;
        Elegircochemenu();
    }

    public void Timeatack()
    {
        mododexojo = 2;
        Elegircochemenu();
    }

    public void Multiplayer()
    {
        mododexojo = 3;
        Elegircochemenu();
    }

    public void Tienda()
    {

    }

    public void Opciones()
    {
        m_principal.SetActive(false);
        m_opciones.SetActive(true);
    }

    /// <summary>
    /// Loads the race in mode 0 without changing the car that ControlCarrera holds.
    /// </summary>
    public void ContinCampeo()
    {
        mododexojo = 0;
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including progress, unlocks and all options, and starts
    /// again from the splash, which writes a first run's values.
    /// </summary>
    public void BorrarAllPrefs()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("Presentacion");

    }

}
