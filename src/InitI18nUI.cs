/*
 * Adds the six UI texts for one language to the given dictionary: two messages for the
 * custom-levels search menu and four notifications about saving, fetching progress and the server.
 * Each method adds the same keys, and Dictionary.Add throws on a key already present.
 */
using System.Collections.Generic;

public static class InitI18nUI {

	public static void en(Dictionary<string, string> d) {
		d.Add("MENU_PERSONALIZADOS_BUSCADOR_ERROR", "The custom levels could not be loaded. Please try again later.");
		// Unlike NOTIFICACION_SERVIDOR_NO_RESPONDE, this one also asks the player to check the
		// connection.
		d.Add("MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA", "The server is not responding. Check your connection and try again.");
		d.Add("NOTIFICACION_ERROR_GUARDAR", "Your progress could not be saved.");
		d.Add("NOTIFICACION_ERROR_OBTENER_PROGRESO", "Your progress could not be retrieved.");
		d.Add("NOTIFICACION_JUEGO_GUARDADO", "Game saved.");
		d.Add("NOTIFICACION_SERVIDOR_NO_RESPONDE", "The server is not responding. Please try again later.");
	}

	/// <summary>
	/// Spanish with tú forms (Inténtalo, Revisa).
	/// </summary>
	public static void es_int(Dictionary<string, string> d) {
		d.Add("MENU_PERSONALIZADOS_BUSCADOR_ERROR", "No se pudieron cargar los escenarios personalizados. Inténtalo más tarde.");
		d.Add("MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA", "El servidor no responde. Revisa tu conexión e inténtalo de nuevo.");
		d.Add("NOTIFICACION_ERROR_GUARDAR", "No se pudo guardar tu progreso.");
		d.Add("NOTIFICACION_ERROR_OBTENER_PROGRESO", "No se pudo obtener tu progreso.");
		d.Add("NOTIFICACION_JUEGO_GUARDADO", "Juego guardado.");
		d.Add("NOTIFICACION_SERVIDOR_NO_RESPONDE", "El servidor no responde. Inténtalo más tarde.");
	}

	/// <summary>
	/// Differs from es_int only in the two search-menu messages and
	/// NOTIFICACION_SERVIDOR_NO_RESPONDE, which use voseo (Intentá, Revisá, volvé); the other three
	/// texts match.
	/// </summary>
	public static void es_arg(Dictionary<string, string> d) {
		d.Add("MENU_PERSONALIZADOS_BUSCADOR_ERROR", "No se pudieron cargar los escenarios personalizados. Intentá más tarde.");
		d.Add("MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA", "El servidor no responde. Revisá tu conexión y volvé a intentar.");
		d.Add("NOTIFICACION_ERROR_GUARDAR", "No se pudo guardar tu progreso.");
		d.Add("NOTIFICACION_ERROR_OBTENER_PROGRESO", "No se pudo obtener tu progreso.");
		d.Add("NOTIFICACION_JUEGO_GUARDADO", "Juego guardado.");
		d.Add("NOTIFICACION_SERVIDOR_NO_RESPONDE", "El servidor no responde. Intentá más tarde.");
	}
}
