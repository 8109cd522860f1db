using UnityEngine;
using UnityEngine.UI;

public class FramesContador : MonoBehaviour {
	private const float FPS_UPDA_INTERV = 0.5f;
	public Text texto;
	public float fpsAcum;
	private int fpsFrames = 0;
	private float fps = 0f;
	/// <summary>
	/// The countdown begins at the full 0.5 second interval.
	/// </summary>
	private float fpsTimeLeft = FPS_UPDA_INTERV;

	/// <summary>
	/// Counts the frames and writes their rate to texto every FPS_UPDA_INTERV seconds.
	/// </summary>
	void Update () {
		fpsTimeLeft -= Time.deltaTime;
		fpsAcum += 1f / Time.deltaTime;
		fpsFrames++;
		if (fpsTimeLeft <= 0f) {
			fps = fpsAcum / fpsFrames;
			texto.text = fps.ToString ("F0") + " FPS";
			fpsTimeLeft = FPS_UPDA_INTERV;
			fpsAcum = 0f;
			fpsFrames = 0;
		}
	}
}
