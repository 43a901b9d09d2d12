/*
 * Like EstructuraMientras: a control block storing one Condicion with its nested statements.
 */
using UnityEngine;

public class EstructuraSi : EstructuraControl
{
    public Condicion condicion;

    public EstructuraSi(string nombre, Condicion condicion, GameObject prefab, GameObject panel)
        : base(nombre, prefab, panel)
    {
        this.condicion = condicion;
    }
}
