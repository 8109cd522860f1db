/*
 * Shows the gap between the last two readings of ControlCarrera.centesimas2, taken each time a
 * "colliderplayer" collider enters this trigger. It is shown green with a minus when the new
 * reading is not larger, red with a plus when it is, and cleared three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Controlchek : MonoBehaviour {
	int minu;
	int segun;
	int segun2;
	int cente;
	int diferenciaVueltas;
	public Text crono3;


	int centesimas;
	int centVueltAnte;

	// Use this for initialization
	void Start () {
		crono3 = GameObject.Find("diferenciatiempos").GetComponent<Text>();
		
	}

	IEnumerator  Quitartiempo()
	{
		yield return new WaitForSeconds(3);
		crono3.text=string.Empty;
	}
	
	void CalcularTiempoDiff(int tempoInI){

		bool negativo=false;
		if (tempoInI < 0) {
			tempoInI = tempoInI * (-1);
			negativo=true;
		}
		
		// Example: 6523 gives minu 1, segun 65, segun2 5, cente 23, shown as 01:05:23.
		minu = tempoInI/6000;
		segun = tempoInI/100;
		cente = tempoInI%100;
		
		if (segun <= 60) {
			segun2 = segun;
		}
		
		if(segun>=60){
			segun2=segun%60;
		}
		if (negativo != true) {
			crono3.color=Color.green;
			crono3.text = string.Format ("-{0:00}:{1:00}:{2:00}", minu, segun2, cente);

		} else {
			crono3.color=Color.red;
			crono3.text = string.Format ("+{0:00}:{1:00}:{2:00}", minu, segun2, cente);

		}
		StartCoroutine("Quitartiempo");
	}
	void OnTriggerEnter (Collider other) {	
		if (other.tag == "colliderplayer") {
			centVueltAnte=centesimas;
			centesimas=ControlCarrera.centesimas2;
			Controlchek1.segundopunto=true;	

			// A stored 0 counts as no earlier pass, so the first crossing only records the
			// reading.
			if (centVueltAnte != 0) {

				diferenciaVueltas=centVueltAnte-centesimas;
				CalcularTiempoDiff(diferenciaVueltas);
			}
		}
	}
}
