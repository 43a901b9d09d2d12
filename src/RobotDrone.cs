/*
 * A Robot kind that adds nothing to the base movement and blocks. Its static getters return its
 * name, description and how it is obtained in the current language, read from I18n under the
 * ROBOT_DRONE_ keys that InitI18nEscenarios fills; being static, they need no Robot instance.
 */
using UnityEngine;

public class RobotDrone : Robot
{
    public RobotDrone(Mapa mapa, GameObject robotMovimientoHelper, GameObject prefabInstruccion, GameObject prefabCondicion, GameObject instruccionesUI)
        : base(mapa, robotMovimientoHelper, prefabInstruccion, prefabCondicion, instruccionesUI)
    {
    }

    public static string getNombreStatic()
    {
        return Singleton<I18n>.Instance.getString("ROBOT_DRONE_NOMBRE");
    }

    public static string getDescripcion()
    {
        return Singleton<I18n>.Instance.getString("ROBOT_DRONE_DESCRIPCION");
    }

    public static string getDondeSeConsigue()
    {
        return Singleton<I18n>.Instance.getString("ROBOT_DRONE_DONDE_SE_CONSIGUE");
    }
}
