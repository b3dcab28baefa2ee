using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using Vuforia;
using Xunit;
using static Vuforia.TrackableBehaviour.Status;

// Una sola clase: el stand-in guarda estado estático (escena, ModeloVista.Instance, Console), así que nada va en paralelo.
public class Pruebas : IDisposable
{
    readonly GameObject canvas, pagina, modelo;
    readonly Animator animadorCanvas, animadorPagina;
    readonly ScriptCanvasPrincipal botones;
    readonly TrackableBehaviour camara;
    readonly Default detector;
    readonly StringWriter salida = new StringWriter();
    /// <summary>
    /// encontradas and perdidas count OnTargetFound and OnTargetLost calls, and salidas counts
    /// Application.quitting events.
    /// </summary>
    int encontradas, perdidas, salidas;

    // La escena como la arma el programa: canvas, página con su seguimiento y ModeloVista.
    public Pruebas()
    {
        Console.SetOut(salida);
        Application.quitting += Salir;
        canvas = new GameObject("CanvasPrincipal");
        animadorCanvas = canvas.AddComponent<Animator>();
        botones = canvas.AddComponent<ScriptCanvasPrincipal>();
        pagina = new GameObject("Pagina1");
        camara = pagina.AddComponent<TrackableBehaviour>();
        animadorPagina = pagina.AddComponent<Animator>();
        detector = pagina.AddComponent<Default>();
        detector.OnTargetFound = new UnityEvent();
        detector.OnTargetFound.AddListener(() => encontradas++);
        detector.OnTargetLost = new UnityEvent();
        detector.OnTargetLost.AddListener(() => perdidas++);
        modelo = new GameObject("ModeloVista");
        modelo.AddComponent<ModeloVista>();
        // Start goes only to the page, so the canvas and model scripts have not run Start when a
        // test begins.
        pagina.SendMessage("Start");
    }

    void Salir() => salidas++;

    public void Dispose()
    {
        Application.quitting -= Salir;
        // Destroy removes each object from the static scene list, so the next test's Find calls do
        // not see these objects.
        foreach (var objeto in new[] { canvas, pagina, modelo })
            UnityEngine.Object.Destroy(objeto);
    }

    (bool, bool, bool) Parametros() => (animadorCanvas.GetBool("paginaDetectada"), animadorCanvas.GetBool("buscando"),
        animadorPagina.GetBool("paginaDetectada"));

    [Fact]
    public void PaginaEncontradaYPerdida()
    {
        // Going from the initial NO_POSE to TRACKED is expected to fire one found event and to
        // turn the canvas from searching to detected.
        camara.InformarEstado(TRACKED);
        Assert.Equal((true, false, true), Parametros());
        Assert.Equal((1, 0), (encontradas, perdidas));
        camara.InformarEstado(NO_POSE);
        Assert.Equal((false, true, false), Parametros());
        Assert.Equal((1, 1), (encontradas, perdidas));
    }

    [Fact]
    public void FiltroPorDefectoMantieneLaPaginaConSeguimientoDegradado()
    {
        camara.InformarEstado(TRACKED);
        camara.InformarEstado(EXTENDED_TRACKED);
        // With the default filter, EXTENDED_TRACKED and LIMITED still count as found, so no lost
        // event follows.
        camara.InformarEstado(LIMITED);
        Assert.Equal((1, 0), (encontradas, perdidas));
    }

    [Fact]
    public void FiltroTrackedPierdeLaPaginaEnExtendedTracked()
    {
        // The Tracked filter is expected to treat EXTENDED_TRACKED as lost.
        detector.StatusFilter = Default.TrackingStatusFilter.Tracked;
        camara.InformarEstado(TRACKED);
        camara.InformarEstado(EXTENDED_TRACKED);
        Assert.Equal((1, 1), (encontradas, perdidas));
    }

