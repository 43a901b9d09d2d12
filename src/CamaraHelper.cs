using UnityEngine;

/// <summary>
/// Switches between the main camera and the robot's, and drives the main camera's CamaraModel
/// with the mouse wheel and the right button.
/// </summary>
public class CamaraHelper : MonoBehaviour
{
    public GameObject camaraPrincipal;

    private GameObject camaraRobot;

    public void activarCamaraPrincipal()
    {
        camaraPrincipal.SetActive(true);
        if (camaraRobot != null)
        {
            camaraRobot.SetActive(false);
        }
    }

    public void setCamaraRobot(GameObject camara)
    {
        camaraRobot = camara;
        if (camaraPrincipal.activeSelf)
        {
            camaraRobot.SetActive(false);
        }
    }

    public void activarCamaraRobot()
    {
        camaraRobot.SetActive(true);
        camaraPrincipal.SetActive(false);
    }

    void Update()
    {
        CamaraModel camaraModel = camaraPrincipal.GetComponent<CamaraModel>();
        camaraModel.vistaAerea(Input.GetAxis("Mouse ScrollWheel"));
        if (Input.GetMouseButtonDown(1))
        {
            camaraModel.posicionInicial = Input.mousePosition;
        }
        else if (Input.GetMouseButton(1))
        {
            camaraModel.rotar(Input.mousePosition);
        }
    }
}
