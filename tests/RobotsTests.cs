/*
 * Drives robot movement, the cameras and robot selection on a small board. Nivel builds a 5 by 5
 * board, the Mapa of its squares and the camera and movement helpers, and it gives the movement
 * helper one prefab per robot through reflection. Crear then makes a robot of the chosen kind and
 * has the helper build its model. Tests advance frames until the model reaches the square that the
 * robot logic moved to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RobotsTests : Escena
{
    /// <summary>
    /// Index order shared by Crear, the expected heights and the selection test.
    /// </summary>
    static string[] Nombres = { "Explorador", "Laserbot", "Drone", "Perrobot" };
    RobotMovimientoHelper h;
    CamaraHelper ch;
    Mapa mapa;

    void Nivel()
    {
        var tablero = Objeto("tablero");
        tablero.transform.position = new Vector3(5, 0, 5);
        var casilleros = new Dictionary<Punto, Casillero>();
        for (int i = 0; i < 25; i++)
        {
            var c = Objeto("casillero", tablero);
            // Square (x, y) sits at world (5 + 2x, 0, 5 + 2y), the same mapping that Sobre uses
            // with a model height.
            c.transform.position = Sobre(i % 5, i / 5, 0);
            casilleros[new Punto(i % 5, i / 5)] = new Casillero { componenteGrafico = c };
        }
        mapa = new Mapa(casilleros);
        ch = Con<CamaraHelper>("camaras");
        ch.camaraPrincipal = Con<CamaraModel>("principal").gameObject;
        h = Con<RobotMovimientoHelper>("movimiento");
        foreach (var n in Nombres)
        {
            var p = Host.Prefab(Objeto(n));
            Objeto("camara", p);
            if (n != "Drone")
            {
                // Only the Drone prefab gets no Animator.
                p.AddComponent<Animator>();
            }
            // Fills the public fields prefabRobotExplorador, prefabRobotLaserbot and so on by
            // name.
            typeof(RobotMovimientoHelper).GetField("prefabRobot" + n).SetValue(h, p);
        }
        h.sliderVelocidad = Con<Slider>("velocidad").gameObject;
        h.camaraHelper = ch.gameObject;
        // Placeholder selected object; the first test expects crearModelo to replace it, so after
        // a frame the previous one compares equal to null.
        h.robotSeleccionadoUI = Objeto("robot", tablero);
        h.padreMapa = tablero;
    }

    Robot Crear(int tipo)
    {
        // Looks up the type "Robot" + name in the Juego assembly and passes the map and the helper
        // object, with the other three arguments null.
        var r = (Robot)Activator.CreateInstance(Type.GetType("Robot" + Nombres[tipo] + ",Juego"), mapa, h.gameObject, null, null, null);
        h.crearModelo(r);
        return r;
    }

    /// <summary>
    /// For example, square (1, 1) at the default height is (7, 0.3, 7).
    /// </summary>
    static Vector3 Sobre(int x, int y, float alto = 0.3f) => new Vector3(5 + 2 * x, alto, 5 + 2 * y);
    static void Cerca(Vector3 esperado, Vector3 real) => Assert.True(esperado == real, esperado + " != " + real);
    static bool Activo(string nombre) => GameObject.Find(nombre) != null;

    [Fact]
    public void CrearModeloPoneElRobotElegidoEnElCasilleroInicial()
    {
        Nivel();
        // Model heights per robot, in Nombres order.
        float[] alturas = { 0.3f, 0.7f, 1f, 0.37f };
        for (int i = 0; i < 4; i++)
        {
            var anterior = h.robotSeleccionadoUI;
            var r = Crear(i);
            Host.Frame();
            var m = r.componenteGrafico.transform;
            Assert.True(anterior == null && h.robotSeleccionadoUI == m.gameObject && m.name.StartsWith(Nombres[i]) && m.parent == h.padreMapa.transform);
            // New models face Euler(0, 90, 0), which is along +x, so avanzar from (1, 1) reaches
            // (2, 1).
            Assert.True(m.rotation == Quaternion.Euler(0, 90, 0));
            Cerca(Sobre(1, 1, alturas[i]), m.position);
            Assert.True(Activo("principal") && !Activo("camara"));
            ch.activarCamaraRobot();
            Assert.True(Activo("camara") && !Activo("principal"));
            r.avanzar();
            Host.FramesUntil(() => m.position == Sobre(2, 1, alturas[i]));
        }
    }

    [Fact]
    public void AvanzarYGirarLlevanElModeloDeCasilleroEnCasillero()
    {
        Nivel();
        var r = Crear(0);
        var m = r.componenteGrafico.transform;
        var a = m.GetComponent<Animator>();
        // From (1, 1) facing +x: two steps reach (3, 1), a left turn faces +z, a step reaches (3,
        // 2) and a right turn faces +x again. mover is true on the frame after each command, and
        // the loop waits for it to clear.
        foreach (var paso in new Action[] { r.avanzar, r.avanzar, r.girarIzquierda, r.avanzar, r.girarDerecha })
        {
            paso();
            Host.Frame();
            Assert.True(a.GetBool("mover"));
            Host.FramesUntil(() => !a.GetBool("mover"));
        }
        Cerca(Sobre(3, 2), m.position);
        Assert.True(m.rotation == Quaternion.Euler(0, 90, 0));
        // At speed 100 a command finishes within one frame, so the turn and the step reach (3, 3)
        // with mover already false.
        h.sliderVelocidad.GetComponent<Slider>().value = 100;
        h.setVelocidad();
        r.girarIzquierda();
        Host.Frame();
        r.avanzar();
        Host.Frame();
        Assert.False(a.GetBool("mover"));
        Cerca(Sobre(3, 3), m.position);
        // volver puts the model back on (1, 1) facing +x, and the next step again lands on (2, 1).
        h.volver(r);
        Cerca(Sobre(1, 1), m.position);
        Assert.True(m.rotation == Quaternion.Euler(0, 90, 0));
        r.avanzar();
        Host.Frame();
        Cerca(Sobre(2, 1), m.position);
    }

    [Fact]
    public void SeleccionMuestraCadaRobotConSusBloques()
    {
        var s = Con<RobotSeleccionHelper>("seleccion");
        // Each GameObject field not starting with "prefab" gets an object of the same name, with a
        // Text for fields starting with "texto", so GameObject.Find can check them by field name.
        foreach (var f in typeof(RobotSeleccionHelper).GetFields().Where(f => f.FieldType == typeof(GameObject) && !f.Name.StartsWith("prefab")))
        {
            f.SetValue(s, f.Name.StartsWith("texto") ? Con<Text>(f.Name).gameObject : Objeto(f.Name));
        }
        var bloque = s.prefabInstruccion = Host.Prefab(Objeto("bloque"));
        bloque.AddComponent<Draggable>();
        bloque.AddComponent<Button>();
        Con<Text>("texto", bloque);
        // Only Explorador and Drone are owned, indices 0 and 2, so the padlocks of the odd indices
        // show.
        var dados = new List<Robot> { new RobotExplorador(null, null, null, null, null), new RobotDrone(null, null, null, null, null) };
        s.inicializar(dados);
        for (int i = 0; i < 4; i++)
        {
            var n = Nombres[i];
            Assert.Equal(i % 2 == 1, Activo("Candado" + n));
            s.cambiarDatos(n.ToLower());
            Host.Frame();
            Assert.All(Nombres, o => Assert.True(Activo("hightlight" + o) == (o == n) && Activo("imagenRobot" + o) == (o == n)));
            Assert.Equal(new[] { "NOMBRE", "DESCRIPCION", "DONDE_SE_CONSIGUE" }.Select(c => I18n.Instance.getString("ROBOT_" + n.ToUpper() + "_" + c)),
                new[] { s.textoNombre, s.textoDescripcion, s.textoDondeSeConsigue }.Select(g => g.GetComponent<Text>().text));
            // robotClickeado is one of the owned robots only when the chosen robot is owned.
            Assert.Equal(i % 2 == 0, dados.Contains(s.robotClickeado));
            // robotSeleccionado changes only to owned robots: dados[i / 2] gives Explorador for i
            // 0 and 1 and Drone for i 2 and 3.
            Assert.Same(dados[i / 2], s.robotSeleccionado);
            var lista = s.instruccionesPanelUI.transform.Cast<Transform>().ToList();
            Assert.Equal(new[] { "Avanzar", "Girar a la izquierda", "Girar a la derecha" }, lista.Select(b => b.GetComponentInChildren<Text>().text));
            // The instruction list shown is for display only: its blocks have no Draggable and a
            // disabled Button.
            Assert.All(lista, b => Assert.True(b.GetComponent<Draggable>() == null && !b.GetComponent<Button>().enabled));
        }
        s.abrirPanelDeEleccionDeRobot();
        Assert.True(Activo("panelEleccionDeRobot"));
        s.cerrarPanelDeEleccionDeRobot();
        Assert.False(Activo("panelEleccionDeRobot"));
    }

    [Fact]
    public void LaRuedaYElBotonDerechoMuevenLaCamaraPrincipal()
    {
        Nivel();
        Crear(0);
        var modelo = ch.camaraPrincipal.GetComponent<CamaraModel>();
        modelo.permitirVistaAerea = modelo.permitirRotacion = true;
        modelo.centroRotacion = new Vector3(9, 0, 9);
        var t = modelo.transform;
        var inicio = t.position = new Vector3(9, 4, 0);
        // A scroll of 1 keeps moving the camera for five frames and lifts it more than 2 units;
        // the opposite scroll brings it back.
        Assert.Equal(5, Pasos(t, 1));
        Assert.True(t.position.y > inicio.y + 2);
        Assert.Equal(5, Pasos(t, -1));
        Cerca(inicio, t.position);
        Host.SetMousePosition(new Vector3(100, 0));
        Host.SetMouseButton(1, true);
        Host.Frame();
        Host.SetMousePosition(new Vector3(80, 0));
        Host.Frame();
        // Holding the right button and moving the mouse 20 pixels left is expected to turn the
        // camera -5 degrees about the vertical axis through centroRotacion.
        Cerca(modelo.centroRotacion + Quaternion.AngleAxis(-5, new Vector3(0, 1, 0)) * (inicio - modelo.centroRotacion), t.position);
        Host.SetMousePosition(new Vector3(120, 0));
        Host.Frame();
        // Moving the mouse on to 120 is expected to return the camera to its start.
        Cerca(inicio, t.position);
        ch.activarCamaraRobot();
        ch.activarCamaraPrincipal();
        Assert.True(!Activo("camara") && Activo("principal"));
    }

    /// <summary>
    /// Counts the frames in which the camera moved. n starts at -1, and the first check passes
    /// unless the camera sits at the origin. The loop stops at the first frame with no movement, or
    /// after 9.
    /// </summary>
    static int Pasos(Transform t, float eje)
    {
        Host.SetAxis("Mouse ScrollWheel", eje);
        var n = -1;
        for (var antes = Vector3.zero; antes != t.position && n < 9; n++)
        {
            antes = t.position;
            Host.Frame();
        }
        return n;
    }
}
