/*
 * A board square, keyed by Punto in Mapa, with its drawn object.
 */
using UnityEngine;

public class Casillero
{
    public GameObject componenteGrafico;
}
