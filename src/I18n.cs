/*
 * Keeps every localized string and sprite in per-language tables and returns entries for the
 * language stored in DataSingleton.idioma. Awake builds both tables, so lookups work only after
 * this component has awoken or init has been called. setIdioma changes the stored code and raises
 * CAMBIO_IDIOMA so that listeners such as I18nSprite reload their content.
 */
using System.Collections.Generic;
using UnityEngine;

public class I18n : Singleton<I18n> {	
	protected I18n() {} // guarantee this will be always a singleton only - can't use the constructor!

	/// <summary>
	/// The outer key is the language code ("en", "es_int" or "es_arg"), and the inner key is the
	/// string key.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> strings;
	private Dictionary<string, string> strings_en;
    private Dictionary<string, string> strings_es_int;
    private Dictionary<string, string> strings_es_arg;

	private Dictionary<string, Dictionary<string, Sprite>> sprites;
	private Dictionary<string, Sprite> sprites_en;
    private Dictionary<string, Sprite> sprites_es_int;
    private Dictionary<string, Sprite> sprites_es_arg;

    /// <summary>
    /// The code is not checked; a value that is not one of the three table keys makes later lookups
    /// throw KeyNotFoundException.
    /// </summary>
    public void setIdioma(string idiomaSeleccionado) {
		Singleton<DataSingleton>.Instance.idioma = idiomaSeleccionado;
		Singleton<EventManager>.Instance.TriggerEvent(EventManager.Events.CAMBIO_IDIOMA);
	}

	public string getString(string stringKey) {
		return strings[Singleton<DataSingleton>.Instance.idioma][stringKey];
	}

	/// <summary>
	/// Each language table is filled by the same four initializers, in the same order.
	/// </summary>
	private void initStrings() {

		strings_en = new Dictionary<string, string>();
		InitI18nPlanetas.en(strings_en);
		InitI18nEscenarios.en(strings_en);
		InitI18nUI.en(strings_en);
		InitI18nCinematicas.en(strings_en);

		strings_es_int = new Dictionary<string, string>();
		InitI18nPlanetas.es_int(strings_es_int);
		InitI18nEscenarios.es_int(strings_es_int);
		InitI18nUI.es_int(strings_es_int);
		InitI18nCinematicas.es_int(strings_es_int);

		strings_es_arg = new Dictionary<string, string>();
		InitI18nPlanetas.es_arg(strings_es_arg);
		InitI18nEscenarios.es_arg(strings_es_arg);
		InitI18nUI.es_arg(strings_es_arg);
		InitI18nCinematicas.es_arg(strings_es_arg);

		strings = new Dictionary<string, Dictionary<string, string>>();
		strings.Add("en", strings_en);
		strings.Add("es_int", strings_es_int);
		strings.Add("es_arg", strings_es_arg);
	}

	public Sprite getSprite(string spriteKey) {
		return sprites[Singleton<DataSingleton>.Instance.idioma][spriteKey];
	}

	private void initSprites() {
		sprites_en = new Dictionary<string, Sprite>();
		InitI18nSprites.en(sprites_en);
		sprites_es_int = new Dictionary<string, Sprite>();
		InitI18nSprites.es_int(sprites_es_int);
		sprites_es_arg = new Dictionary<string, Sprite>();
		InitI18nSprites.es_arg(sprites_es_arg);

		sprites = new Dictionary<string, Dictionary<string, Sprite>>();
		sprites.Add("en", sprites_en);
		sprites.Add("es_int", sprites_es_int);
		sprites.Add("es_arg", sprites_es_arg);
	}

	void Awake() {
		init();
	}

	/// <summary>
	/// Calling this again replaces all tables with newly built ones.
	/// </summary>
	public void init() {
		initStrings();
		initSprites();
	}
}
