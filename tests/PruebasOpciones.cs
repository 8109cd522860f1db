/*
 * Tests for the options, quick race and button-layout screens of scene "M1", driven through the
 * Prueba helpers Cargar, Tocar, De and Texto. Each test seeds PlayerPrefs with Guardado before
 * loading, so the screens start from known stored values. The tests then check what the controls
 * show, what each change or button writes back to PlayerPrefs, and that a later reload shows the
 * same values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Pruebas
{
    public class PruebasOpciones : Prueba
    {
        /// <summary>
        /// Writes a fixed set of preference keys that the screens read when the scene loads; modo
        /// goes straight into "ControlMod", where 0 shows the Buttons toggle on and Gyroscope off.
        /// </summary>
        static void Guardado(int modo)
        {
            PlayerPrefs.SetInt("Primerapartida", 1);
            PlayerPrefs.SetInt("ControlMod", modo);
            // The stored value and the AutoBrake toggle are opposites: 1 here shows the toggle
            // off, and switching it on writes 0.
            PlayerPrefs.SetInt("Autofreno", 1);
            // Mirror works the other way round: 1 shows the toggle on, and switching it off writes
            // 0.
            PlayerPrefs.SetInt("Espejo", 1);
            PlayerPrefs.SetInt("Mapa", 1);
            PlayerPrefs.SetInt("Oponentes", 5);
            PlayerPrefs.SetInt("Vueltas", 3);
            PlayerPrefs.SetFloat("Sensibilidad1", 0.3f);
            PlayerPrefs.SetFloat("Sensibilidad2", 0.4f);
            // The car counter stops at this value: starting from 5, three presses of CarsPlus end
            // at 6.
            PlayerPrefs.SetInt("CoChsMAx", 6);
        }

        [Fact]
        public void Opciones_MuestranLoGuardadoYGuardanCadaCambio()
        {
            Guardado(0);
            Cargar("M1");
            Tocar("Options");
            // Buttons and Gyroscope behave as a pair, so turning one on clears the other.
            Assert.True(De<Toggle>("Buttons").isOn);
            Assert.False(De<Toggle>("Gyroscope").isOn);
            Assert.False(De<Toggle>("AutoBrake").isOn);
            Assert.True(De<Toggle>("AutoGas").isOn && De<Toggle>("SteeringHelp").isOn);
            Assert.True(De<Toggle>("Mirror").isOn && De<Toggle>("Map").isOn);
            Assert.False(De<Toggle>("Shadows").isOn);
            // Sensitivity labels show two decimals, so a stored 0.3f reads "0.30".
            Assert.Equal("0.30", Texto("Sensitivity1Value"));
            Assert.Equal("0.40", Texto("Sensitivity2Value"));

            // Toggle changes are written as soon as they happen, with no Save; the control mode
            // becomes 1.
            De<Toggle>("Gyroscope").isOn = true;
            Assert.False(De<Toggle>("Buttons").isOn);
            Assert.Equal(1, PlayerPrefs.GetInt("ControlMod"));
            De<Toggle>("Shadows").isOn = true;
            De<Toggle>("AutoBrake").isOn = true;
            De<Toggle>("Mirror").isOn = false;
            // "Sombra" is not seeded by Guardado, so reading 1 here proves the Shadows toggle
            // wrote it.
            Assert.Equal(1, PlayerPrefs.GetInt("Sombra"));
            Assert.Equal(0, PlayerPrefs.GetInt("Autofreno"));
            Assert.Equal(0, PlayerPrefs.GetInt("Espejo"));

            // Motor.Fotograma advances one frame so the label can refresh; the stored slider and
            // quality values are only checked after Save, and the untouched second sensitivity
            // keeps 0.4.
            De<Slider>("Sensitivity1").value = 0.6f;
            De<Dropdown>("Quality").value = 2;
            Motor.Fotograma();
            Assert.Equal("0.60", Texto("Sensitivity1Value"));
            Tocar("Save");
            Assert.Equal(0.6f, PlayerPrefs.GetFloat("Sensibilidad1"));
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("Sensibilidad2"));
            Assert.Equal(2, PlayerPrefs.GetInt("Calidad"));

            // After a reload the screen reads back control mode 1 and quality 2, and saving again
            // keeps quality 2.
            Cargar("M1");
            Tocar("Options");
            Assert.True(De<Toggle>("Gyroscope").isOn);
            Assert.False(De<Toggle>("Buttons").isOn);
            Assert.Equal(2, De<Dropdown>("Quality").value);
            Tocar("Save");
            Assert.Equal(2, PlayerPrefs.GetInt("Calidad"));
        }

        [Fact]
        public void Opciones_LosContadoresTienenSusLimitesYResetearVuelveALosValoresDeInicio()
        {
            // Both counters are clamped. Cars start at 5 and stop at 6 going up and at 4 going
            // down. Laps start at 3, three minus presses stop at 1, and twenty plus presses stop
            // at 19.
            Guardado(0);
            Cargar("M1");
            Tocar("QuickRace");
            Assert.Equal("IA.Cars: 5", Texto("CarsCount"));
            for (int i = 0; i < 3; i++)
            {
                Tocar("CarsPlus");
                Tocar("LapsMinus");
            }
            Assert.Equal("IA.Cars: 6", Texto("CarsCount"));
            Assert.Equal("Laps: 1", Texto("LapsCount"));
            for (int i = 0; i < 20; i++)
            {
                Tocar("CarsMinus");
                Tocar("LapsPlus");
            }
            Assert.Equal("IA.Cars: 4", Texto("CarsCount"));
            Assert.Equal("Laps: 19", Texto("LapsCount"));
            // Go writes the clamped counter values to "Oponentes" and "Vueltas".
            Tocar("Go");
            Assert.Equal(4, PlayerPrefs.GetInt("Oponentes"));
            Assert.Equal(19, PlayerPrefs.GetInt("Vueltas"));

            // Two Back presses return to the screen that holds the Options button.
            Tocar("Back");
            Tocar("Back");
            Tocar("Options");
            De<Toggle>("AutoGas").isOn = false;
            // Reset turns AutoGas back on and stores "AutoAcelera" as 0, so this pair is also
            // inverse; it also stores sensitivity 0.2 and 4 laps.
            Tocar("Reset");
            Assert.True(De<Toggle>("AutoGas").isOn);
            Assert.Equal(0, PlayerPrefs.GetInt("AutoAcelera"));
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("Sensibilidad1"));
            Assert.Equal(4, PlayerPrefs.GetInt("Vueltas"));

            // A first run gets the defaults without a reset.
            PlayerPrefs.DeleteAll();
            Cargar("M1");
            Tocar("QuickRace");
            // The first-run lap default matches the 4 that Reset stores.
            Assert.Equal("Laps: 4", Texto("LapsCount"));
            Assert.Equal(0, PlayerPrefs.GetInt("Ayudavolante"));
        }

        [Fact]
        public void Botones_SeEligenEnOrdenSeMuevenYSeGuardanEnCadaModo()
        {
            // EditLayout starts with GAS selected, and in control mode 0 NextButton goes GAS,
            // BRAKE, RIGHT. A single Bigger leaves GAS at scale 1.1 and a single Smaller leaves
            // BRAKE at 0.9.
            Guardado(0);
            Cargar("M1");
            Tocar("Options");
            Tocar("EditLayout");
            Assert.Equal("GAS", Texto("Selected"));
            Tocar("MoveRight");
            Tocar("MoveRight");
            Tocar("MoveDown");
            Tocar("Bigger");
            Transform gas = GameObject.Find("GasImage").transform;
            Assert.Equal(1096.164f, gas.position.x, 3);
            Assert.Equal(153.5767f, gas.position.y, 3);
            Assert.Equal(1.1f, gas.localScale.x, 3);
            Tocar("NextButton");
            Assert.Equal("BRAKE", Texto("Selected"));
            Tocar("Smaller");
            Tocar("NextButton");
            Assert.Equal("RIGHT", Texto("Selected"));
            Tocar("SaveLayout");

            // After SaveLayout, a reload shows the moved and scaled images.
            Cargar("M1");
            Tocar("Options");
            gas = GameObject.Find("GasImage").transform;
            Assert.Equal(1096.164f, gas.position.x, 3);
            Assert.Equal(1.1f, gas.localScale.x, 3);
            Assert.Equal(0.9f, GameObject.Find("BrakeImage").transform.localScale.x, 3);

            // With control mode 1 the editor works on the gyro images, and NextButton cycles only
            // GAS and BRAKE. MoveLeft shifts x by 10, from 1075.973 to 1065.973; ResetLayout
            // restores 1075.973. The mode-0 GasImage keeps its saved x throughout.
            PlayerPrefs.SetInt("ControlMod", 1);
            Tocar("EditLayout");
            Assert.Equal("GAS", Texto("Selected"));
            Tocar("MoveLeft");
            Assert.Equal(1065.973f, GameObject.Find("GasGyroImage").transform.position.x, 3);
            Tocar("NextButton");
            Assert.Equal("BRAKE", Texto("Selected"));
            Tocar("NextButton");
            Assert.Equal("GAS", Texto("Selected"));
            Tocar("ResetLayout");
            Assert.Equal(1075.973f, GameObject.Find("GasGyroImage").transform.position.x, 3);
            Tocar("MoveLeft");
            Assert.Equal(1065.973f, GameObject.Find("GasGyroImage").transform.position.x, 3);
            Assert.Equal(1096.164f, GameObject.Find("GasImage").transform.position.x, 3);

            // The race scene places its GasButton from the layout stored by SaveLayout, at the
            // same position and scale.
            Cargar("barcelona");
            Transform boton = GameObject.Find("GasButton").transform;
            Assert.Equal(1096.164f, boton.position.x, 3);
            Assert.Equal(1.1f, boton.localScale.x, 3);
        }
    }
}
