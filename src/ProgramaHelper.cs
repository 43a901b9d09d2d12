/*
 * Turns the flat column of blocks under programaUI into a nested Programa, tracks which block is
 * running, and locks or unlocks the editing UI around a run. construirPrograma must run before
 * actualizarPuntoEjecucion, because it stores the block count used for scrolling and clears
 * leftover highlight state. deshabilitarBotones and habilitarBotones mirror each other: one dims
 * and disables the buttons and block dragging and shows the stop button, and the other restores
 * them. parar only raises pararMark, which construirPrograma lowers again at the start of each
 * build.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ProgramaHelper : MonoBehaviour
{
    public GameObject prefabInstruccion;
    public GameObject prefabEstructuraSi;
    public GameObject prefabEstructuraMientras;
    public GameObject prefabEstructuraRepetir;
    public GameObject prefabCondicion;
    public GameObject instruccionesUI;
    public GameObject programaUI;
    public GameObject botonEjecutar;
    public GameObject botonBorrar;
    public GameObject botonCambiarRobot;
    public GameObject scrollbar;
    public GameObject botonTutoriales;
    public GameObject botonBadge;
    public GameObject botonSalir;
    public GameObject botonParar;
    /// <summary>
    /// Raised by parar and lowered by construirPrograma; nothing in this class reads it.
    /// </summary>
    public bool pararMark;

    /// <summary>
    /// Block whose highlight is currently on, so the next call to actualizarPuntoEjecucion can
    /// switch it off.
    /// </summary>
    private GameObject puntoAnterior;
    /// <summary>
    /// Number of blocks in programaUI counted by the last construirPrograma; used only to turn a
    /// block index into a scroll fraction.
    /// </summary>
    private int cantInstrucciones;
    
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children still count under
    /// instruccionesUI for the rest of the current frame.
    /// </summary>
    public void limpiarInstruccionesDisponibles()
    {
        foreach (Transform child in instruccionesUI.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    public void limpiarPrograma()
    {
        foreach (Transform child in programaUI.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Moves the highlight to block number punto, counted from 1, so punto must lie between 1 and
    /// the number of children of programaUI.
    /// </summary>
    public void actualizarPuntoEjecucion(int punto)
    {
        if (puntoAnterior != null)
        {
            puntoAnterior.transform.Find("highlight").gameObject.GetComponent<Image>().enabled = false;

        }

        programaUI.transform.GetChild(punto - 1).Find("highlight").gameObject.GetComponent<Image>().enabled = true;
        puntoAnterior = programaUI.transform.GetChild(punto - 1).gameObject;

        // Scrolls only when the highlighted block's y is below the scroll view's own y plus 30.
        if (programaUI.transform.GetChild(punto - 1).transform.position.y < (programaUI.transform.parent.position.y + 30))
        {
            // The float cast avoids integer division, which would give 0 for 4/10. Example: punto
            // 4 of 10 gives 0.4, and 1 - 0.4 - 0.6 * 0.25 = 0.45, so the view scrolls further down
            // than the plain 0.6.
            float normalizedPosition = (float) punto/cantInstrucciones;
            programaUI.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1 -normalizedPosition - (1-normalizedPosition)*0.25f;
        }
    }

    /// <summary>
    /// Builds the tree with a stack of open structures: Si, Mientras and Repetir blocks are pushed,
    /// each Instruccion goes into the structure on top or into the program when none is open, and
    /// SentenciaFin pops the top structure into its parent. Example: Si, A, Fin, B gives a program
    /// of [Si{A}, B].
    /// </summary>
    public Programa construirPrograma()
    {
        Programa programa = new Programa();
        // A structure is added to its parent only when its SentenciaFin is reached, so it enters
        // the tree with all its children already in place.
        Stack<EstructuraControl> pilaEstructura = new Stack<EstructuraControl>();
        scrollbar.GetComponent<Scrollbar>().value = 1;
        pararMark = false;
        cantInstrucciones = programaUI.transform.childCount;
        // Clears any highlight left on the last block by an earlier run; an empty program has
        // none and gives an empty Programa.
        if (programaUI.transform.childCount > 0)
        {
            programaUI.transform.GetChild(programaUI.transform.childCount - 1).Find("highlight").gameObject.GetComponent<Image>().enabled = false;
        }
        
        foreach (Transform child in programaUI.transform)
        {
            // Each block must carry a SentenciaModel; its type string picks the case, and unknown
            // types fall to default and are skipped.
            switch (child.GetComponent<SentenciaModel>().getTipoSentencia())
            {
                case "Instruccion":
                    Instruccion instruccion = new Instruccion(
                        child.GetComponent<SentenciaModel>().getNombre(),
                        child.GetComponent<SentenciaModel>().getOperacionAsociada(),
                        prefabInstruccion,
                        instruccionesUI);
                    if (pilaEstructura.Count > 0)
                    {
                        pilaEstructura.Peek().agregarSentencia(instruccion);
                    }
                    else
                    {
                        programa.agregarSentencia(instruccion);
                    }

                    break;

                case "EstructuraSi":
                    // The condition comes from the block's child named condicion, which must exist
                    // and carry its own SentenciaModel.
                    EstructuraControl estructuraSi = new EstructuraSi(
                        child.GetComponent<SentenciaModel>().getNombre(),
                        new Condicion(
                            child.Find("condicion").GetComponent<SentenciaModel>().getNombre(),
                            child.Find("condicion").GetComponent<SentenciaModel>().getOperacionAsociada(),
                            prefabCondicion,
                            instruccionesUI),
                        prefabEstructuraSi,
                        instruccionesUI
                    );
                    pilaEstructura.Push(estructuraSi);
                    
                    break;
                
                case "EstructuraMientras":
                    EstructuraControl estructuraMientras = new EstructuraMientras(
                        child.GetComponent<SentenciaModel>().getNombre(),
                        new Condicion(
                            child.Find("condicion").GetComponent<SentenciaModel>().getNombre(),
                            child.Find("condicion").GetComponent<SentenciaModel>().getOperacionAsociada(),
                            prefabCondicion,
                            instruccionesUI),
                        prefabEstructuraMientras,
                        instruccionesUI
                    );
                    pilaEstructura.Push(estructuraMientras);
                    
                    break;
                
                case "EstructuraRepetir":
                    // Repetir reads a repetition count from the same condicion child instead of
                    // building a Condicion.
                    EstructuraControl estructuraRepetir = new EstructuraRepetir(
                        child.GetComponent<SentenciaModel>().getNombre(),
                        child.Find("condicion").GetComponent<SentenciaModel>().getRepeticiones(),
                        prefabEstructuraRepetir,
                        instruccionesUI
                    );
                    pilaEstructura.Push(estructuraRepetir);
                    
                    break;

                case "SentenciaFin":
                    // Expects every SentenciaFin to close an earlier structure; Stack.Pop on an
                    // empty stack throws InvalidOperationException.
                    EstructuraControl estructura = pilaEstructura.Pop();
                    // Nested example: Mientras, Repetir, A, Fin, Fin puts A in Repetir, then
                    // Repetir in Mientras, then Mientras in the program.
                    if (pilaEstructura.Count > 0)
                    {
                        pilaEstructura.Peek().agregarSentencia(estructura);
                    }
                    else
                    {
                        programa.agregarSentencia(estructura);
                    }
                    
                    break;
                
                default:
                    break;
            }
        }
        
        return programa;
    }
    
    /// <summary>
    /// Restores full opacity and clicks on the six buttons, hides the stop button and lets every
    /// block in both panels be dragged again; each child must carry Draggable and CursorGrab.
    /// </summary>
    public void habilitarBotones()
    {
        botonEjecutar.GetComponent<Button>().enabled = true;
        // Color is a struct, so changing c.a does nothing to the Image until the copy is assigned
        // back.
        Color c = botonEjecutar.GetComponent<Image>().color;
        c.a = 1;
        botonEjecutar.GetComponent<Image>().color = c;
        
        botonBorrar.GetComponent<Button>().enabled = true;
        c = botonBorrar.GetComponent<Image>().color;
        c.a = 1;
        botonBorrar.GetComponent<Image>().color = c;
        
        botonCambiarRobot.GetComponent<Button>().enabled = true;
        c = botonCambiarRobot.GetComponent<Image>().color;
        c.a = 1;
        botonCambiarRobot.GetComponent<Image>().color = c;
        
        botonTutoriales.GetComponent<Button>().enabled = true;
        c = botonTutoriales.GetComponent<Image>().color;
        c.a = 1;
        botonTutoriales.GetComponent<Image>().color = c;
        
        botonBadge.GetComponent<Button>().enabled = true;
        c = botonBadge.GetComponent<Image>().color;
        c.a = 1;
        botonBadge.GetComponent<Image>().color = c;
        
        botonSalir.GetComponent<Button>().enabled = true;
        c = botonSalir.GetComponent<Image>().color;
        c.a = 1;
        botonSalir.GetComponent<Image>().color = c;
        
        botonParar.gameObject.SetActive(false);
        
        foreach (Transform child in instruccionesUI.transform)
        {
            child.GetComponent<Draggable>().enabled = true;
            child.GetComponent<CursorGrab>().enabled = true;
        }
        foreach (Transform child in programaUI.transform)
        {
            child.GetComponent<Draggable>().enabled = true;
            child.GetComponent<CursorGrab>().enabled = true;
        }
    }

    /// <summary>
    /// The run-time counterpart of habilitarBotones: buttons drop to 0.2 alpha and stop taking
    /// clicks, botonParar appears, and block dragging is switched off in both panels.
    /// </summary>
    public void deshabilitarBotones()
    {
        botonEjecutar.GetComponent<Button>().enabled = false;
        Color c = botonEjecutar.GetComponent<Image>().color;
        c.a = 0.2f;
        botonEjecutar.GetComponent<Image>().color = c;
        
        botonBorrar.GetComponent<Button>().enabled = false;
        c = botonBorrar.GetComponent<Image>().color;
        c.a = 0.2f;
        botonBorrar.GetComponent<Image>().color = c;
        
        botonCambiarRobot.GetComponent<Button>().enabled = false;
        c = botonCambiarRobot.GetComponent<Image>().color;
        c.a = 0.2f;
        botonCambiarRobot.GetComponent<Image>().color = c;
        
        botonTutoriales.GetComponent<Button>().enabled = false;
        c = botonTutoriales.GetComponent<Image>().color;
        c.a = 0.2f;
        botonTutoriales.GetComponent<Image>().color = c;
        
        botonBadge.GetComponent<Button>().enabled = false;
        c = botonBadge.GetComponent<Image>().color;
        c.a = 0.2f;
        botonBadge.GetComponent<Image>().color = c;
        
        botonSalir.GetComponent<Button>().enabled = false;
        c = botonSalir.GetComponent<Image>().color;
        c.a = 0.2f;
        botonSalir.GetComponent<Image>().color = c;
        
        botonParar.gameObject.SetActive(true);

        foreach (Transform child in instruccionesUI.transform)
        {
            child.GetComponent<Draggable>().enabled = false;
            child.GetComponent<CursorGrab>().enabled = false;
        }
        foreach (Transform child in programaUI.transform)
        {
            child.GetComponent<Draggable>().enabled = false;
            child.GetComponent<CursorGrab>().enabled = false;
        }
    }

    /// <summary>
    /// Only raises pararMark; this class does nothing else to halt a run.
    /// </summary>
    public void parar()
    {
        pararMark = true;
    }
}
