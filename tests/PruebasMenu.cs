/*
 * Tests the splash scene and the main menu. Tests set graphics memory or PlayerPrefs, load a scene
 * with Cargar and tap named UI elements with Tocar. They then check panel visibility, on-screen
 * text, saved PlayerPrefs, the current scene and static fields such as MenuPrincipal.mododexojo
 * and ControlCarrera.cocheseleccionado. Time moves forward through Motor.Esperar, Motor.Fotograma
 * or HastaEscena, so timed behaviour such as the loading dots and the lock notice is checked at
 * exact offsets.
 */
using ChartboostSDK;
using Juego;
using UnityEngine;
using Xunit;

namespace Pruebas
{
    public class PruebasMenu : Prueba
    {
        [Fact]
        public void Presentacion_EnUnaGraficaDe512GuardaSusValoresYCargaElMenu()
        {
            // With 512 of graphics memory, the splash runs until M1 is active at about 10 s. Along
            // the way it writes mirror, shadow and map set to 1, a cap of 10 AI cars and 0.14 for
            // both sensitivities.
            SystemInfo.graphicsMemorySize = 512;
            Cargar(Escenas.splash);
            HastaEscena(11);

            Assert.Equal("M1", Motor.escena);
            Assert.InRange(Motor.tiempo, 10, 10.05);
            Assert.Equal(1, PlayerPrefs.GetInt("Espejo"));
            Assert.Equal(1, PlayerPrefs.GetInt("Sombra"));
            Assert.Equal(1, PlayerPrefs.GetInt("Mapa"));
            Assert.Equal(10, PlayerPrefs.GetInt("CoChsMAx"));
            Assert.Equal(0.14f, PlayerPrefs.GetFloat("Sensibilidad1"));
            Assert.Equal(0.14f, PlayerPrefs.GetFloat("Sensibilidad2"));
        }

        /// <summary>
        /// Each row maps a memory size to mirror, shadow (also used for Mapa), car cap and summary
        /// text; for example, 256 gives mirrors on, shadows off and 8 cars.
        /// </summary>
        [Theory]
        [InlineData(128, 0, 0, 6, "Shadows: OFF\nMirrors: OFF")]
        [InlineData(256, 1, 0, 8, "Shadows: OFF\nMirrors: ON")]
        [InlineData(2048, 1, 1, 15, "Shadows: ON\nMirrors: ON")]
        public void Presentacion_CadaGamaDeMemoriaTieneSusValores(int memoria, int espejo, int sombra, int coches, string recomendado)
        {
            SystemInfo.graphicsMemorySize = memoria;
            Cargar(Escenas.splash);
            // At 5 s the info text starts with the memory size, and by 8 s it also lists the car
            // cap and the recommendation.
            Motor.Esperar(5);
            Assert.StartsWith("graphicsMemorySize= " + memoria, Texto("info"));
            Motor.Esperar(3);

            Assert.Contains("Maximum I.A.Cars: " + coches, Texto("info"));
            Assert.Contains(recomendado, Texto("info"));
            Assert.Equal(espejo, PlayerPrefs.GetInt("Espejo"));
            Assert.Equal(sombra, PlayerPrefs.GetInt("Sombra"));
            Assert.Equal(sombra, PlayerPrefs.GetInt("Mapa"));
            Assert.Equal(coches, PlayerPrefs.GetInt("CoChsMAx"));
        }

