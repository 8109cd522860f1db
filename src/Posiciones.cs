/*
 * Logs which of two cars leads. Each car's checkpoint counter rises when it comes within 50 m of
 * its target checkpoint, and a tie is broken by distance to that checkpoint.
 */
using UnityEngine;

public class Posiciones : MonoBehaviour
{
  public Transform[] puntoscontrol;
  private Transform siguientepunto;
  public Transform[] coches;
  public int punto;
  public int pC2;
  public bool nextpunto;
  public int punto2;
  public int pC1;
  public bool nextpunto2;
  private float distancia;
  private float distancia2;
  // Use this for initialization
  void Start()
  {
    for (int i = 0; i < puntoscontrol.Length; i++)
    {
      if (i < puntoscontrol.Length - 1)
      {
        siguientepunto = puntoscontrol[i + 1];
      }
      else
      {
        siguientepunto = puntoscontrol[0];
      }
    }
  }
  // Update is called once per frame
  void Update()
  {
    distancia = Vector3.Distance(puntoscontrol[punto].transform.position, coches[0].transform.position);
    if (distancia < 50 && nextpunto == false)
    {
      nextpunto = true;
      // At the last checkpoint, the index wraps to 0 without adding to the counter.
      if (punto < puntoscontrol.Length - 1)
      {
        punto++;
        pC1++;
      }
      else
      {
        punto = 0;
      }
    }
    else
      nextpunto = false;
    distancia2 = Vector3.Distance(puntoscontrol[punto2].transform.position, coches[1].transform.position);
    if (distancia2 < 50 && nextpunto2 == false)
    {
      nextpunto2 = true;
      if (punto2 < puntoscontrol.Length - 1)
      {
        punto2++;
        pC2++;
      }
      else
      {
        punto2 = 0;
      }
    }
    else
      nextpunto2 = false;
    CalcularPosiciones();
  }
  public void CalcularPosiciones()
  {

    if (pC1 != pC2)
    {
      if (pC1 > pC2)
      {
        Debug.Log("PRIMEROOOOOOOOO");

      }
      else
      {
        Debug.Log("Segundo");

      }
    }
    else if (pC1 == pC2)
    {
      // With equal counts, coches[0] is logged first when it is nearer its own target.
      if (distancia2 > distancia)
      {
        Debug.Log("PRIMEROOOOOOOOO");

      }
      else
      {
        Debug.Log("Segundo");

      }
    }
  }
}
