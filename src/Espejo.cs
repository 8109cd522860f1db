/*
 * Renders camara mirrored by flipping its projection's x axis, and reverses backfacing while
 * rendering because the flip inverts triangle winding.
 */
using UnityEngine;

public class Espejo : MonoBehaviour {
	
	public Camera camara;
	
	void OnPreCull() {

		camara.ResetWorldToCameraMatrix();
		camara.ResetProjectionMatrix();
		
		camara.projectionMatrix = camara.projectionMatrix * Matrix4x4.Scale(new Vector3(-1f, 1, 1f));
	}
	void OnPreRender() {
		GL.SetRevertBackfacing (true);
	}
	
	void OnPostRender() {
		GL.SetRevertBackfacing (false);
	}
}
