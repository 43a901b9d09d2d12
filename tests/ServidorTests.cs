/*
 * Runs the game's online and offline scenario features against a local Servidor. The server starts
 * on a free loopback port with a data file and a bearer lifetime, and ENDPOINTS_URL points at it.
 * entrar logs in through the login endpoint and stores the credentials and bearer in
 * DataSingleton, which the menus and endpoint coroutines then use. menu builds either scenario
 * list helper, since both have the same fields. Tests cover the connectivity icon, listing and
 * filtering, bearer renewal, offline listing from a folder, scenario selection, and loading and
 * saving progress, with notifications checked against their I18n text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Implements Dispose again so the server stops and ENDPOINTS_URL is cleared before the base
/// Dispose resets Host.
/// </summary>
public class ServidorTests : Escena, IDisposable
{
    Servidor servidor;
    GameObject listado, cargando;
    DataSingleton datos => Singleton<DataSingleton>.Instance;
    EndpointsSingleton endpoints => Singleton<EndpointsSingleton>.Instance;
    EscenariosSingleton escenarios => Singleton<EscenariosSingleton>.Instance;

    public ServidorTests()
    {
        // One-hour bearer lifetime; tests about expiry restart the server with one second.
        iniciar(3600);
    }

    void IDisposable.Dispose()
    {
        servidor.detener();
        Environment.SetEnvironmentVariable("ENDPOINTS_URL", null);
        Dispose();
    }

    void iniciar(double segundos)
    {
        servidor?.detener();
        // Binding port 0 lets the system pick a free port, which is released just before the
        // server takes it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        servidor = new Servidor(puerto, Path.Combine(AppContext.BaseDirectory, "datos.json"), TimeSpan.FromSeconds(segundos));
        servidor.iniciar();
        Environment.SetEnvironmentVariable("ENDPOINTS_URL", $"http://127.0.0.1:{puerto}/api/");
    }

    // Logs in as the login screen does; vencido waits past a short bearer lifetime.
    string entrar(int id = 1, bool vencido = false)
    {
        // Ids 1 and 2 pick two users in the data file, each with a matching password.
        datos.usuario = (id == 1 ? "ana" : "bruno") + "@example.org";
        datos.contraseña = "clave" + id;
        datos.id = id;
        var f = new WWWForm();
        f.AddField("email", datos.usuario);
        f.AddField("password", datos.contraseña);
        datos.bearer = JSON.Parse(new WWW(endpoints.login(), f).text)["bearer"];
        // 1100 ms exceeds the one-second lifetime that tests pass to iniciar before asking for an
        // expired bearer.
        Thread.Sleep(vencido ? 1100 : 0);
        return datos.bearer;
    }

    /// <summary>
    /// Sends the bearer on a list request and returns its response_status, letting a test use up a
    /// bearer or check that the current one still works.
    /// </summary>
    string usar(string b) =>
        JSON.Parse(new WWW(endpoints.getCustomScenarios(), null, new Dictionary<string, string> { ["Authorization"] = "Bearer " + b }).text)["response_status"];

    Transform panel()
    {
        // Mirrors the badge window: children "0" to "5" with only "0" shown, and a name Text that
        // is filled when progress arrives.
        var p = Objeto("Panel", Objeto("InsigniaConseguida"));
        var b = Objeto("Badge", p);
        for (int i = 0; i <= 5; i++)
        {
            Objeto("" + i, b).SetActive(i == 0);
        }
        Con<Text>("Nombre Insignia", p);
        return p.transform;
    }

    /// <summary>
    /// Joins the names of the active children, so a panel showing badge 5 gives "5" and one showing
    /// none gives "".
    /// </summary>
    string mostrada(Transform t) => string.Concat(t.Cast<Transform>().Where(i => i.gameObject.activeSelf).Select(i => i.name));

    GameObject notificaciones()
    {
        var n = Con<Notificaciones>("Notificaciones").gameObject;
        n.AddComponent<Animator>();
        Con<Text>("Text", n);
        return n;
    }

    // Waits for a notification, checks its text and clears it.
    void avisa(GameObject n, string clave)
    {
        var t = n.transform.Find("Text").GetComponent<Text>();
        // Waits for any text, compares it to the translated key, then empties it so the next avisa
        // waits for a new message.
        Host.FramesUntil(() => t.text != "");
        Assert.Equal(Singleton<I18n>.Instance.getString(clave), t.text);
        t.text = "";
    }

    T menu<T>() where T : MonoBehaviour
    {
        // dynamic lets one method fill the same-named fields of either list helper.
        dynamic d = Con<T>("Menu");
        var item = Host.Prefab(Objeto("Item"));
        item.AddComponent<EscenarioListado>();
        Con<Text>("Nombre", item);
        var insignia = Objeto("Insignia", item);
        for (int i = 1; i <= 5; i++)
        {
            Objeto("" + i, insignia).SetActive(false);
        }
        d.prefabItemListado = item;
        d.listado = listado = Objeto("Listado");
        d.notificaciones = notificaciones();
        d.input = Con<InputField>("Buscador").gameObject;
        d.scrollbar = Con<Scrollbar>("Scrollbar").gameObject;
        d.cargando = cargando = Objeto("Cargando");
        return d;
    }

    EscenariosPersonalizadosHelper listar()
    {
        var m = menu<EscenariosPersonalizadosHelper>();
        // The loading indicator goes inactive once the list request has finished.
        Host.FramesUntil(() => !cargando.activeSelf);
        return m;
    }

    // Each visible item as "name:shown badge".
    string[] items() => listado.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("Nombre").GetComponent<Text>().text + ":" + mostrada(t.Find("Insignia"))).ToArray();

    string progreso() => $"{datos.progresoEscenarioCustomE} {datos.progresoEscenarioCustomL} {datos.progresoEscenarioCustomD} {datos.progresoEscenarioCustomP}";

    void fijar(int e, int l, int d, int p)
    {
        datos.progresoEscenarioCustomE = e;
        datos.progresoEscenarioCustomL = l;
        datos.progresoEscenarioCustomD = d;
        datos.progresoEscenarioCustomP = p;
    }

    void correr(System.Collections.IEnumerator r) => endpoints.StartCoroutine(r);

    void filtrar(dynamic m, string f)
    {
        m.input.GetComponent<InputField>().text = f;
        m.filtrar();
    }

    [Fact]
    public void ConectividadVerdeSiRespondeRojoSiNoNadaSinConexion()
    {
        foreach (bool offline in new[] { false, true })
        {
            datos.modoOffline = offline;
            var go = Objeto("Conectividad");
            go.SetActive(false);
            var c = go.AddComponent<Conectividad>();
            c.iconoVerde = Objeto("Verde");
            c.iconoRojo = Objeto("Rojo");
            go.SetActive(true);
            if (!offline)
            {
                Host.FramesUntil(() => c.iconoVerde.activeSelf && !c.iconoRojo.activeSelf);
                servidor.detener();
            }
            // Offline, neither icon is expected, so the wait runs until game time passes 70.
            Host.FramesUntil(() => c.iconoRojo.activeSelf || Time.time > 70, 1);
            Assert.Equal(!offline, c.iconoRojo.activeSelf);
            Assert.False(c.iconoVerde.activeSelf);
        }
    }

    [Fact]
    public void ListaEscenariosConSuInsigniaMayorYFiltra()
    {
        entrar(2);
        var m = listar();
        // User 2 sees four scenarios, with badge 5 only on the first; the listing leaves
        // datos.bearer valid.
        Assert.Equal(new[] { "Laberinto del cráter:5", "Cueva de cristal:", "Puente de hielo:", "Dunas del desierto rojo:" }, items());
        Assert.Equal("success", usar(datos.bearer));
        // "LA" matches only "Laberinto del cráter", so matching ignores case, as it does with "nB"
        // in the offline test.
        filtrar(m, "LA");
        Assert.Equal(new[] { "Laberinto del cráter:5" }, items());
        filtrar(m, "");
        Assert.Equal(4, items().Length);
    }

    [Fact]
    public void ConBearerVencidoOUsadoReingresaYListaUnaVezONotifica()
    {
        // With a one-second lifetime, one round logs in and waits past expiry, and the other sends
        // the fresh bearer once before listing. In both rounds the listing still shows four
        // scenarios and leaves a working bearer.
        iniciar(1);
        foreach (bool vencido in new[] { true, false })
        {
            var b = entrar(1, vencido);
            usar(vencido ? "" : b);
            listar();
            Assert.Equal(4, items().Length);
            Assert.Equal("success", usar(datos.bearer));
        }
        usar(entrar());
        // A wrong password makes the re-login fail and shows the error notification; with the
        // server stopped, the no-response one appears instead.
        datos.contraseña = "mala";
        var m = menu<EscenariosPersonalizadosHelper>();
        avisa(m.notificaciones, "MENU_PERSONALIZADOS_BUSCADOR_ERROR");
        servidor.detener();
        m = menu<EscenariosPersonalizadosHelper>();
        avisa(m.notificaciones, "MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA");
    }

    [Fact]
    public void ListaSinConexionLosScenarioDeLaCarpetaYFiltra()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        Directory.CreateDirectory(dir + "/sub");
        // Only .scenario files directly in the folder are expected in the list, not c.txt or
        // sub/d.scenario, and each item shows its JSON nombre.
        foreach (var a in new[] { "a.scenario", "b.scenario", "c.txt", "sub/d.scenario" })
        {
            File.WriteAllText(Path.Combine(dir, a), "{\"nombre\": \"N" + a + "\"}");
        }
        var m = menu<EscenariosPersonalizadosOfflineHelper>();
        m.directorioEscenarios = Con<Text>("Directorio").gameObject;
        Host.Frame();
        // The folder is removed after a single frame, so the listing must have read it during that
        // frame.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
        Directory.Delete(dir, true);
        Assert.Equal(new[] { "Na.scenario:", "Nb.scenario:" }, items().OrderBy(s => s));
        Assert.Equal(dir, m.directorioEscenarios.GetComponent<Text>().text);
        filtrar(m, "nB");
        Assert.Equal(new[] { "Nb.scenario:" }, items());
    }

    [Fact]
    public void SeleccionarEscenarioLoEntregaYCargaEscenario()
    {
        entrar();
        listar();
        // The second item is "Cueva de cristal" with id 2; selecting it stores its JSON, its id
        // and the scene to return to, then loads "Escenario".
        listado.transform.GetChild(1).GetComponent<EscenarioListado>().seleccionarEscenario();
        Assert.Equal("Cueva de cristal 2 EscenariosPersonalizados", $"{escenarios.jsonEscenarioSeleccionado["nombre"].Value} {escenarios.idEscenarioCustom} {escenarios.escenaVolver}");
        Assert.Equal("Escenario", Host.loadedScene);
    }

    [Fact]
    public void ProgresoCustomMuestraLaInsigniaMayorReintentaONotifica()
    {
        iniciar(1);
        var n = notificaciones();
        escenarios.idEscenarioCustom = 1;
        foreach (bool vencido in new[] { false, true })
        {
            // Set to 9 first so the test can see the values overwritten from the server.
            fijar(9, 9, 9, 9);
            var p = panel();
            var nombre = p.Find("Nombre Insignia").GetComponent<Text>();
            // The second round starts with an expired bearer and expects the same result.
            entrar(2, vencido);
            correr(endpoints.getProgresoCustom(n, p.parent.gameObject));
            Host.FramesUntil(() => nombre.text != "");
            // Stored progress for custom scenario 1 of user 2 is 0, 0, 5 and 2, and the badge
            // shown is the highest, 5, with its name.
            Assert.Equal("0 0 5 2", progreso());
            Assert.Equal("5", mostrada(p.Find("Badge")));
            Assert.Equal("Insignia de programador legendario", nombre.text);
        }
        servidor.detener();
        correr(endpoints.getProgresoCustom(n, null));
        avisa(n, "NOTIFICACION_SERVIDOR_NO_RESPONDE");
    }

    [Fact]
    public void GuardarProgresoEnviaElDeHistoriaOElCustomONotificaRechazo()
    {
        var n = notificaciones();
        entrar();
        datos.tieneDrone = true;
        datos.progresoEscenarios["e1"] = 3;
        datos.progresoMisiones["m2"] = 1;
        datos.progresoCinematicas["c3"] = 1;
        datos.progresoPlanetas["p4"] = 2;
        datos.posX = 7;
        datos.rotY = 90;
        datos.planet = 2;
        correr(endpoints.guardarProgreso(n));
        avisa(n, "NOTIFICACION_JUEGO_GUARDADO");
        // Reads the server's stored progress for user 1 while holding the server object's lock.
        lock (servidor)
        {
            // Owned robots arrive as 0 and 1, and each progress map entry arrives under its own
            // key.
            Assert.Equal("0 1 3 1 1 2 7 90 2", string.Join(" ", new[] { "has_explorador", "has_drone", "e1", "m2", "c3", "p4", "posX", "rotY", "planet" }.Select(k => servidor.progreso[1][k])));
        }
        escenarios.jsonEscenarioSeleccionado = JSON.Parse("{\"esEscenarioCustom\": true}");
        escenarios.idEscenarioCustom = 3;
        // Custom progress for scenario 3 is sent because the selected JSON has esEscenarioCustom
        // set to true; reading it back returns the same four values.
        fijar(1, 4, 0, 2);
        correr(endpoints.guardarProgreso(n));
        avisa(n, "NOTIFICACION_JUEGO_GUARDADO");
        fijar(9, 9, 9, 9);
        correr(endpoints.getProgresoCustom(n, panel().parent.gameObject));
        Host.FramesUntil(() => progreso() == "1 4 0 2");
        listar();
        // The listing badge is the highest of 1, 4, 0 and 2.
        Assert.Contains("Puente de hielo:4", items());
        // A bearer that the server rejects leads to the save error notification.
        datos.bearer = "rechazado";
        correr(endpoints.guardarProgreso(n));
        avisa(n, "NOTIFICACION_ERROR_GUARDAR");
    }
}
