/*
 * Tests small menu behaviours: the exit button picking a scene, the connectivity icon's
 * description, the event manager, queued notifications, scene music and playlists, the tutorial
 * video, dig particles and scrollbar setup. Each test builds only the objects a component reads.
 * It then advances Host frames, often by a given number of seconds, to reach timed states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Escena
{
    /// <summary>
    /// Builds a fresh BotonSalir on each call and presses it immediately.
    /// </summary>
    private static void Boton(string escena, string offline)
    {
        var boton = Con<BotonSalir>("Salir");
        (boton.escena, boton.escenaOffline) = (escena, offline);
        boton.salir();
    }

    private static Musica Musica()
    {
        var musica = Con<Musica>("Musica");
        musica.menu = new AudioClip();
        // Two clips of length 3 give the random playlist a choice and a known duration.
        musica.musicaPlanetas = new[] { new AudioClip { length = 3 }, new AudioClip { length = 3 } };
        return musica;
    }

    private static GameObject Hijo(string nombre, GameObject padre)
    {
        var hijo = Objeto(nombre, padre);
        hijo.SetActive(false);
        return hijo;
    }

    [Fact]
    public void SalirCargaLaEscenaOLaOfflineOCierra()
    {
        Boton("Menu", "MenuOffline");
        Assert.Equal("Menu", Host.loadedScene);
        // In offline mode the button picks escenaOffline when it is set and falls back to escena
        // when it is empty.
        Singleton<DataSingleton>.Instance.modoOffline = true;
        Boton("Menu", "MenuOffline");
        Assert.Equal("MenuOffline", Host.loadedScene);
        Boton("Planetas", "");
        Assert.Equal("Planetas", Host.loadedScene);
        Assert.False(Host.quitRequested);
        // An empty escena requests quit instead of loading, so the last loaded scene stays
        // "Planetas".
        Boton("", "MenuOffline");
        Assert.True(Host.quitRequested);
        Assert.Equal("Planetas", Host.loadedScene);
    }

    [Fact]
    public void IconoDeConectividadMuestraLaDescripcionMientrasElPunteroEstaEncima()
    {
        var icono = Con<ConectividadIcono>("Icono");
        icono.descripcion = Hijo("Descripcion", icono.gameObject);
        Host.Send<IPointerEnterHandler>(icono.gameObject, h => h.OnPointerEnter(Puntero()));
        Assert.True(icono.descripcion.activeSelf);
        Host.Send<IPointerExitHandler>(icono.gameObject, h => h.OnPointerExit(Puntero()));
        Assert.False(icono.descripcion.activeSelf);
    }

    [Fact]
    public void EventosLlamanASusOyentesSalvoLosQuitados()
    {
        int a = 0, b = 0;
        UnityAction oyenteA = () => a++, oyenteB = () => b++;
        var eventos = Singleton<EventManager>.Instance;
        // Removing a listener that was never added must not fail.
        eventos.StopListening(EventManager.Events.CAMBIO_IDIOMA, oyenteA);
        eventos.StartListening(EventManager.Events.CAMBIO_IDIOMA, oyenteA);
        eventos.StartListening(EventManager.Events.CAMBIO_IDIOMA, oyenteB);
        eventos.TriggerEvent(EventManager.Events.CAMBIO_IDIOMA);
        eventos.StopListening(EventManager.Events.CAMBIO_IDIOMA, oyenteB);
        eventos.TriggerEvent(EventManager.Events.CAMBIO_IDIOMA);
        // A different event reaches neither listener, so A ends at 2 and B at 1.
        eventos.TriggerEvent(EventManager.Events.CARGAR_LOCAL);
        Assert.Equal((2, 1), (a, b));
    }

    [Fact]
    public void NotificacionesSeMuestranUnaTrasOtraYElAyudanteMuestraElError()
    {
        var go = Objeto("Notificaciones");
        var animador = go.AddComponent<Animator>();
        var texto = Con<Text>("Text", go);
        go.AddComponent<Notificaciones>();
        Host.Frame();
        go.GetComponent<Notificaciones>().notificar("uno");
        // The save event queues a second notification behind the first.
        Singleton<EventManager>.Instance.TriggerEvent(EventManager.Events.GUARDAR_LOCAL);
        Host.Frame();
        Assert.Equal(("uno", 1), (texto.text, animador.triggers.Count));
        // The first notification stays up past 2.4 seconds and the queued one replaces it by 2.6;
        // each cycle adds a mostrar and an ocultar trigger.
        Host.Frame(2.4f);
        Assert.Single(animador.triggers);
        Host.Frame(0.2f);
        Assert.Equal("Juego guardado.", texto.text);
        Host.Frame(2.5f);
        Assert.Equal(new[] { "mostrar", "ocultar", "mostrar", "ocultar" }, animador.triggers);
        go.GetComponent<Notificaciones>().notificar("dos");
        Host.Frame();
        // A new notification after the queue empties raises the fifth trigger.
        Assert.Equal(("dos", 5), (texto.text, animador.triggers.Count));
        var ayudante = Con<NotificacionesHelper>("Ayudante");
        ayudante.notificaciones = go;
        ayudante.notificar();
        Assert.Equal(("Ocurrió un error, intentelo nuevamente.", "mostrar"), (texto.text, animador.triggers[5]));
    }

    [Fact]
    public void MusicaTocaElTemaDeLaEscenaSinReiniciarloYUnaListaAlAzar()
    {
        var musica = Musica();
        var audio = musica.GetComponent<AudioSource>();
        var tema = Con<MusicaHelper>("Tema");
        (tema.tema, tema.volumen) = ("menu", 0.5f);
        Host.Frame();
        Assert.Equal((musica.menu, true, true, 0.5f), (audio.clip, audio.isPlaying, audio.loop, audio.volume));
        // A second helper asking for the tema already playing keeps it going at the same volume
        // instead of restarting it.
        Con<MusicaHelper>("Otra escena").tema = "menu";
        Host.Frame();
        Assert.Equal((true, 0.5f), (audio.isPlaying, audio.volume));
        // A helper with no tema stops the music and clears audioPlaying.
        Con<MusicaHelper>("Sin tema");
        Host.Frame();
        Assert.Equal(("", false), (musica.audioPlaying, audio.isPlaying));
        var lista = Con<MusicaListaHelper>("Lista");
        (lista.lista, lista.delay) = ("musicaPlanetas", 2);
        Host.Frame();
        Assert.Contains(audio.clip, musica.musicaPlanetas);
        Assert.Equal((true, false, 0.3f), (audio.isPlaying, audio.loop, audio.volume));
        // After Stop, the next random clip is expected between 4.9 and 5.1 seconds, a span equal
        // to the clip length of 3 plus the delay of 2.
        musica.Stop();
        Host.Frame(4.9f);
        Assert.False(audio.isPlaying);
        Host.Frame(0.2f);
        Assert.True(audio.isPlaying);
        var vistos = new HashSet<AudioClip>();
        // Keeps advancing frames, for up to 5 seconds, until both clips have been heard.
        Host.FramesUntil(() => vistos.Add(audio.clip) && vistos.Count == 2, 5f);
    }

    [Fact]
    public void TutorialBajaLaMusicaYRestauraAlTerminarOAlPararSinCortarLaRepeticion()
    {
        var musica = Musica().GetComponent<AudioSource>();
        var go = Objeto("Tutorial");
        var video = new MovieTexture { duration = 10 };
        go.AddComponent<RawImage>().texture = video;
        var sonido = go.AddComponent<AudioSource>();
        var control = Objeto("Control", go);
        var tutorial = go.AddComponent<TutorialesVideo>();
        Host.Frame();
        tutorial.playTutorial();
        // Playing lowers the music to 0.03 and hides the control object; after the 10-second video
        // both return.
        Assert.Equal((0.03f, true, true, false), (musica.volume, video.isPlaying, sonido.isPlaying, control.activeSelf));
        Host.Frame(9.9f);
        Assert.True(video.isPlaying);
        Host.Frame(0.2f);
        Assert.Equal((0.3f, false, false, true), (musica.volume, video.isPlaying, sonido.isPlaying, control.activeSelf));
        // Stopping after 5 seconds restores everything at once. The replay that follows is still
        // playing 6 seconds later, 11 seconds after the first start, so the first play's end must
        // not cut it; it ends after about 10 seconds of its own.
        tutorial.playTutorial();
        Host.Frame(5);
        tutorial.parar();
        Assert.Equal((0.3f, false, false, true), (musica.volume, video.isPlaying, sonido.isPlaying, control.activeSelf));
        tutorial.playTutorial();
        Host.Frame(6);
        Assert.Equal((0.03f, true, true, false), (musica.volume, video.isPlaying, sonido.isPlaying, control.activeSelf));
        Host.Frame(4.1f);
        Assert.Equal((0.3f, false, false, true), (musica.volume, video.isPlaying, sonido.isPlaying, control.activeSelf));
    }

    [Fact]
    public void ParticulasDeTierraSiguenLaVelocidadDelSlider()
    {
        var slider = Con<Slider>("Slider");
        var tierra = Con<ParticulasTierra>("Tierra");
        var lento = Hijo("Excavar Particulas Lento", tierra.gameObject);
        var medio = Hijo("Excavar Particulas Medio", tierra.gameObject);
        var rapido = Hijo("Excavar Particulas Rapido", tierra.gameObject);
        // Slider 1 shows only the slow particles, 2 adds the medium ones and 3 shows all three.
        foreach (var (valor, activas) in new[] { (1f, (true, false, false)), (2f, (true, true, false)), (3f, (true, true, true)) })
        {
            slider.value = valor;
            Host.Frame();
            tierra.particulasExcavar();
            Assert.Equal(activas, (lento.activeSelf, medio.activeSelf, rapido.activeSelf));
        }
    }

    [Fact]
    public void ScrollbarEmpiezaArribaYPruebaAnotaSusLimites()
    {
        var barra = Con<Scrollbar>("Barra");
        barra.gameObject.AddComponent<ScrollbarInit>();
        var go = Objeto("Zona");
        var rect = go.AddComponent<RectTransform>();
        (rect.position, rect.rect) = (new Vector3(0, 10), new Rect(0, 0, 100, 50));
        go.AddComponent<Prueba>();
        Host.Frame();
        Assert.Equal(1f, barra.value);
        Assert.Equal(new[] { "Limite inferior: 10", "Limite superior: 60" }, Host.log);
    }
}
