/*
 * Drives the robot choice panel: inicializar takes the robots the player owns, hides their
 * padlocks and shows the Explorador entry. cambiarDatos handles a click on one of the four entries
 * by key, moving the highlight, the name, description and how-to-obtain texts, the picture and the
 * listed instructions to that robot. A click on an owned robot also makes it robotSeleccionado,
 * while an unowned one only fills robotClickeado with a placeholder so its details can still be
 * shown. agregarInstruccion fills the panel with display-only copies of instruction and condition
 * blocks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RobotSeleccionHelper : MonoBehaviour
{
    public GameObject imagenRobotExplorador;
    public GameObject imagenRobotLaserbot;
    public GameObject imagenRobotDrone;
    public GameObject imagenRobotPerrobot;
    public GameObject prefabInstruccion;
    public GameObject prefabCondicion;
    public GameObject instruccionesPanelUI;
    public GameObject panelEleccionDeRobot;
    public GameObject textoNombre;
    public GameObject textoDescripcion;
    public GameObject textoDondeSeConsigue;
    public GameObject CandadoExplorador;
    public GameObject CandadoLaserbot;
    public GameObject CandadoDrone;
    public GameObject CandadoPerrobot;
    public GameObject hightlightExplorador;
    public GameObject hightlightLaserbot;
    public GameObject hightlightDrone;
    public GameObject hightlightPerrobot;
    
    /// <summary>
    /// Robot whose details the panel shows; may be a placeholder built with null arguments for a
    /// robot not in robotsDisponibles.
    /// </summary>
    public Robot robotClickeado;
    /// <summary>
    /// Owned robot currently chosen; it only ever takes robots from robotsDisponibles.
    /// </summary>
    public Robot robotSeleccionado;
    private List<Robot> robotsDisponibles;

    public void abrirPanelDeEleccionDeRobot()
    {
        panelEleccionDeRobot.SetActive(true);
    }

    public void cerrarPanelDeEleccionDeRobot()
    {
        panelEleccionDeRobot.SetActive(false);
    }

    /// <summary>
    /// The last robot in the list becomes the default selection, but the panel opens on the
    /// Explorador entry, which selects the Explorador when it is in the list.
    /// </summary>
    public void inicializar(List<Robot> robotsDisponiblesP)
    {
        robotsDisponibles = robotsDisponiblesP;
        // Last() throws InvalidOperationException on an empty list, so at least one robot must be
        // passed.
        robotSeleccionado = robotsDisponibles.Last();
        cambiarDatos("explorador");
        // Each owned type hides its padlock; padlocks of types not in the list are left as they
        // are.
        foreach (var robot in robotsDisponibles)
        {
            if (robot is RobotExplorador)
            {
                CandadoExplorador.SetActive(false);
            }
            else if (robot is RobotLaserbot)
            {
                CandadoLaserbot.SetActive(false);
            }
            else if (robot is RobotDrone)
            {
                CandadoDrone.SetActive(false);
            }
            else if (robot is RobotPerrobot)
            {
                CandadoPerrobot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called before one highlight is turned on, so only one entry is marked at a time.
    /// </summary>
    public void ocultarTodosHighlights()
    {
        hightlightExplorador.SetActive(false);
        hightlightLaserbot.SetActive(false);
        hightlightDrone.SetActive(false);
        hightlightPerrobot.SetActive(false);
    }
    
    public void ocultarTodasImagenes()
    {
        imagenRobotExplorador.SetActive(false);
        imagenRobotLaserbot.SetActive(false);
        imagenRobotDrone.SetActive(false);
        imagenRobotPerrobot.SetActive(false);
    }
    
    /// <summary>
    /// Any robot that is not an Explorador, Laserbot or Drone shows the Perrobot picture.
    /// </summary>
    public void cambiarImagen(Robot robot)
    {
        ocultarTodasImagenes();
        
        if (robot is RobotExplorador)
        {
            imagenRobotExplorador.SetActive(true);
        }
        else if (robot is RobotLaserbot)
        {
            imagenRobotLaserbot.SetActive(true);
        }
        else if (robot is RobotDrone)
        {
            imagenRobotDrone.SetActive(true);
        }
        else
        {
            imagenRobotPerrobot.SetActive(true);
        }
    }

    /// <summary>
    /// The key must be explorador, laserbot, drone or perrobot; any other string changes no data
    /// and only rebuilds the picture and instruction list for the previous robotClickeado.
    /// </summary>
    public void cambiarDatos(string tipoRobotClickeado)
    {
        bool encontrado = false;
        switch (tipoRobotClickeado)
        {
            case "explorador":
                // With several robots of one type, the last one in the list wins.
                foreach (var robot in robotsDisponibles)
                {
                    if (robot is RobotExplorador)
                    {
                        encontrado = true;
                        robotSeleccionado = robot;
                        robotClickeado = robot;
                    }
                }
                
                if (!encontrado)
                {
                    // The placeholder feeds the picture and instruction list below, while
                    // robotSeleccionado keeps its previous value.
                    robotClickeado = new RobotExplorador(null, null, null, null, null);
                }
                
                ocultarTodosHighlights();
                hightlightExplorador.SetActive(true);

                textoNombre.GetComponent<Text>().text = RobotExplorador.getNombreStatic();
                textoDescripcion.GetComponent<Text>().text = RobotExplorador.getDescripcion();
                textoDondeSeConsigue.GetComponent<Text>().text = RobotExplorador.getDondeSeConsigue();
                
                break;
            
            case "laserbot":
                foreach (var robot in robotsDisponibles)
                {
                    if (robot is RobotLaserbot)
                    {
                        encontrado = true;
                        robotSeleccionado = robot;
                        robotClickeado = robot;
                    }
                }
                
                if (!encontrado)
                {
                    robotClickeado = new RobotLaserbot(null, null, null, null, null);
                }
                
                ocultarTodosHighlights();
                hightlightLaserbot.SetActive(true);

                textoNombre.GetComponent<Text>().text = RobotLaserbot.getNombreStatic();
                textoDescripcion.GetComponent<Text>().text = RobotLaserbot.getDescripcion();
                textoDondeSeConsigue.GetComponent<Text>().text = RobotLaserbot.getDondeSeConsigue();
                
                break;
            
            case "drone":
                foreach (var robot in robotsDisponibles)
                {
                    if (robot is RobotDrone)
                    {
                        encontrado = true;
                        robotSeleccionado = robot;
                        robotClickeado = robot;
                    }
                }
                
                if (!encontrado)
                {
                    robotClickeado = new RobotDrone(null, null, null, null, null);
                }
                
                ocultarTodosHighlights();
                hightlightDrone.SetActive(true);

                textoNombre.GetComponent<Text>().text = RobotDrone.getNombreStatic();
                textoDescripcion.GetComponent<Text>().text = RobotDrone.getDescripcion();
                textoDondeSeConsigue.GetComponent<Text>().text = RobotDrone.getDondeSeConsigue();
                
                break;
            
            case "perrobot":
                foreach (var robot in robotsDisponibles)
                {
                    if (robot is RobotPerrobot)
                    {
                        encontrado = true;
                        robotSeleccionado = robot;
                        robotClickeado = robot;
                    }
                }
                
                if (!encontrado)
                {
                    robotClickeado = new RobotPerrobot(null, null, null, null, null);
                }

                ocultarTodosHighlights();
                hightlightPerrobot.SetActive(true);

                textoNombre.GetComponent<Text>().text = RobotPerrobot.getNombreStatic();
                textoDescripcion.GetComponent<Text>().text = RobotPerrobot.getDescripcion();
                textoDondeSeConsigue.GetComponent<Text>().text = RobotPerrobot.getDondeSeConsigue();
                
                break;
            
            default:
                break;
        }

        cambiarImagen(robotClickeado);
        
        // Destroy runs at the end of the frame, so the old entries stay under the panel until
        // then, alongside the new ones added below.
        foreach (Transform child in instruccionesPanelUI.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        // The methods are looked up by name on the runtime type, so each robot class needs public
        // parameterless methods with these names returning List<Instruccion>, or List<Condicion>
        // for conditions.
        foreach (Instruccion instruccion in (List<Instruccion>)robotClickeado.GetType()
            .GetMethod("getInstruccionesDisponibles").Invoke(robotClickeado, null))
        {
            agregarInstruccion(instruccion);
        }

        foreach (Instruccion instruccion in (List<Instruccion>)robotClickeado.GetType()
            .GetMethod("getInstruccionesEspeciales").Invoke(robotClickeado, null))
        {
            agregarInstruccion(instruccion);
        }

        // Conditions are listed after all instructions, in the order the robot returns them.
        foreach (Condicion condicion in (List<Condicion>)robotClickeado.GetType()
            .GetMethod("getCondicionesEspeciales").Invoke(robotClickeado, null))
        {
            agregarInstruccion(condicion);
        }
    }
    
    /// <summary>
    /// Only Instruccion and Condicion get an entry; any other Sentencia is ignored.
    /// </summary>
    public void agregarInstruccion(Sentencia sentencia)
    {
        GameObject instruccion;
        
        if (sentencia is Instruccion)
        {
            instruccion = Instantiate(prefabInstruccion,
                transform.position,
                transform.rotation);
            instruccion.transform.SetParent(instruccionesPanelUI.transform);
            // The label is the sentence name translated through I18n, so names act as translation
            // keys.
            instruccion.GetComponentInChildren<Text>().text = I18n.Instance.getString(sentencia.getNombre());

            // Removing Draggable, SentenciaModel and CursorGrab and disabling the Button leaves
            // the entry display-only.
            GameObject.Destroy(instruccion.GetComponent<Draggable>());
            GameObject.Destroy(instruccion.GetComponent<SentenciaModel>());
            GameObject.Destroy(instruccion.GetComponent<CursorGrab>());
            instruccion.GetComponent<Button>().enabled = false;
        }
        else if (sentencia is Condicion)
        {
            instruccion = Instantiate(prefabCondicion,
                transform.position,
                transform.rotation);
            instruccion.transform.SetParent(instruccionesPanelUI.transform);
            instruccion.GetComponentInChildren<Text>().text = I18n.Instance.getString(sentencia.getNombre());

            GameObject.Destroy(instruccion.GetComponent<Draggable>());
            GameObject.Destroy(instruccion.GetComponent<SentenciaModel>());
            GameObject.Destroy(instruccion.GetComponent<CursorGrab>());
            instruccion.GetComponent<Button>().enabled = false;
        }
        else
        {
        }
    }
}
