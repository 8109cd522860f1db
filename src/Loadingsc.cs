using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the scene "Loading": loads the scene of the chosen track. MenuPrincipal sets fase in
/// quick race, time trial and multiplayer; in the championship (mododexojo 0) the track is the
/// saved stage, "Faseguardada".
/// </summary>
public class Loadingsc : MonoBehaviour
{
    public static int fase;

    /// <summary>
    /// One scene a track, in MenuPrincipal.ElegirCircuit's order: Spain, Italy, Germany, Barein,
    /// Austria, Australia, Canada, China, G.Britain, Brazil.
    /// </summary>
    public static readonly string[] pistas = { "barcelona", "monza", "hokeinjein", "barein", "austria", "australia", "canada", "china", "silverstone", "interlagos" };

    void Start()
    {
        if (MenuPrincipal.mododexojo == 0)
        {
            fase = PlayerPrefs.GetInt("Faseguardada");
        }
        SceneManager.LoadScene(pistas[fase]);
    }
}
