using UnityEngine;

/// <summary>
/// Script of "CanvasInGame". ControlCarrera calls PanelesOFF when the player finishes: it turns off
/// the in-race panels that the scene hands it (the touch controls and the pause button).
/// </summary>
public class MenuPausa : MonoBehaviour
{
    public GameObject[] paneles;

    public void PanelesOFF()
    {
        for (int i = 0; i < paneles.Length; i++)
        {
            paneles[i].SetActive(false);
        }
    }
}
