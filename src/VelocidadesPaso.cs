/*
 * Holds one inspector-set float, velocidadpaso, with no behavior.
 */
using UnityEngine;

public class VelocidadesPaso : MonoBehaviour {
	public float velocidadpaso;

}
