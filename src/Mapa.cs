/*
 * Wraps the board's Punto-to-Casillero dictionary; getCasilleros hands out that same dictionary,
 * so changes through it show here.
 */
using System.Collections.Generic;

public class Mapa
{
    private Dictionary<Punto, Casillero> casilleros;

    public Mapa(Dictionary<Punto, Casillero> casilleros)
    {
        this.casilleros = casilleros;
    }

    public Dictionary<Punto, Casillero> getCasilleros()
    {
        return this.casilleros;
    }
}
