/*
 * Handles the main canvas buttons: setting or clearing the Animator's "buscando" and
 * "hayActualizacion" flags, opening the update page, or quitting the application.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScriptCanvasPrincipal : MonoBehaviour
{
    Animator animatorControllerCanvasPrincipal;
    
    void Awake()
    {
        // Cached once in Awake for every handler, so each handler needs an Animator on this same
        // object.
        animatorControllerCanvasPrincipal = GetComponent<Animator>();
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void IniciarBusqueda()
    {
        animatorControllerCanvasPrincipal.SetBool("buscando", true);
    }

    public void masTarde()
    {
        animatorControllerCanvasPrincipal.SetBool("hayActualizacion", false);
        Debug.Log("Botón Más Tarde presionado");
    }

    public void actualizar()
    {
        Application.OpenURL("http://books.example/app/");
        Debug.Log("Botón actualizar presionado");
    }

    public void salir()
    {
        Debug.Log("Botón Salir Presionado");
        Application.Quit();
    }

}
