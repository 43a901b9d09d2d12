// Plain stand-in of the game's server, for local runs and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Web;

public class Servidor
{
    record U(int id, string email, string password);
    record E(int id, string json);
    record P(int usuario, int escenario, int e, int l, int d, int p);
    record D(U[] usuarios, E[] escenarios, P[] progresos);

    class Fallo : Exception
    {
        public int estado;
        public Fallo(int estado, string descripcion) : base(descripcion) { this.estado = estado; }
    }

    public Dictionary<int, Dictionary<string, string>> progreso = new Dictionary<int, Dictionary<string, string>>();
    HttpListener oyente = new HttpListener();
    TimeSpan duracionBearer;
    D datos;
    Dictionary<(int, int), P> custom;
    Dictionary<string, (int usuario, DateTime creado)> bearers = new Dictionary<string, (int, DateTime)>();
    HashSet<string> usados = new HashSet<string>();

    public Servidor(int puerto, string archivoDatos, TimeSpan duracionBearer)
    {
        oyente.Prefixes.Add($"http://127.0.0.1:{puerto}/api/");
        this.duracionBearer = duracionBearer;
        datos = JsonSerializer.Deserialize<D>(File.ReadAllText(archivoDatos));
        custom = datos.progresos.ToDictionary(x => (x.usuario, x.escenario));
    }

    public void iniciar()
    {
        oyente.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = oyente.GetContext(); } catch { return; }
                atender(c);
            }
        }) { IsBackground = true }.Start();
    }

    public void detener() => oyente.Close();

    string nuevoBearer(int usuario)
    {
        string b = Guid.NewGuid().ToString("N");
        bearers[b] = (usuario, DateTime.UtcNow);
        return b;
    }

    int usarBearer(string cabecera)
    {
        string b = (cabecera ?? "").Replace("Bearer ", "");
        if (usados.Contains(b)) throw new Fallo(401, "token_blacklisted");
        if (!bearers.TryGetValue(b, out var x)) throw new Fallo(401, "token_invalid");
        if (DateTime.UtcNow - x.creado > duracionBearer) throw new Fallo(401, "token_expired");
        bearers.Remove(b);
        usados.Add(b);
        return x.usuario;
    }

    P leer(int usuario, int escenario) => custom.GetValueOrDefault((usuario, escenario)) ?? new P(usuario, escenario, 0, 0, 0, 0);

    void atender(HttpListenerContext c)
    {
        int estado = 200;
        var r = new Dictionary<string, object> { ["response_status"] = "success" };
        try
        {
            var f = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
            string ruta = c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath.Substring(5);
            lock (this)
            {
                if (ruta == "POST authenticate")
                {
                    var u = datos.usuarios.FirstOrDefault(x => x.email == f["email"] && x.password == f["password"]);
                    if (u == null) throw new Fallo(401, "invalid_credentials");
                    r["bearer"] = nuevoBearer(u.id);
                }
                else if (ruta != "GET ping")
                {
                    if (!new[] { "GET customScenarios", "POST get_progress_custom", "POST progressCustom", "POST progress" }.Contains(ruta))
                        throw new Fallo(404, "not_found");
                    int usuario = usarBearer(c.Request.Headers["Authorization"]);
                    if (ruta == "GET customScenarios")
                        r["scenarios"] = datos.escenarios.Select(x => { var q = leer(usuario, x.id); return new { x.id, x.json, q.e, q.l, q.d, q.p }; }).ToList();
                    else
                    {
                        int id = int.Parse(f["user_id"]);
                        if (ruta == "POST progress")
                            progreso[id] = f.AllKeys.ToDictionary(k => k, k => f[k]);
                        else
                        {
                            int esc = int.Parse(f["custom_scenario_id"]);
                            if (ruta == "POST progressCustom")
                                custom[(id, esc)] = new P(id, esc, int.Parse(f["e"]), int.Parse(f["l"]), int.Parse(f["d"]), int.Parse(f["p"]));
                            var q = leer(id, esc);
                            if (ruta == "POST get_progress_custom")
                                r["progress_custom_scenario"] = new { q.e, q.l, q.d, q.p };
                        }
                    }
                    r["bearer"] = nuevoBearer(usuario);
                }
            }
        }
        catch (Exception ex)
        {
            estado = ex is Fallo x ? x.estado : 400;
            r = new Dictionary<string, object> { ["response_status"] = "error", ["error_description"] = ex is Fallo ? ex.Message : "bad_request" };
        }
        c.Response.StatusCode = estado;
        c.Response.ContentType = "application/json";
        c.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(r));
        c.Response.Close();
    }
}
