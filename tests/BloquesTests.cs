/*
 * Exercises the block editor through its drag-and-drop components. The constructor wires a palette
 * panel, a program panel inside a scroll view, a Dropzone and a ProgramaHelper, and these share
 * the program panel and the scrollbar. Prefab builds each block kind with the components and the
 * hidden "highlight", "condicion" and "nombre" children that the editor reads. Poner places
 * copies, and Arrastrar replays the pointer events of one drag. Assertions then read the program
 * panel's child order, the scrollbar value, highlights, the cursor and the nested program that
 * construirPrograma returns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BloquesTests : Escena
{
    GameObject paleta, prog, fin, instr, si, repetir;
    Scrollbar barra;
    ScrollRect vista;
    AudioSource sonido;
    ProgramaHelper h;
    /// <summary>
    /// Cursor texture given to every CursorGrab; tests compare Host.cursor to it to see whether the
    /// hand is shown.
    /// </summary>
    Texture2D mano = new Texture2D();

    public BloquesTests()
    {
        var canvas = Objeto("Canvas");
        paleta = Objeto("Paleta", Objeto("VistaPaleta", canvas), "panelInstrucciones");
        vista = Con<ScrollRect>("VistaPrograma", canvas);
        prog = Objeto("Programa", vista.gameObject);
        barra = Con<Scrollbar>("Barra", canvas);
        // Starts at 1; the first test expects it to stay 1 after a drop in the middle and to
        // become 0 after a drop at the end.
        barra.value = 1;
        var zona = prog.AddComponent<Dropzone>();
        (zona.panelALlenar, zona.scrollbar) = (prog, barra.gameObject);
        sonido = Con<AudioSource>("InstruccionDrop", Objeto("Sonidos"));
        h = Con<ProgramaHelper>("ProgramaHelper");
        (h.programaUI, h.instruccionesUI, h.scrollbar) = (prog, paleta, barra.gameObject);
        // fin is built before the other kinds so that their Draggable gets it as
        // prefabEstructuraFin; while fin itself is being built the field is still null, so the end
        // block gets none.
        fin = Prefab("SentenciaFin", "sentenciaFin");
        instr = Prefab("Instruccion");
        si = Prefab("EstructuraSi", "sentenciaEstructura");
        repetir = Prefab("EstructuraRepetir", "sentenciaEstructuraRepetir");
    }

    /// <summary>
    /// Builds a registered block prefab whose SentenciaModel type is the given name and whose tag
    /// selects its role; only tags starting with "sentenciaE" and the tag "sentenciaFin" get
    /// EstructurasHover, so a "sentenciaCondicion" block has none.
    /// </summary>
    GameObject Prefab(string tipo, string tag = "Untagged")
    {
        var p = Host.Prefab(new GameObject(tipo) { tag = tag });
        var d = p.AddComponent<Draggable>();
        (d.instruccionPrefab, d.prefabEstructuraFin) = (p, fin);
        p.AddComponent<SentenciaModel>().tipoSentencia = tipo;
        p.AddComponent<LayoutElement>();
        p.AddComponent<CanvasGroup>();
        p.AddComponent<CursorGrab>().cursorGrab = mano;
        if (tag.StartsWith("sentenciaE") || tag == "sentenciaFin")
        {
            p.AddComponent<EstructurasHover>();
        }
        Con<Image>("highlight", p).enabled = false;
        // The condition slot carries its own SentenciaModel and its own "nombre" Text, and it
        // stays inactive until a condition or a repeat count is shown.
        var c = Con<SentenciaModel>("condicion", p).gameObject;
        c.SetActive(false);
        Con<Text>("nombre", c);
        // transform.Find looks only at direct children, so T on a block gets this Text and T on
        // its condition slot gets the slot's own one.
        Con<Text>("nombre", p);
        return p;
    }

    /// <summary>
    /// Creates a copy at height y under the panel without any drag, so no Dropzone logic runs.
    /// </summary>
    static GameObject Poner(GameObject prefab, GameObject panel, float y = 0)
    {
        var b = GameObject.Instantiate(prefab, new Vector3(0, y, 0), Quaternion.identity);
        b.transform.SetParent(panel.transform);
        return b;
    }

    // Lays the program out, y going down, and drags as the EventSystem does.
    GameObject Arrastrar(GameObject b, float y, bool dentro = true)
    {
        Host.Frame();
        int i = 0;
        foreach (Transform t in prog.transform)
        {
            // Child i is placed at y = 100 - 10 * i, so with children at 100, 90 and 80 a pointer
            // at 95 falls between the first two, and one at -50 or 200 lies below or above them
            // all.
            t.position = new Vector3(0, 100 - 10 * i++, 0);
        }
        var p = Puntero(b, y);
        Host.Send<IBeginDragHandler>(b, h => h.OnBeginDrag(p));
        Host.Send<IPointerEnterHandler>(prog, h => h.OnPointerEnter(p));
        Host.Send<IDragHandler>(b, h => h.OnDrag(p));
        // With dentro the drop reaches the program panel; otherwise the pointer leaves the panel
        // first, and the tests expect program blocks dropped this way to be removed, a structure
        // taking its fin along, while a lone fin stays.
        if (dentro)
        {
            Host.Send<IDropHandler>(prog, h => h.OnDrop(p));
        }
        else
        {
            Host.Send<IPointerExitHandler>(prog, h => h.OnPointerExit(p));
        }
        Host.Send<IEndDragHandler>(b, h => h.OnEndDrag(p));
        // A frame after the drag lets objects destroyed during it vanish before the caller
        // inspects the children.
        Host.Frame();
        return b;
    }

    /// <summary>
    /// Takes a fresh copy from the palette into the program, as a user would.
    /// </summary>
    GameObject Soltar(GameObject prefab, float y) => Arrastrar(Poner(prefab, paleta), y);

    static void Entrar(GameObject b) => Host.Send<IPointerEnterHandler>(b, h => h.OnPointerEnter(Puntero()));
    static void Salir(GameObject b) => Host.Send<IPointerExitHandler>(b, h => h.OnPointerExit(Puntero()));

    GameObject[] Hijos() => prog.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
    /// <summary>
    /// Set when a structure is first dropped into the program; its end block then follows it in the
    /// child order.
    /// </summary>
    static GameObject Fin(GameObject s) => s.GetComponent<Draggable>().finAsociado;
    static GameObject Cond(GameObject b) => b.transform.Find("condicion").gameObject;
    static SentenciaModel M(GameObject b) => b.GetComponent<SentenciaModel>();
    static Image L(GameObject b) => b.transform.Find("highlight").GetComponent<Image>();
    static bool Luz(GameObject b) => L(b).enabled;
    static Text T(GameObject b) => b.transform.Find("nombre").GetComponent<Text>();

    [Fact]
    public void ArrastrarDejaCopiaCaeEnElHuecoYTraeElFin()
    {
        var a = Poner(instr, prog);
        var b = Poner(instr, prog);
        var i = Poner(instr, paleta);
        var s = Poner(si, paleta);
        // a and b sit at 100 and 90, so the pointer at 95 puts the dragged block between them,
        // while the palette keeps a copy.
        Arrastrar(i, 95);
        Assert.Equal(new[] { a, i, b }, Hijos());
        Assert.True(sonido.isPlaying && i.GetComponent<CanvasGroup>().blocksRaycasts && barra.value == 1);
        Assert.Equal("Instruccion", M(paleta.transform.GetChild(0).gameObject).tipoSentencia);
        // Below every block the structure goes to the end with its fin right after it, and the
        // scrollbar is expected to move to 0.
        Arrastrar(s, -50);
        Assert.Equal(new[] { a, i, b, s, Fin(s) }, Hijos());
        Assert.Equal(0, barra.value);
    }

    [Fact]
    public void FinBajoSuEstructuraYFueraSeQuitaLoDemas()
    {
        var a = Soltar(instr, -50);
        var b = Soltar(instr, -50);
        // After two drops at the end, a is at 100 and b is at 90, so 95 places the repeat and its
        // fin between them.
        var s = Soltar(repetir, 95);
        var f = Fin(s);
        // A fin dragged above its own structure is expected to stay where it was.
        Arrastrar(f, 200);
        Assert.Equal(new[] { a, s, f, b }, Hijos());
        // Moving the structure to the end takes its fin with it.
        Arrastrar(s, -50);
        Assert.Equal(new[] { a, b, s, f }, Hijos());
        // Dropping the fin outside leaves the order unchanged.
        Arrastrar(f, 0, false);
        Assert.Equal(new[] { a, b, s, f }, Hijos());
        Arrastrar(a, 0, false);
        // A structure dropped outside is removed together with its fin, so only b remains.
        Arrastrar(s, 0, false);
        Assert.True(a == null && s == null && f == null && Hijos().Single() == b);
    }

    [Fact]
    public void CondicionLlenaElSiDeArribaYSeQuita()
    {
        var a = Soltar(instr, -50);
        var s = Soltar(si, -50);
        var c = Poner(Prefab("Condicion", "sentenciaCondicion"), paleta);
        (M(c).nombre, M(c).operacionAsociada) = ("HAY", "hay");
        T(c).text = "Hay";
        // The layout is a at 100, s at 90 and the fin at 80; the condition at 85 lands in the si
        // above it, which copies its text, nombre and operacionAsociada into its condition slot,
        // while the dragged block is destroyed.
        Arrastrar(c, 85);
        var k = Cond(s);
        Assert.True(k.activeSelf && c == null);
        Assert.Equal(("Hay", "HAY", "hay"), (T(k).text, M(k).nombre, M(k).operacionAsociada));
        // The palette's third child, dragged above the program, is expected to leave a, s and its
        // fin as they were.
        Arrastrar(paleta.transform.GetChild(2).gameObject, 200);
        Assert.Equal(new[] { a, s, Fin(s) }, Hijos());
    }

    [Fact]
    public void SobreEstructuraOFinIluminaAmbosYMuestraMano()
    {
        var s = Poner(si, paleta);
        // In the palette, entering shows the hand cursor but no highlight, and leaving clears the
        // cursor.
        Entrar(s);
        Assert.True(Host.cursor == mano && !Luz(s));
        Salir(s);
        Assert.Null(Host.cursor);
        Arrastrar(s, -50);
        var f = Fin(s);
        foreach (var x in new[] { s, f })
        {
            // In the program, hovering either the structure or its fin lights both, and leaving
            // turns both off.
            Entrar(x);
            Assert.True(Luz(s) && Luz(f));
            Salir(x);
            Assert.False(Luz(s) || Luz(f));
        }
    }

    [Fact]
    public void RepeticionesSubenYBajanSinBajarDeUno()
    {
        var k = Cond(Soltar(repetir, -50));
        var m = M(k);
        // The count starts at 1; the decrease is called twice to show that it stops at 1, and the
        // condition text follows the count.
        m.repeticiones = 1;
        m.aumentarRepeticiones();
        Assert.True(k.activeSelf && m.repeticiones == 2 && T(k).text == "2");
        m.disminuirRepeticiones();
        m.disminuirRepeticiones();
        Assert.True(m.repeticiones == 1 && T(k).text == "1");
    }

    [Fact]
    public void ConstruirProgramaAnidaEntreEstructuraYFin()
    {
        (h.pararMark, barra.value) = (true, 0);
        Assert.True(h.construirPrograma().sentencias.Count == 0 && barra.value == 1 && !h.pararMark);
        // Block order is instr, si, repetir, instr, fin, fin, mientras, fin. Each fin closes the
        // innermost open structure, so the first ends the repeat, the second ends the si and the
        // third ends the mientras with an empty body, giving three top-level statements.
        var b = new[] { instr, si, repetir, instr, fin, fin, Prefab("EstructuraMientras", "sentenciaEstructura"), fin }.Select(p => Poner(p, prog)).ToArray();
        (M(b[0]).nombre, M(b[0]).operacionAsociada) = ("AV", "av");
        (M(Cond(b[1])).nombre, M(Cond(b[1])).operacionAsociada) = ("HAY", "hay");
        M(Cond(b[2])).repeticiones = 3;
        M(b[3]).nombre = "GI";
        M(Cond(b[6])).nombre = "LI";
        // The last fin starts lit so the test can check that building clears highlights.
        L(b[7]).enabled = true;
        h.pararMark = true;
        barra.value = 0;
        var pr = h.construirPrograma();
        Assert.Equal(3, pr.sentencias.Count);
        var i = Assert.IsType<Instruccion>(pr.sentencias[0]);
        Assert.Equal(("AV", "av"), (i.nombre, i.operacionAsociada));
        var s = Assert.IsType<EstructuraSi>(pr.sentencias[1]);
        Assert.Equal(("HAY", "hay"), (s.condicion.nombre, s.condicion.operacionAsociada));
        var r = Assert.IsType<EstructuraRepetir>(Assert.Single(s.sentencias));
        Assert.True(r.repeticiones == 3 && Assert.IsType<Instruccion>(Assert.Single(r.sentencias)).nombre == "GI");
        var w = Assert.IsType<EstructuraMientras>(pr.sentencias[2]);
        Assert.True(w.condicion.nombre == "LI" && w.sentencias.Count == 0);
        Assert.True(barra.value == 1 && !h.pararMark && !Luz(b[7]));
    }

    [Fact]
    public void PuntoEjecucionIluminaElBloqueYBajaLaVista()
    {
        // Blocks sit at y 100, 80, 20 and 10; the index passed to actualizarPuntoEjecucion is
        // 1-based, so 1 lights b[0] and 3 lights b[2].
        var b = new[] { 100, 80, 20, 10 }.Select(y => Poner(instr, prog, y)).ToArray();
        h.construirPrograma();
        h.actualizarPuntoEjecucion(1);
        Assert.True(Luz(b[0]) && vista.verticalNormalizedPosition == 0);
        h.actualizarPuntoEjecucion(3);
        Assert.True(!Luz(b[0]) && Luz(b[2]));
        // Lighting a new block turns off the previous one and moves the view; the expected
        // position for the third block is 0.1875.
        Assert.Equal(0.1875f, vista.verticalNormalizedPosition, 4);
    }

    [Fact]
    public void BotonesBloqueanLaEdicionPararYLimpiar()
    {
        // Each button has an Image because disabling is expected to dim its alpha to 0.2 and
        // enabling to restore 1.
        var bo = Enumerable.Range(0, 6).Select(n => Con<Image>("B" + n).gameObject.AddComponent<Button>().gameObject).ToArray();
        (h.botonEjecutar, h.botonBorrar, h.botonCambiarRobot, h.botonTutoriales, h.botonBadge, h.botonSalir) = (bo[0], bo[1], bo[2], bo[3], bo[4], bo[5]);
        h.botonParar = Objeto("Parar");
        h.botonParar.SetActive(false);
        var bs = new[] { Poner(instr, paleta), Poner(instr, prog) };
        // Checks one editing state: each button's enabled flag and alpha, Parar shown only while
        // disabled, and, for both a palette and a program block, the hand cursor and Draggable
        // following the same flag.
        void Ver(bool on)
        {
            Assert.True(bo.All(x => x.GetComponent<Button>().enabled == on && x.GetComponent<Image>().color.a == (on ? 1 : 0.2f)));
            Assert.NotEqual(on, h.botonParar.activeSelf);
            foreach (var b in bs)
            {
                Entrar(b);
                Assert.True((Host.cursor == mano) == on && b.GetComponent<Draggable>().enabled == on);
                Salir(b);
            }
        }
        h.deshabilitarBotones();
        Ver(false);
        h.habilitarBotones();
        Ver(true);
        // parar only sets pararMark; the two clears remove every child of both panels, counted
        // after a frame.
        h.parar();
        Assert.True(h.pararMark);
        h.limpiarPrograma();
        h.limpiarInstruccionesDisponibles();
        Host.Frame();
        Assert.Equal(0, paleta.transform.childCount + prog.transform.childCount);
    }
}
