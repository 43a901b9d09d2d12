/*
 * Holds the player's session and save state in one shared instance: login data and bearer token,
 * profile fields, four bool flags, progress maps, custom-scenario scores, language code and last
 * position. Other code reads and writes these fields directly, and EndpointsSingleton posts them
 * and stores each bearer the server returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataSingleton : Singleton<DataSingleton> {

	protected DataSingleton() {} // guarantee this will be always a singleton only - can't use the constructor!

	/// <summary>
	/// Each key in these maps is posted unchanged as a form field name when regular progress is
	/// saved.
	/// </summary>
	public Dictionary<string, int> progresoEscenarios = new Dictionary<string, int>();
	public Dictionary<string, int> progresoMisiones = new Dictionary<string, int>();
	public Dictionary<string, int> progresoCinematicas = new Dictionary<string, int>();
	public Dictionary<string, int> progresoPlanetas = new Dictionary<string, int>();
	public string bearer;
	public string usuario;
	public string contraseña;
	public int id;
	public string nombre;
	public string apellido;
	public int dia;
	public int mes;
	public int año;
	public string institucion;
	public string robotConseguido = string.Empty;
	public bool tieneExplorador;
	public bool tieneLaserbot;
	public bool tieneDrone;
	public bool tienePerrobot;
	public int progresoEscenarioCustomE;
	public int progresoEscenarioCustomL;
	public int progresoEscenarioCustomD;
	public int progresoEscenarioCustomP;
	public string idioma = "es_arg";
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
	public int planet;
	public bool spawnearEnNave;
	public bool modoOffline;
}
