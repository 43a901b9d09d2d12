/*
 * A block naming the Robot method it stands for, such as "avanzar" from
 * getInstruccionesDisponibles.
 */
using UnityEngine;

public class Instruccion : Sentencia
{
    public string operacionAsociada;

    public Instruccion(string nombre, string operacionAsociada, GameObject prefab, GameObject panel)
        : base(nombre, prefab, panel)
    {
        this.operacionAsociada = operacionAsociada;
    }
}
