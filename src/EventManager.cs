/*
 * Keeps one UnityEvent per value of Events, created the first time StartListening is called for
 * it. TriggerEvent invokes every listener registered for that event, and events with no listeners
 * are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : Singleton<EventManager>
{
    // Lista de eventos
    public enum Events
    {
        CAMBIO_IDIOMA,
        GUARDAR_LOCAL,
        CARGAR_LOCAL,
        CARGAR_LOCAL_LISTO
    }
    
    Dictionary <Events, UnityEvent> eventDictionary = new Dictionary<Events, UnityEvent>();

    public void StartListening (Events eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            eventDictionary.Add(eventName, thisEvent);
        }
    }

    public void StopListening (Events eventName, UnityAction listener)
    {
        // Unity's overloaded == makes a destroyed object compare equal to null, so this check
        // catches it.
        if (this == null)
        {
            return; // Los singleton pueden ser destruidos al cerrar la aplicacion
        }
        UnityEvent thisEvent = null;
        // Removing from an event that was never registered does nothing. An event's empty
        // UnityEvent stays in the dictionary after its last listener is removed.
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public void TriggerEvent (Events eventName)
    {
        UnityEvent thisEvent = null;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
