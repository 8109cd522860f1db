using UnityEngine;

/// <summary>
/// Follows its car along the track's route: the object "Ruta", whose children are the waypoints in
/// order, looped. progressDistance grows through every lap, so the car further ahead has the larger
/// value. On an AI car it aims each physics step at the route ahead and hands the steer, -1 to 1,
/// to the car's Giro; on the player's car it only tracks.
/// </summary>
public class WaypointProgressTracker : MonoBehaviour
{
    public float progressDistance;
    public bool estaadelantando;
    /// <summary>
    /// Metres ahead of the car that the steering aims at, plus half a metre for each m/s of speed.
    /// </summary>
    public float distanciaMira = 12f;

    Transform[] puntos;
    float[] distanciaPunto;
    float largoRuta;
    ControlCocheIA2 cocheIA2;
    ControlCocheIA cocheIA;
    Rigidbody cuerpo;

    void Start()
    {
        Transform ruta = GameObject.Find("Ruta").transform;
        puntos = new Transform[ruta.childCount];
        distanciaPunto = new float[ruta.childCount + 1];
        for (int i = 0; i < puntos.Length; i++)
        {
            puntos[i] = ruta.GetChild(i);
        }
        for (int i = 0; i < puntos.Length; i++)
        {
            distanciaPunto[i + 1] = distanciaPunto[i] + Vector3.Distance(puntos[i].position, puntos[(i + 1) % puntos.Length].position);
        }
        largoRuta = distanciaPunto[puntos.Length];

        cocheIA2 = GetComponent<ControlCocheIA2>();
        cocheIA = GetComponent<ControlCocheIA>();
        cuerpo = GetComponent<Rigidbody>();

        // A car behind the first waypoint, as on the grid, starts below 0.
        progressDistance = DistanciaEnVuelta(transform.position);
        if (progressDistance > largoRuta / 2)
        {
            progressDistance -= largoRuta;
        }
    }

    void FixedUpdate()
    {
        float avance = DistanciaEnVuelta(transform.position) - Mathf.Repeat(progressDistance, largoRuta);
        // Passing the first waypoint jumps by almost a lap, which is taken back here.
        if (avance > largoRuta / 2)
        {
            avance -= largoRuta;
        }
        else if (avance < -largoRuta / 2)
        {
            avance += largoRuta;
        }
        progressDistance += avance;

        if (cocheIA2 == null && cocheIA == null)
        {
            return;
        }
        float maxgiro = cocheIA2 != null ? cocheIA2.maxgiro : cocheIA.maxgiro;
        Vector3 objetivo = transform.InverseTransformPoint(PuntoEnRuta(progressDistance + distanciaMira + cuerpo.velocity.magnitude / 2));
        float direccion = Mathf.Clamp(Mathf.Atan2(objetivo.x, objetivo.z) * Mathf.Rad2Deg / maxgiro, -1, 1);
        if (cocheIA2 != null)
        {
            cocheIA2.Giro(direccion);
        }
        else
        {
            cocheIA.Giro(direccion);
        }
    }

    /// <summary>
    /// Distance along the route, from the first waypoint, of the nearest point of the route to
    /// posicion, measured on the ground.
    /// </summary>
    float DistanciaEnVuelta(Vector3 posicion)
    {
        float mejor = float.MaxValue;
        float distancia = 0;
        for (int i = 0; i < puntos.Length; i++)
        {
            Vector3 a = puntos[i].position;
            Vector3 tramo = puntos[(i + 1) % puntos.Length].position - a;
            tramo.y = 0;
            Vector3 p = posicion - a;
            p.y = 0;
            float t = Mathf.Clamp(Vector3.Dot(p, tramo) / tramo.sqrMagnitude, 0, 1);
            float lejos = (p - tramo * t).sqrMagnitude;
            if (lejos < mejor)
            {
                mejor = lejos;
                distancia = distanciaPunto[i] + t * (distanciaPunto[i + 1] - distanciaPunto[i]);
            }
        }
        return distancia;
    }

    Vector3 PuntoEnRuta(float distancia)
    {
        distancia = Mathf.Repeat(distancia, largoRuta);
        int i = 0;
        while (distanciaPunto[i + 1] < distancia)
        {
            i++;
        }
        Vector3 a = puntos[i].position;
        float t = (distancia - distanciaPunto[i]) / (distanciaPunto[i + 1] - distanciaPunto[i]);
        return a + (puntos[(i + 1) % puntos.Length].position - a) * t;
    }
}
