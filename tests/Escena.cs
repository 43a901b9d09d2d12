/*
 * Serves as the base for every test class. The constructor and Dispose both reset Host, so each
 * test starts from an empty scene and leaves one behind. The assembly attribute runs tests one at
 * a time because that scene and the singletons are shared. The helpers create named, optionally
 * parented objects, attach components and build pointer events.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty scene and builds its objects as the scene holds them.
/// </summary>
public abstract class Escena : IDisposable
{
    protected Escena()
    {
        Host.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    protected static GameObject Objeto(string nombre, GameObject padre = null, string tag = "Untagged")
    {
        var objeto = new GameObject(nombre) { tag = tag };
        if (padre != null)
        {
            objeto.transform.SetParent(padre.transform);
        }
        return objeto;
    }

    protected static T Con<T>(string nombre, GameObject padre = null) where T : Component
    {
        return Objeto(nombre, padre).AddComponent<T>();
    }

    /// <summary>
    /// The pointer carries the dragged object in pointerDrag and only a vertical position, which
    /// the block tests compare against their layout.
    /// </summary>
    protected static PointerEventData Puntero(GameObject arrastrado = null, float y = 0)
    {
        return new PointerEventData { pointerDrag = arrastrado, position = new Vector2(0, y) };
    }
}