    [Fact]
    public void SoloElPrimerInformeSinSeguimientoDisparaPerdida()
    {
        // The first NO_POSE fires a lost event even though nothing was found before, and the
        // repeated NO_POSE fires nothing more.
        camara.InformarEstado(NO_POSE);
        camara.InformarEstado(NO_POSE);
        Assert.Equal((0, 1), (encontradas, perdidas));
        Assert.True(animadorCanvas.GetBool("buscando"));
    }

    [Fact]
    public void TrasDestroyNingunInformeLlegaAlManejador()
    {
        // Destroy sends OnDestroy to the page's components before the status report arrives.
        UnityEngine.Object.Destroy(pagina);
        camara.InformarEstado(TRACKED);
        Assert.Equal(0, encontradas);
    }

    // Un servidor en 127.0.0.1 hace de proxy para la URL fija de ModeloVista; sin título no hay servidor.
    static Task<string> Servir(string titulo)
    {
        // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
        var servidor = new TcpListener(IPAddress.Loopback, 0);
        servidor.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)servidor.LocalEndpoint).Port);
        if (titulo == null)
        {
            servidor.Stop();
            return Task.FromResult<string>(null);
        }
        return Task.Run(() =>
        {
            using var cliente = servidor.AcceptTcpClient();
            using var flujo = cliente.GetStream();
            var lector = new StreamReader(flujo);
            var peticion = lector.ReadLine();
            // Skips the header lines up to the blank line that ends them, leaving only the first
            // line to return.
            while (lector.ReadLine() != "") { }
            var cuerpo = "{\"id\":4706,\"title\":{\"rendered\":\"" + titulo + "\"},\"content\":{\"rendered\":\"\",\"protected\":false}}";
            flujo.Write(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + cuerpo.Length + "\r\nConnection: close\r\n\r\n" + cuerpo));
            servidor.Stop();
            return peticion;
        });
    }

    [Theory]
    [InlineData("12", true)]
    [InlineData("11", false)]
    [InlineData(null, false)]
    public async Task VerificaActualizacionConElTituloDeLaPagina(string titulo, bool hayActualizacion)
    {
        var peticion = Servir(titulo);
        modelo.SendMessage("Start");
        Assert.Equal(hayActualizacion, animadorCanvas.GetBool("hayActualizacion"));
        // A proxied request starts with the absolute URL, which is why the expected request line
        // begins with the full address followed by a space.
        if (titulo != null)
            Assert.StartsWith("GET http://books.example/wp-json/wp/v2/pages/4706 ", await peticion);
        else
            Assert.Contains("No es posible establecer conexión con el repositorio", salida.ToString());
    }

    [Fact]
    public void UnSegundoModeloVistaSeDestruye()
    {
        var primero = modelo.GetComponent<ModeloVista>();
        var segundo = new GameObject("ModeloVista2");
        // AddComponent runs Awake at once, and the test expects the second instance to destroy its
        // object there, so Find returns null.
        segundo.AddComponent<ModeloVista>();
        Assert.Null(GameObject.Find("ModeloVista2"));
        Assert.Same(primero, ModeloVista.Instance);
    }

    [Fact]
    public void BotonesDelCanvas()
    {
        botones.IniciarBusqueda();
        Assert.True(animadorCanvas.GetBool("buscando"));
        animadorCanvas.SetBool("hayActualizacion", true);
        botones.masTarde();
        Assert.False(animadorCanvas.GetBool("hayActualizacion"));
        botones.actualizar();
        Assert.Contains("OpenURL: http://books.example/app/", salida.ToString());
        botones.salir();
        Assert.Equal(1, salidas);
    }

    [Fact]
    public void EscapeYBotonSalirCierranLaApp()
    {
        modelo.SendMessage("Update");
        Assert.Equal(0, salidas);
        // teclaPulsada is static, so it is reset right after the Update call to keep Escape from
        // reaching later frames.
        Input.teclaPulsada = KeyCode.Escape;
        modelo.SendMessage("Update");
        Input.teclaPulsada = KeyCode.None;
        Assert.Equal(1, salidas);
        modelo.GetComponent<ModeloVista>().BotonSalir();
        Assert.Equal(2, salidas);
    }
}
