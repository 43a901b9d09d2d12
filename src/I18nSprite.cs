/*
 * Sets the localized sprite for spriteKey on this object's Image and SpriteRenderer, whichever
 * exist, at Start and again on every language change; the listener is removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class I18nSprite : MonoBehaviour {

	public string spriteKey;

	void Start() {
		setI18nSprite();
		Singleton<EventManager>.Instance.StartListening(EventManager.Events.CAMBIO_IDIOMA, setI18nSprite);
	}

	void OnDestroy() {
		Singleton<EventManager>.Instance.StopListening(EventManager.Events.CAMBIO_IDIOMA, setI18nSprite);
	}

	void setI18nSprite() {
		if (GetComponent<Image>() != null) {
			GetComponent<Image>().sprite = Singleton<I18n>.Instance.getSprite(spriteKey);
		}

		if (GetComponent<SpriteRenderer>() != null) {
			GetComponent<SpriteRenderer>().sprite = Singleton<I18n>.Instance.getSprite(spriteKey);
		}
	}
}
