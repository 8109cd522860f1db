/*
 * Computes and shows the same gap as Controlchek, on the same "diferenciatiempos" Text. It uses
 * the static segundopunto flag, which Start clears and both triggers set, to decide on entry
 * whether ControlCarrera and Posiciones2 lose their vueltavalida.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
public class Controlchek1 : MonoBehaviour {
	public static bool segundopunto;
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
		segundopunto=false;
		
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
		// A gap of 6000 shows 01:00:00, since segun 60 passes both checks and the second one wins.
		minu = tempoInI/6000;
		segun = tempoInI/100;
		cente = tempoInI%100;
		
		if (segun <= 60) {
			segun2 = segun;
		}
		
		if(segun>=60){
			segun2=segun%60;
		}
		// A zero gap is not negative, so it shows green with a minus.
		if (negativo != true) {
			crono3.color=Color.green;
			crono3.text = string.Format ("-{0:00}:{1:00}:{2:00}", minu, segun2, cente);
			
		} else {
			crono3.color=Color.red;
			crono3.text = string.Format ("+{0:00}:{1:00}:{2:00}", minu, segun2, cente);
			
		}
		StartCoroutine("Quitartiempo");
	}
	void OnTriggerEnter(Collider other){	

		if (other.tag == "colliderplayer") {

			// Already set by Controlchek or an earlier pass here, so the races' vueltavalida is
			// cleared; the flag always ends true below.
			if (segundopunto==true) {
				ControlCarrera.vueltavalida=false;
				Posiciones2.vueltavalida=false;
				segundopunto=false;
			}

			centVueltAnte=centesimas;
			centesimas=ControlCarrera.centesimas2;

			segundopunto=true;
			
			// As in Controlchek, a stored 0 shows no gap.
			if (centVueltAnte != 0) {
				
				diferenciaVueltas=centVueltAnte-centesimas;
				CalcularTiempoDiff(diferenciaVueltas);
			}				
		}
	}
}
