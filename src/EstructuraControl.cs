/*
 * Base for blocks holding nested statements; agregarSentencia appends, so the list keeps the order
 * blocks were added.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EstructuraControl : Sentencia
{
    public List<Sentencia> sentencias = new List<Sentencia>();

    protected EstructuraControl(string nombre, GameObject prefab, GameObject panel)
        : base(nombre, prefab, panel)
    {
    }

    public void agregarSentencia(Sentencia sentencia)
    {
        sentencias.Add(sentencia);
    }
}
