/*
 * Counts selfDestructTime down each frame and destroys its GameObject at zero.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour 
{

	public float selfDestructTime = 1.0f;
	void Update () 
	{
		selfDestructTime -= Time.deltaTime;
		if(selfDestructTime <= 0.0f)
		{
			Destroy (this.gameObject);
		}
	}
}
