/*
 * A block naming an operation to test; EstructuraSi and EstructuraMientras hold one.
 */
using UnityEngine;

public class Condicion : Sentencia
{
    public string operacionAsociada;

    public Condicion(string nombre, string operacionAsociada, GameObject prefab, GameObject panel)
        : base(nombre, prefab, panel)
    {
        this.operacionAsociada = operacionAsociada;
    }
}
