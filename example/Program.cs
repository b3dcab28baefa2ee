// Hace la parte del reproductor de Unity: arma la escena, llama a Start y luego juega un frame por línea de entrada:
// "pagina ESTADO" (la cámara informa el seguimiento), "tecla TECLA" (Escape es el botón atrás de Android),
// "boton METODO" (un clic en el botón conectado a ese método). Termina con Application.quitting o al acabar la entrada.
using System;
using UnityEngine;
using Vuforia;

var canvas = new GameObject("CanvasPrincipal");
var animadorCanvas = canvas.AddComponent<Animator>();
canvas.AddComponent<ScriptCanvasPrincipal>();
var pagina = new GameObject("Pagina1");
var camara = pagina.AddComponent<TrackableBehaviour>();
var animadorPagina = pagina.AddComponent<Animator>();
pagina.AddComponent<Default>();
var modelo = new GameObject("ModeloVista");
modelo.AddComponent<ModeloVista>();
GameObject[] escena = { canvas, pagina, modelo };

var salir = false;
Application.quitting += () => salir = true;
foreach (var objeto in escena)
    objeto.SendMessage("Start");

string linea;
while (!salir && (linea = Console.ReadLine()) != null)
{
    Input.teclaPulsada = KeyCode.None;
    switch (linea.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        case ["pagina", var estado] when Enum.TryParse(estado, out TrackableBehaviour.Status nuevo):
            camara.InformarEstado(nuevo);
            break;
        case ["tecla", var tecla]:
            Enum.TryParse(tecla, out Input.teclaPulsada);
            break;
        case ["boton", var metodo]:
            (metodo == "BotonSalir" ? modelo : canvas).SendMessage(metodo);
            break;
    }
    foreach (var objeto in escena)
        objeto.SendMessage("Update");
    Console.WriteLine("CanvasPrincipal: paginaDetectada={0} buscando={1} hayActualizacion={2} | Pagina1: paginaDetectada={3}",
        animadorCanvas.GetBool("paginaDetectada"), animadorCanvas.GetBool("buscando"),
        animadorCanvas.GetBool("hayActualizacion"), animadorPagina.GetBool("paginaDetectada"));
}
