using UnityEngine;

public class RallosLaterales : MonoBehaviour {
	public GameObject m_CarController;
	ControlCocheIA m_CarController2;
	GameObject cocheadelantando;

	void Awake() {
		// m_CarController must carry a ControlCocheIA component.
		m_CarController2 = m_CarController.GetComponent<ControlCocheIA> ();
	}



	// Update is called once per frame
	void Update () {
	}
}
