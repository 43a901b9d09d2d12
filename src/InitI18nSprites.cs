/*
 * Fills the sprite dictionary from Resources/I18n/ plus the language folder, keyed by sprite name;
 * two sprites with one name make Dictionary.Add throw.
 */
using System.Collections.Generic;
using UnityEngine;

public static class InitI18nSprites {

	public static void en(Dictionary<string, Sprite> d) {
		cargar(d, "I18n/en");
	}

	public static void es_int(Dictionary<string, Sprite> d) {
		cargar(d, "I18n/es_int");
	}

	public static void es_arg(Dictionary<string, Sprite> d) {
		cargar(d, "I18n/es_arg");
	}

	private static void cargar(Dictionary<string, Sprite> d, string carpeta) {
		foreach (Sprite sprite in Resources.LoadAll<Sprite>(carpeta)) {
			d.Add(sprite.name, sprite);
		}
	}
}
