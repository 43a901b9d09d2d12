// Ejemplo: hace la parte de Unity en el menú de escenarios personalizados contra el servidor sustituto
// (ENDPOINTS_URL). Entra como la pantalla de login (EJEMPLO_EMAIL, EJEMPLO_PASSWORD, EJEMPLO_ID), lista,
// filtra por la palabra dada (por defecto "cueva") y elige el primer escenario visible.
using System;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

// Unset variables fall back to porDefecto.
string Variable(string nombre, string porDefecto) => Environment.GetEnvironmentVariable(nombre) ?? porDefecto;

GameObject Objeto(string nombre, GameObject padre = null)
{
    var objeto = new GameObject(nombre);
    // With no padre, SetParent(null) leaves the object at the root.
    objeto.transform.SetParent(padre?.transform);
    return objeto;
}

var datos = Singleton<DataSingleton>.Instance;
datos.usuario = Variable("EJEMPLO_EMAIL", "ana@example.org");
datos.contraseña = Variable("EJEMPLO_PASSWORD", "clave1");
// int.Parse throws if EJEMPLO_ID is not a whole number.
datos.id = int.Parse(Variable("EJEMPLO_ID", "1"));
var formulario = new WWWForm();
formulario.AddField("email", datos.usuario);
formulario.AddField("password", datos.contraseña);
// The WWW here sends the request as it is built, so text and error are already set on the next
// line.
var login = new WWW(Singleton<EndpointsSingleton>.Instance.login(), formulario);
// WWW leaves text empty when no answer came; that case is kept away from JSON.Parse and yields
// null.
var respuesta = login.text == "" ? null : JSON.Parse(login.text);
// A null respuesta also fails this test, since null is not "success".
if (respuesta?["response_status"].Value != "success")
{
    // With no parsed body, login.error gives the cause instead.
    Console.WriteLine("No se pudo entrar: " + (respuesta?["error_description"].Value ?? login.error));
    return 1;
}
datos.bearer = respuesta["bearer"].Value;

// Los objetos como los tiene la escena.
var notificaciones = Objeto("Notificaciones");
notificaciones.AddComponent<Notificaciones>();
notificaciones.AddComponent<Animator>();
var aviso = Objeto("Text", notificaciones).AddComponent<Text>();
var prefab = Host.Prefab(new GameObject("ItemListado"));
prefab.AddComponent<EscenarioListado>();
Objeto("Nombre", prefab).AddComponent<Text>();
var insignias = Objeto("Insignia", prefab);
// Five inactive badge children named 1 to 5; Listar reports whichever one is active.
for (int i = 1; i <= 5; i++)
{
    Objeto(i.ToString(), insignias).SetActive(false);
}
var menu = Objeto("EscenariosPersonalizados").AddComponent<EscenariosPersonalizadosHelper>();
menu.prefabItemListado = prefab;
menu.listado = Objeto("Listado");
menu.notificaciones = notificaciones;
menu.input = Objeto("Buscador");
menu.input.AddComponent<InputField>();
menu.scrollbar = Objeto("Scrollbar");
menu.scrollbar.AddComponent<Scrollbar>();
menu.cargando = Objeto("Cargando");
var indicador = Objeto("Conectividad");
// Kept inactive until its icons are assigned, as Unity runs Awake and OnEnable only when the
// object becomes active.
indicador.SetActive(false);
var conectividad = indicador.AddComponent<Conectividad>();
conectividad.iconoVerde = Objeto("IconoVerde", indicador);
conectividad.iconoRojo = Objeto("IconoRojo", indicador);
indicador.SetActive(true);

// Waits until loading is hidden and exactly one of the two icons shows.
Host.FramesUntil(() => !menu.cargando.activeSelf && conectividad.iconoVerde.activeSelf != conectividad.iconoRojo.activeSelf);
Host.Frame();
if (aviso.text != "")
{
    Console.WriteLine("Aviso: " + aviso.text);
}
Console.WriteLine("Conectividad: icono " + (conectividad.iconoVerde.activeSelf ? "verde" : "rojo"));

// Only direct children of listado that are themselves active.
Transform[] Visibles() => menu.listado.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();

void Listar(string titulo)
{
    Console.WriteLine(titulo);
    foreach (var item in Visibles())
    {
        // First active badge, or null, which is printed as "ninguna".
        var insignia = item.Find("Insignia").Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf);
        Console.WriteLine($"  {item.Find("Nombre").GetComponent<Text>().text} (insignia: {insignia?.name ?? "ninguna"})");
    }
}

Listar("Escenarios:");
string palabra = args.Length > 0 ? args[0] : "cueva";
// The search text is set directly, then filtrar is called by hand.
menu.input.GetComponent<InputField>().text = palabra;
menu.filtrar();
Listar($"Con \"{palabra}\":");
// Take(1) selects only the first visible item; with none, nothing is selected and the run still
// returns 0.
foreach (var item in Visibles().Take(1))
{
    item.GetComponent<EscenarioListado>().seleccionarEscenario();
    // Host.loadedScene is the name SceneManager.LoadScene last received.
    Console.WriteLine($"Escena cargada: {Host.loadedScene}; escenario: {Singleton<EscenariosSingleton>.Instance.jsonEscenarioSeleccionado["nombre"].Value}");
}
return 0;
