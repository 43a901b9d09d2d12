/*
 * Animates the selected robot's model one step at a time: mover, girarIzquierda and girarDerecha
 * record start and end values plus the start time, and Update interpolates toward them each frame
 * until the end is reached. The shared speed, read from the slider by setVelocidad, sets how fast
 * both kinds of motion run. crearModelo swaps in a new model for the chosen robot and volver snaps
 * it back to the start tile, both through robotSeleccionadoUI, which later moves act on.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotMovimientoHelper : MonoBehaviour
{
    public GameObject prefabRobotExplorador;
    public GameObject prefabRobotLaserbot;
    public GameObject prefabRobotDrone;
    public GameObject prefabRobotPerrobot;
    public GameObject mapaHelper;
    public GameObject camaraHelper;
    public GameObject sliderVelocidad;
    public GameObject robotSeleccionadoUI;
    public GameObject padreMapa;
    private Vector3 startMarker;
    private Vector3 endMarker;
    private Quaternion fromAngle;
    private Quaternion toAngle;
    /// <summary>
    /// Units per second for moves and, with journeyLength 1, quarter turns per second; 5 until
    /// setVelocidad reads the slider.
    /// </summary>
    private float speed = 5.0f;
    private float startTime;
    private float journeyLength;
    /// <summary>
    /// Update checks avanzando first, so a turn requested during a move only animates after the
    /// move ends.
    /// </summary>
    private bool avanzando;
    private bool girando;
    /// <summary>
    /// Robot whose Animator flag Update clears when the motion ends.
    /// </summary>
    private Robot robotEnMovimiento;

    private void animarMovimiento(Robot robot)
    {
        // Drones never get the mover flag, either here or when Update stops the motion.
        if (!(robot is RobotDrone))
        {
            robot.componenteGrafico.GetComponent<Animator>().SetBool("mover", true);
        }

        robotEnMovimiento = robot;
    }
    
    public void mover(Robot robot)
    {
        animarMovimiento(robot);
        startTime = Time.time;
        startMarker = robotSeleccionadoUI.transform.position;
        // The target takes x and z from the next tile's graphic but keeps the robot's own height,
        // so the model slides flat across the board.
        endMarker =
            new Vector3(robot.getMapa().getCasilleros()[robot.getRobotSiguienteCasillero()].componenteGrafico.transform.position.x,
                robot.componenteGrafico.transform.position.y,
                robot.getMapa().getCasilleros()[robot.getRobotSiguienteCasillero()].componenteGrafico.transform.position.z);
        journeyLength = Vector3.Distance(startMarker, endMarker);
        avanzando = true;
    }
    
    public void girarIzquierda(Robot robot)
    {
        animarMovimiento(robot);
        fromAngle = robotSeleccionadoUI.transform.rotation;
        // Turning left subtracts 90 degrees of yaw and girarDerecha adds them; only the y axis is
        // kept, so any tilt is dropped.
        toAngle = Quaternion.Euler(0f,robotSeleccionadoUI.transform.rotation.eulerAngles.y - 90f,0f);
        startTime = Time.time;
        // A unit journey makes the fraction equal elapsed time times speed: at speed 5 a quarter
        // turn lasts 0.2 seconds.
        journeyLength = 1;
        girando = true;
    }
    
    public void girarDerecha(Robot robot)
    {
        animarMovimiento(robot);
        fromAngle = robotSeleccionadoUI.transform.rotation;
        toAngle = Quaternion.Euler(0f,robotSeleccionadoUI.transform.rotation.eulerAngles.y + 90f,0f);
        startTime = Time.time;
        journeyLength = 1;
        girando = true;
    }

    public void setVelocidad()
    {
        speed = sliderVelocidad.GetComponent<Slider>().value;
    }

    public float getVelocidad()
    {
        return speed;
    }
    
    public void volver(Robot robot)
    {
        // Placed at once with no animation on tile (1, 1), facing 90 degrees, and the robot's own
        // posicion and angulo are set to match.
        robotSeleccionadoUI.transform.position = new Vector3(robot.getMapa().getCasilleros()[new Punto(1, 1)].componenteGrafico.transform.position.x,
            robot.componenteGrafico.transform.position.y,
            robot.getMapa().getCasilleros()[new Punto(1, 1)].componenteGrafico.transform.position.z);
        robotSeleccionadoUI.transform.rotation = Quaternion.Euler(0f,90f,0f);
        robot.posicion = new Punto(1, 1);
        robot.angulo = 90;
    }
    
    public void crearModelo(Robot robot)
    {
        // The old model is destroyed before one is built for the new robot; the Perrobot prefab is
        // the fallback for any robot that is not an Explorador, Laserbot or Drone.
        Destroy(robotSeleccionadoUI);
        GameObject robotClone;
        float posicionEnY = 0.3f;
        
        if (robot is RobotExplorador)
        {
            robotClone = Instantiate(prefabRobotExplorador, new Vector3(1, 0.3f, 1), Quaternion.Euler(0,90,0));
        }
        else if (robot is RobotLaserbot)
        {
            robotClone = Instantiate(prefabRobotLaserbot, new Vector3(1, 0.7f, 1), Quaternion.Euler(0,90,0));
            posicionEnY = 0.7f;
        }
        else if (robot is RobotDrone)
        {
            robotClone = Instantiate(prefabRobotDrone, new Vector3(1, 0.3f, 1), Quaternion.Euler(0,90,0));
            // The height passed to Instantiate is overwritten below, so posicionEnY is the one
            // that counts and a drone ends at height 1.
            posicionEnY = 1f;
        }
        else
        {
            robotClone = Instantiate(prefabRobotPerrobot, new Vector3(1, 0.37f, 1), Quaternion.Euler(0,90,0));
            posicionEnY = 0.37f;
        }

        robot.componenteGrafico = robotClone;
        robotClone.transform.SetParent(padreMapa.transform);
        robotClone.transform.position = new Vector3(robot.getMapa().getCasilleros()[new Punto(1, 1)].componenteGrafico.transform.position.x,
            posicionEnY,
            robot.getMapa().getCasilleros()[new Punto(1, 1)].componenteGrafico.transform.position.z);
        camaraHelper.GetComponent<CamaraHelper>().activarCamaraPrincipal();
        // The prefab must have a child named camara for the robot camera.
        camaraHelper.GetComponent<CamaraHelper>().setCamaraRobot(robotClone.transform.Find("camara").gameObject);
        // Later mover and girar calls animate this new model.
        robotSeleccionadoUI = robotClone;
        
    }
    
    void Update()
    {
        if (avanzando) {
            // Distance moved equals elapsed time times speed..
            float distCovered = (Time.time - startTime) * speed;

            // Fraction of journey completed equals current distance divided by total distance.
            float fractionOfJourney = distCovered / journeyLength;

            // Set our position as a fraction of the distance between the markers.
            robotSeleccionadoUI.transform.position = Vector3.Lerp(startMarker, endMarker, fractionOfJourney);

            // Vector3.Lerp clamps the fraction to 1, so once time passes the journey the position
            // equals endMarker exactly and the move ends. Example: a distance of 1 at speed 5 ends
            // after 0.2 seconds.
            if (robotSeleccionadoUI.transform.position == endMarker)
            {
                avanzando = false;
                if (!(robotEnMovimiento is RobotDrone))
                {
                    robotEnMovimiento.componenteGrafico.GetComponent<Animator>().SetBool("mover", false);
                }
            }
        }
        else if (girando)
        {
            // Distance moved equals elapsed time times speed..
            float distCovered = (Time.time - startTime) * speed;

            // Fraction of journey completed equals current distance divided by total distance.
            float fractionOfJourney = distCovered / journeyLength;

            // Set our rotation as a fraction of the way between the angles.
            robotSeleccionadoUI.transform.rotation = Quaternion.Lerp(fromAngle, toAngle, fractionOfJourney);

            // Quaternion.Lerp also clamps, and Unity's quaternion equality allows a small
            // tolerance, so the turn ends once the fraction reaches 1.
            if (robotSeleccionadoUI.transform.rotation == toAngle)
            {
                girando = false;
                if (!(robotEnMovimiento is RobotDrone))
                {
                    robotEnMovimiento.componenteGrafico.GetComponent<Animator>().SetBool("mover", false);
                }
            }
        }
    }
}
