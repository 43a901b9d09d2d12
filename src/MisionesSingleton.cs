/*
 * Defines the mission record and a shared map of missions by int id, with a flag for whether that
 * map has been filled.
 */
using System.Collections.Generic;
using UnityEngine;

public struct Dialogo {
}

public struct Pregunta {
}

public struct Mision {
	public string nombre;
	public string descripcion;
	public List<Dialogo> dialogosMisionNoTomada;
	public List<Dialogo> dialogosMisionTomadaSinObjetivo;
	public List<Dialogo> dialogosPrePreguntas;
	public List<Pregunta> preguntas;
	public List<Dialogo> dialogosPostPreguntasExitosas;
	public List<Dialogo> dialogosPostPreguntasFallidas;
	public List<Dialogo> dialogosMisionFinalizada;

	/// <summary>
	/// Only this constructor creates the lists; default(Mision) or new Mision() leaves them null.
	/// </summary>
	public Mision(string nom, string desc){
		nombre = nom;
		descripcion = desc;
		dialogosMisionNoTomada = new List<Dialogo>();
		preguntas = new List<Pregunta>();
		dialogosMisionTomadaSinObjetivo = new List<Dialogo>();
		dialogosPrePreguntas = new List<Dialogo>();
		dialogosPostPreguntasExitosas = new List<Dialogo>();
		dialogosPostPreguntasFallidas = new List<Dialogo>();
		dialogosMisionFinalizada = new List<Dialogo>();
	}
}

public class MisionesSingleton : Singleton<MisionesSingleton> {
	
	protected MisionesSingleton() {} // guarantee this will be always a singleton only - can't use the constructor!

	/// <summary>
	/// Mision is a struct, so reading an entry returns a copy. Changes to its fields must be stored
	/// back, while its lists are shared references.
	/// </summary>
	public Dictionary<int, Mision> misiones = new Dictionary<int, Mision>();
	public bool inicializadas = false;
}
