/*
 * Base of Instruccion, Condicion and EstructuraControl: stores the name, prefab and panel as
 * given, with no checks.
 */
using UnityEngine;

public abstract class Sentencia
{
    // An I18n key.
    public string nombre;
    public GameObject prefab;
    public GameObject panel;

    protected Sentencia(string nombre, GameObject prefab, GameObject panel)
    {
        this.nombre = nombre;
        this.prefab = prefab;
        this.panel = panel;
    }

    public string getNombre()
    {
        return this.nombre;
    }
}
