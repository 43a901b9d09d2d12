/*
 * Per-language fill methods like the other InitI18n classes; each adds no entries.
 */
using System.Collections.Generic;

public static class InitI18nCinematicas {

	public static void en(Dictionary<string, string> d) {
	}

	public static void es_int(Dictionary<string, string> d) {
	}

	public static void es_arg(Dictionary<string, string> d) {
	}
}
