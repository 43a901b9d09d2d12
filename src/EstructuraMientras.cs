/*
 * A control block that stores one Condicion besides its nested statement list.
 */
using UnityEngine;

public class EstructuraMientras : EstructuraControl
{
    public Condicion condicion;

    public EstructuraMientras(string nombre, Condicion condicion, GameObject prefab, GameObject panel)
        : base(nombre, prefab, panel)
    {
        this.condicion = condicion;
    }
}