        [Fact]
        public void Presentacion_TrasLaPrimeraPartidaNoTocaLoGuardadoYLosPuntosGiran()
        {
            // Once Primerapartida is 1, the saved shadow, car cap and sensitivity survive the
            // splash, even though the info text still recommends shadows on.
            PlayerPrefs.SetInt("Primerapartida", 1);
            PlayerPrefs.SetInt("Sombra", 0);
            PlayerPrefs.SetInt("CoChsMAx", 7);
            PlayerPrefs.SetFloat("Sensibilidad1", 0.5f);
            Cargar(Escenas.splash);
            // The dots cycle through none, three and six, then back to none, at 0.08, 0.15 and
            // 0.21 s.
            Assert.Equal("Loading", Texto("loading"));
            Motor.Esperar(0.08f);
            Assert.Equal("Loading...", Texto("loading"));
            Motor.Esperar(0.07f);
            Assert.Equal("Loading......", Texto("loading"));
            Motor.Esperar(0.06f);
            Assert.Equal("Loading", Texto("loading"));
            Motor.Esperar(9);

            Assert.Contains("Shadows: ON", Texto("info"));
            Assert.Equal(0, PlayerPrefs.GetInt("Sombra"));
            Assert.Equal(7, PlayerPrefs.GetInt("CoChsMAx"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sensibilidad1"));
        }

        [Fact]
        public void Menu_CadaBotonAbreSuPanelYLaContrarrelojEscondeSusControles()
        {
            Cargar("M1");
            Tocar("Championship");
            Assert.True(Visible("PanelCampeonato"));
            Assert.False(Visible("PanelPrincipal"));
            Tocar("Back");
            Tocar("Options");
            Assert.True(Visible("PanelOpciones"));
            Tocar("Back");
            Tocar("Multiplayer");
            // Multiplayer sets mode 3 and opens car choice with the lap controls. TimeTrial sets
            // mode 2 and hides the car and lap counters. QuickRace sets mode 1 and shows them.
            Assert.Equal(3, MenuPrincipal.mododexojo);
            Assert.True(Visible("PanelElegirCoche"));
            Assert.True(Visible("LapsPlus"));
            Tocar("Back");
            Tocar("TimeTrial");
            Assert.Equal(2, MenuPrincipal.mododexojo);
            Assert.False(Visible("CarsCount") || Visible("LapsCount") || Visible("CarsPlus") || Visible("LapsMinus"));
            Tocar("Back");
            Tocar("QuickRace");
            Assert.Equal(1, MenuPrincipal.mododexojo);
            Assert.True(Visible("CarsCount") && Visible("LapsCount") && Visible("CarsMinus") && Visible("LapsPlus"));
            Tocar("Back");
            // No on the exit panel returns to the main panel, while Yes closes the application.
            Tocar("Exit");
            Assert.True(Visible("PanelSalir"));
            Tocar("No");
            Assert.True(Visible("PanelPrincipal"));
            Tocar("Exit");
            Tocar("Yes");
            Assert.True(Application.cerrada);
        }

        [Fact]
        public void EleccionDeCoche_LasFlechasMuestranUnSoloCocheYElCandadoSigueLosDesbloqueos()
        {
            // With two unlocks, the first car has no Previous. Next shows only Azul, unlocked; the
            // one after it is Negro with a padlock. Three more steps reach RojoHalo, where Next is
            // hidden.
            PlayerPrefs.SetInt("Desbloqueos", 2);
            Cargar("M1");
            Tocar("QuickRace");
            Assert.False(Visible("Previous"));
            Tocar("Next");

            Assert.True(Visible("AzulImagen") && Visible("Azul"));
            Assert.False(Visible("RojoImagen") || Visible("Rojo"));
            Assert.False(Visible("Padlock"));
            Tocar("Next");
            Assert.True(Visible("NegroImagen"));
            Assert.True(Visible("Padlock"));
            Tocar("Next");
            Tocar("Next");
            Tocar("Next");
            Assert.True(Visible("RojoHaloImagen"));
            Assert.False(Visible("Next"));
        }

        [Fact]
        public void EleccionDeCoche_UnCocheBloqueadoMuestraElAvisoUnSegundo()
        {
            Cargar("M1");
            Tocar("QuickRace");
            Tocar("Next");
            // Without saved unlocks the second car is locked. Go shows the Locked notice over the
            // platform, still visible at 0.9 s and gone by 1.1 s.
            Tocar("Go");

            Assert.True(Visible("Locked"));
            Assert.True(Visible("Plataforma"));
            Motor.Esperar(0.9f);
            Assert.True(Visible("Locked"));
            Motor.Esperar(0.2f);
            Assert.False(Visible("Locked"));
        }

        [Fact]
        public void EleccionDePista_FueraDelCampeonatoFijaElCocheYLuegoCargaLaPista()
        {
            PlayerPrefs.SetInt("Desbloqueos", 2);
            Cargar("M1");
            Tocar("QuickRace");
            Tocar("Next");
            Tocar("Go");
            // Go on an unlocked car stores car 1 and opens track choice at Spain. Two Next steps
            // reach Germany; the third track is padlocked, and Go there stays in M1.
            Assert.Equal(1, ControlCarrera.cocheseleccionado);
            Assert.Equal("Spain", Texto("nombrecircuit"));
            Tocar("Next");
            Tocar("Next");
            Assert.Equal("Germany", Texto("nombrecircuit"));
            Tocar("Next");
            Assert.True(Visible("Padlock"));
            Tocar("Go");
            Assert.Equal("M1", Motor.escena);
            Tocar("Previous");
            Tocar("Go");
            // Going back to Germany and pressing Go sets fase 2. One frame later hokeinjein is
            // loaded with the Azul player.
            Assert.Equal(2, Loadingsc.fase);

            Motor.Fotograma();
            Assert.Equal("hokeinjein", Motor.escena);
            Assert.Equal("Azul(Clone)", ControlCarrera.jugador.name);
        }

        [Fact]
        public void Campeonato_EmpiezaContinuaConSuCocheYBorraConSuPregunta()
        {
            PlayerPrefs.SetInt("Desbloqueos", 2);
            Cargar("M1");
            // Choosing Azul in quick race carries over to the championship car panel. With no
            // saved stage, Continue is hidden, and Go saves CarCamSel 1 and starts at barcelona.
            Tocar("QuickRace");
            Tocar("Next");
            Tocar("Back");
            Tocar("Championship");
            Assert.False(Visible("Continue"));
            Tocar("NewChampionship");
            Assert.True(Visible("PanelElegirCoche"));
            Tocar("Go");
            Assert.Equal(1, PlayerPrefs.GetInt("CarCamSel"));
            Motor.Fotograma();
            Assert.Equal("barcelona", Motor.escena);
            Assert.Equal("Azul(Clone)", ControlCarrera.jugador.name);

            // A saved stage of 3 with player 40 raises Desbloqueos to 3 on load and shows
            // Continue. Continue loads barein with the same car.
            PlayerPrefs.SetInt("Faseguardada", 3);
            PlayerPrefs.SetInt("player", 40);
            Cargar("M1");
            Assert.Equal(3, PlayerPrefs.GetInt("Desbloqueos"));
            Tocar("QuickRace");
            Tocar("Back");
            Tocar("Championship");
            Assert.True(Visible("Continue"));
            Tocar("Continue");
            Motor.Fotograma();
            Assert.Equal("barein", Motor.escena);
            Assert.Equal("Azul(Clone)", ControlCarrera.jugador.name);

            Cargar("M1");
            Tocar("Championship");
            Tocar("NewChampionship");
            // With a saved championship, NewChampionship asks first. Yes zeroes the stage and
            // player values but leaves Desbloqueos at 3.
            Assert.True(Visible("PanelBorrarCampeonato"));
            Tocar("Yes");
            Assert.Equal(0, PlayerPrefs.GetInt("Faseguardada"));
            Assert.Equal(0, PlayerPrefs.GetInt("player"));
            Assert.Equal(3, PlayerPrefs.GetInt("Desbloqueos"));
        }

        [Fact]
        public void Menu_VersionCompletaAnunciosYBorrarTodo()
        {
            PlayerPrefs.SetInt("Faseguardada", 3);
            Cargar("M1");
            Assert.True(Chartboost.autoCache);
            // Buy opens the store URL and closes the panel, and Close also hides it. The Ad and
            // MoreGames buttons each record one interstitial, in tap order.
            Tocar("FullVersion");
            Assert.True(Visible("PanelComprar"));
            Tocar("Buy");
            Assert.Equal("market://details?id=com.example.racinggame", Application.urlAbierta);
            Assert.False(Visible("PanelComprar"));
            Tocar("FullVersion");
            Tocar("Close");
            Assert.False(Visible("PanelComprar"));
            Tocar("Ad");
            Tocar("MoreGames");
            Assert.Equal(new[] { "interstitial at Default", "interstitial at Home Screen" }, Chartboost.mostrados);

            // EraseAll zeroes Oponentes and returns to the splash. After the splash finishes,
            // there is no Continue, and a new championship shows its position as 10/10.
            Tocar("EraseAll");
            Assert.Equal(0, PlayerPrefs.GetInt("Oponentes"));
            Assert.Equal(Escenas.splash, Motor.escena);
            HastaEscena(11);
            Motor.Fotograma();
            Tocar("Championship");
            Assert.False(Visible("Continue"));
            Tocar("NewChampionship");
            Tocar("Go");
            Motor.Esperar(0.1f);
            Assert.Equal("Pos: 10/10", Texto("posicion"));
        }
    }
}
