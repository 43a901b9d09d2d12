/*
 * Fills a string dictionary with the instruction and robot texts for one language; en, es_int and
 * es_arg each add the same fifteen keys. The three INSTRUCCION_ keys are the names
 * Robot.getInstruccionesDisponibles gives its blocks, and each robot class's static getters read
 * its NOMBRE, DESCRIPCION and DONDE_SE_CONSIGUE keys through I18n. Dictionary.Add throws on a key
 * already present, so a dictionary must not get two of these methods, or one of them twice.
 */
using System.Collections.Generic;

public static class InitI18nEscenarios {

	/// <summary>
	/// Adds the same fifteen keys as es_int and es_arg, in the same order.
	/// </summary>
	public static void en(Dictionary<string, string> d) {
		d.Add("INSTRUCCION_AVANZAR", "Move forward");
		d.Add("INSTRUCCION_GIRAR_IZQUIERDA", "Turn left");
		d.Add("INSTRUCCION_GIRAR_DERECHA", "Turn right");
		// Then three keys per robot, in the order Explorador, Laserbot, Drone, Perrobot.
		d.Add("ROBOT_EXPLORADOR_NOMBRE", "Explorer");
		d.Add("ROBOT_EXPLORADOR_DESCRIPCION", "Digs and explores the ground. With it you can travel across any planet.");
		d.Add("ROBOT_EXPLORADOR_DONDE_SE_CONSIGUE", "You have it from the start.");
		d.Add("ROBOT_LASERBOT_NOMBRE", "Laserbot");
		d.Add("ROBOT_LASERBOT_DESCRIPCION", "Cuts through obstacles with its laser. With it you can open new paths.");
		d.Add("ROBOT_LASERBOT_DONDE_SE_CONSIGUE", "You get it by completing the first planet.");
		d.Add("ROBOT_DRONE_NOMBRE", "Drone");
		d.Add("ROBOT_DRONE_DESCRIPCION", "Flies over walls and water. With it you can reach any square.");
		d.Add("ROBOT_DRONE_DONDE_SE_CONSIGUE", "You get it by completing the second planet.");
		d.Add("ROBOT_PERROBOT_NOMBRE", "Dogbot");
		d.Add("ROBOT_PERROBOT_DESCRIPCION", "A robot dog that sniffs out hidden things. With it you can find what others miss.");
		d.Add("ROBOT_PERROBOT_DONDE_SE_CONSIGUE", "You get it by completing the third planet.");
	}

	/// <summary>
	/// Spanish with tú verb forms (puedes, tienes, consigues).
	/// </summary>
	public static void es_int(Dictionary<string, string> d) {
		d.Add("INSTRUCCION_AVANZAR", "Avanzar");
		d.Add("INSTRUCCION_GIRAR_IZQUIERDA", "Girar a la izquierda");
		d.Add("INSTRUCCION_GIRAR_DERECHA", "Girar a la derecha");
		d.Add("ROBOT_EXPLORADOR_NOMBRE", "Explorador");
		d.Add("ROBOT_EXPLORADOR_DESCRIPCION", "Excava y explora el terreno. Con él puedes recorrer cualquier planeta.");
		d.Add("ROBOT_EXPLORADOR_DONDE_SE_CONSIGUE", "Lo tienes desde el comienzo.");
		// Laserbot keeps the same name in every language; the explorer, drone and dog robot names
		// change.
		d.Add("ROBOT_LASERBOT_NOMBRE", "Laserbot");
		d.Add("ROBOT_LASERBOT_DESCRIPCION", "Corta obstáculos con su láser. Con él puedes abrir nuevos caminos.");
		d.Add("ROBOT_LASERBOT_DONDE_SE_CONSIGUE", "Lo consigues al completar el primer planeta.");
		d.Add("ROBOT_DRONE_NOMBRE", "Dron");
		d.Add("ROBOT_DRONE_DESCRIPCION", "Vuela por encima de muros y agua. Con él puedes llegar a cualquier casillero.");
		d.Add("ROBOT_DRONE_DONDE_SE_CONSIGUE", "Lo consigues al completar el segundo planeta.");
		d.Add("ROBOT_PERROBOT_NOMBRE", "Perrobot");
		d.Add("ROBOT_PERROBOT_DESCRIPCION", "Un perro robot que olfatea cosas escondidas. Con él puedes encontrar lo que otros no ven.");
		d.Add("ROBOT_PERROBOT_DONDE_SE_CONSIGUE", "Lo consigues al completar el tercer planeta.");
	}

	/// <summary>
	/// Same as es_int except for voseo verb forms (podés, tenés, conseguís); the instruction texts
	/// and robot names match.
	/// </summary>
	public static void es_arg(Dictionary<string, string> d) {
		d.Add("INSTRUCCION_AVANZAR", "Avanzar");
		d.Add("INSTRUCCION_GIRAR_IZQUIERDA", "Girar a la izquierda");
		d.Add("INSTRUCCION_GIRAR_DERECHA", "Girar a la derecha");
		d.Add("ROBOT_EXPLORADOR_NOMBRE", "Explorador");
		d.Add("ROBOT_EXPLORADOR_DESCRIPCION", "Excava y explora el terreno. Con él podés recorrer cualquier planeta.");
		d.Add("ROBOT_EXPLORADOR_DONDE_SE_CONSIGUE", "Lo tenés desde el comienzo.");
		d.Add("ROBOT_LASERBOT_NOMBRE", "Laserbot");
		d.Add("ROBOT_LASERBOT_DESCRIPCION", "Corta obstáculos con su láser. Con él podés abrir nuevos caminos.");
		d.Add("ROBOT_LASERBOT_DONDE_SE_CONSIGUE", "Lo conseguís al completar el primer planeta.");
		d.Add("ROBOT_DRONE_NOMBRE", "Dron");
		d.Add("ROBOT_DRONE_DESCRIPCION", "Vuela por encima de muros y agua. Con él podés llegar a cualquier casillero.");
		d.Add("ROBOT_DRONE_DONDE_SE_CONSIGUE", "Lo conseguís al completar el segundo planeta.");
		d.Add("ROBOT_PERROBOT_NOMBRE", "Perrobot");
		d.Add("ROBOT_PERROBOT_DESCRIPCION", "Un perro robot que olfatea cosas escondidas. Con él podés encontrar lo que otros no ven.");
		d.Add("ROBOT_PERROBOT_DONDE_SE_CONSIGUE", "Lo conseguís al completar el tercer planeta.");
	}
}
