using UnityEngine;

/// <summary>
/// Logs the vertical bounds of this RectTransform at startup.
/// </summary>
public class Prueba : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Limite inferior: " + transform.position.y);
        Debug.Log("Limite superior: " + (transform.position.y + ((RectTransform) transform).rect.height));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
