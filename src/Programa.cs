/*
 * The top-level statement list; agregarSentencia appends in call order.
 */
using System.Collections.Generic;

public class Programa
{
    public List<Sentencia> sentencias = new List<Sentencia>();

    public void agregarSentencia(Sentencia sentencia)
    {
        sentencias.Add(sentencia);
    }
}
