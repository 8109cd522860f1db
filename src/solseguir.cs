/*
 * Keeps this object at height 2 above the car tagged Playeryo, found once.
 */
using UnityEngine;

public class solseguir : MonoBehaviour {


    private GameObject coche;



	void Start () {
        coche = GameObject.FindWithTag("Playeryo");
	}


    void Update()
    {

        transform.position = new Vector3(coche.transform.position.x, 2, coche.transform.position.z);

     
    }


}
