using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A robot's square and facing on the board; its moves are animated by the RobotMovimientoHelper.
/// All constructor arguments are null when it is built only to list its blocks.
/// </summary>
public abstract class Robot
{
    public GameObject componenteGrafico;
    public Punto posicion = new Punto(1, 1);
    // Degrees about y, as the model's rotation; 90 faces +x.
    public int angulo = 90;

    private Mapa mapa;
    private GameObject robotMovimientoHelper;
    private GameObject prefabInstruccion;
    private GameObject prefabCondicion;
    private GameObject instruccionesUI;

    protected Robot(Mapa mapa, GameObject robotMovimientoHelper, GameObject prefabInstruccion, GameObject prefabCondicion, GameObject instruccionesUI)
    {
        this.mapa = mapa;
        this.robotMovimientoHelper = robotMovimientoHelper;
        this.prefabInstruccion = prefabInstruccion;
        this.prefabCondicion = prefabCondicion;
        this.instruccionesUI = instruccionesUI;
    }

    public Mapa getMapa()
    {
        return this.mapa;
    }

    public Punto getRobotSiguienteCasillero()
    {
        double radianes = angulo * Math.PI / 180;
        return new Punto(posicion.x + (int) Math.Round(Math.Sin(radianes)),
            posicion.y + (int) Math.Round(Math.Cos(radianes)));
    }

    // mover aims at the square ahead, so the pose changes after it.
    public void avanzar()
    {
        robotMovimientoHelper.GetComponent<RobotMovimientoHelper>().mover(this);
        posicion = getRobotSiguienteCasillero();
    }

    public void girarIzquierda()
    {
        robotMovimientoHelper.GetComponent<RobotMovimientoHelper>().girarIzquierda(this);
        angulo = (angulo + 270) % 360;
    }

    public void girarDerecha()
    {
        robotMovimientoHelper.GetComponent<RobotMovimientoHelper>().girarDerecha(this);
        angulo = (angulo + 90) % 360;
    }

    public List<Instruccion> getInstruccionesDisponibles()
    {
        return new List<Instruccion>
        {
            new Instruccion("INSTRUCCION_AVANZAR", "avanzar", prefabInstruccion, instruccionesUI),
            new Instruccion("INSTRUCCION_GIRAR_IZQUIERDA", "girarIzquierda", prefabInstruccion, instruccionesUI),
            new Instruccion("INSTRUCCION_GIRAR_DERECHA", "girarDerecha", prefabInstruccion, instruccionesUI)
        };
    }

    public List<Instruccion> getInstruccionesEspeciales()
    {
        return new List<Instruccion>();
    }

    public List<Condicion> getCondicionesEspeciales()
    {
        return new List<Condicion>();
    }
}
