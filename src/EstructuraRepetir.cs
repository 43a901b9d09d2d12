/*
 * A control block storing a repetition count, unchecked, with its nested statements.
 */
using UnityEngine;

public class EstructuraRepetir : EstructuraControl
{
    public int repeticiones;

    public EstructuraRepetir(string nombre, int repeticiones, GameObject prefab, GameObject panel)
        : base(nombre, prefab, panel)
    {
        this.repeticiones = repeticiones;
    }
}
