/*
 * Moves the attached camera in fixed steps. Vertical steps raise and tilt it together, and
 * horizontal steps orbit it by comparing each mouse x position with the last one stored.
 */
using UnityEngine;

public class CamaraModel : MonoBehaviour
{
    [HideInInspector]
    public Vector3 centroRotacion;
    public bool permitirRotacion;
    public bool permitirVistaAerea;
    [HideInInspector]
    public Vector3 posicionInicial;

    /// <summary>
    /// Vertical step counter, kept within 0..5. Each step pairs a 0.8 unit move with a 6 degree
    /// tilt, so five steps up add 4 units and 30 degrees.
    /// </summary>
    private int verticalMin = 0;
    private int verticalAct = 0;
    private int verticalMax = 5;

    public void vistaAerea(float inputAxis)
    {
        if (permitirVistaAerea)
        {
            // Going down moves before rotating, and going up rotates before moving. Because
            // Translate works in local space, each down step exactly undoes the matching up step.
            if (inputAxis < 0 && verticalAct > verticalMin)
            {
                verticalAct--;
                transform.Translate(new Vector3(0, -0.8f, 0));
                transform.Rotate(new Vector3(-6, 0, 0));
            } else if (inputAxis > 0 && verticalAct < verticalMax)
            {
                verticalAct++;
                transform.Rotate(new Vector3(6, 0, 0));
                transform.Translate(new Vector3(0, 0.8f, 0));
            }
        }
    }

    public void rotar(Vector3 mousePosition)
    {
        if (permitirRotacion)
        {
            // Any change in x orbits the camera 5 degrees about the vertical axis through
            // centroRotacion, however far the mouse moved. posicionInicial is read as the previous
            // mouse position, so it needs a starting value.
            if (posicionInicial.x > mousePosition.x)
            {
                posicionInicial = mousePosition;
                transform.RotateAround(centroRotacion, new Vector3(0, 1, 0), -5);
            }
            else if (posicionInicial.x < mousePosition.x)
            {
                posicionInicial = mousePosition;
                transform.RotateAround(centroRotacion, new Vector3(0, 1, 0), 5);
            }
        }
    }
}
