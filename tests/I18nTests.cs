/*
 * Checks language handling. getString returns text for the starting language and for each one set
 * by setIdioma; every change raises CAMBIO_IDIOMA and is stored in DataSingleton. I18nSprite
 * components on an Image and on a SpriteRenderer follow each change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class I18nTests : Escena
{
    [Fact]
    public void GetStringDaElTextoDelIdiomaYSetIdiomaLoCambia()
    {
        var claves = "MENU_PERSONALIZADOS_BUSCADOR_ERROR MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA NOTIFICACION_ERROR_GUARDAR NOTIFICACION_ERROR_OBTENER_PROGRESO NOTIFICACION_JUEGO_GUARDADO NOTIFICACION_SERVIDOR_NO_RESPONDE INSTRUCCION_AVANZAR INSTRUCCION_GIRAR_IZQUIERDA INSTRUCCION_GIRAR_DERECHA".Split(' ')
            .Concat(from r in new[] { "EXPLORADOR", "LASERBOT", "DRONE", "PERROBOT" } from t in new[] { "NOMBRE", "DESCRIPCION", "DONDE_SE_CONSIGUE" } select "ROBOT_" + r + "_" + t).ToList();
        int avisos = 0;
        Singleton<EventManager>.Instance.StartListening(EventManager.Events.CAMBIO_IDIOMA, () => avisos++);
        // Read before any setIdioma, so arg holds the starting language's texts.
        var arg = claves.Select(I18n.Instance.getString).ToList();
        I18n.Instance.setIdioma("es_int");
        var intl = claves.Select(I18n.Instance.getString).ToList();
        I18n.Instance.setIdioma("en");
        var en = claves.Select(I18n.Instance.getString).ToList();
        Assert.Equal(2, avisos);
        Assert.Equal("en", Singleton<DataSingleton>.Instance.idioma);
        Assert.All(arg.Concat(intl).Concat(en), s => Assert.False(string.IsNullOrWhiteSpace(s)));
        Assert.NotEqual(arg, intl);
        // For each key, the English text must differ from both other languages;
        // ROBOT_LASERBOT_NOMBRE is the only key expected to match one of them.
        Assert.Equal(new[] { "ROBOT_LASERBOT_NOMBRE" }, claves.Where((c, i) => en[i] == arg[i] || en[i] == intl[i]));
    }

    [Fact]
    public void I18nSpriteMuestraElLogoDelIdioma()
    {
        var imagen = Con<Image>("imagen");
        var renderer = Con<SpriteRenderer>("renderer");
        imagen.gameObject.AddComponent<I18nSprite>().spriteKey = "logo";
        renderer.gameObject.AddComponent<I18nSprite>().spriteKey = "logo";
        Host.Frame();
        var arg = I18n.Instance.getSprite("logo");
        Assert.Equal("logo", arg.name);
        Assert.True(imagen.sprite == arg && renderer.sprite == arg);
        I18n.Instance.setIdioma("en");
        var en = I18n.Instance.getSprite("logo");
        Assert.NotSame(arg, en);
        Assert.True(imagen.sprite == en && renderer.sprite == en);
        // After the image object is destroyed, a further language change must still switch the
        // renderer back to the first sprite.
        Object.Destroy(imagen.gameObject);
        Host.Frame();
        I18n.Instance.setIdioma("es_arg");
        Assert.True(renderer.sprite == arg);
    }
}
