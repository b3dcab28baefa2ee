using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Text;

/// <summary>
/// Persistent singleton that checks the remote version once at start and quits on Escape, which
/// Unity maps to the Android back button.
/// </summary>
public class ModeloVista : MonoBehaviour
{
    public static ModeloVista Instance { get; private set; }

    int version;
    
    void Awake()
    {
        // First we check if there are any other instances conflicting
        if (Instance != null && Instance != this)
        {
            // If that is the case, we destroy this duplicate
            Destroy(gameObject);
            // Returning here stops a duplicate from replacing Instance or being kept alive.
            return;
        }

        // Here we save our singleton instance
        Instance = this;

        // Furthermore we make sure that we don't destroy between scenes (this is optional)
        DontDestroyOnLoad(gameObject);
    }
    

    // Start is called before the first frame update
    void Start()
    {
        iniciarValores();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Botón Salir presionado");
            Application.Quit();
        }
    }
    
    public void iniciarValores()
    {
        // Local app version, compared with the integer in the page title.
        version = 11;
        StartCoroutine(verificarActualizacion());
    }
    

    public IEnumerator verificarActualizacion()
    {
        string uri = "http://books.example/wp-json/wp/v2/pages/4706";

        // Request and wait for the desired page.
        using (UnityWebRequest webData = UnityWebRequest.Get(uri))
        {
            yield return webData.SendWebRequest();

            // Failures are only logged, so the update prompt is not shown.
            if (webData.isNetworkError || webData.isHttpError)
            {
                Debug.Log(webData.error);
                Debug.Log("No es posible establecer conexión con el repositorio");

            }
            else if (webData.isDone)
            {
                string dat = Encoding.UTF8.GetString(webData.downloadHandler.data);


                // JsonUtility fills only fields declared in WpJson. Keys absent from the response
                // leave those fields at their defaults.
                WpJson pagina = JsonUtility.FromJson<WpJson>(dat);


                Debug.Log("id: "+pagina.id);
                Debug.Log("title: "+pagina.title.rendered);
                Debug.Log("Content: "+pagina.content.rendered);

                // The title must be an integer string, or Int32.Parse throws. For example, "12"
                // against version 11 shows the prompt, while "11" does not.
                if (Int32.Parse(pagina.title.rendered) > version)
                {
                    Debug.Log("Necesito actualizar");
                    // Looked up on each check because this object outlives scene loads.
                    GameObject CanvasPrincipal = GameObject.Find("CanvasPrincipal");
                    Animator AnimatorControllerCanvasPrincipal = CanvasPrincipal.GetComponent<Animator>();
                    AnimatorControllerCanvasPrincipal.SetBool("hayActualizacion", true);
                }
                else
                {
                    Debug.Log("No necesito actualizar");
                }
            }
            

            
        }
    }

    public void BotonSalir()
    {
        Application.Quit();
        // Application.Quit does nothing in the Editor, so this log still appears there.
        Debug.Log("Comando Salir ejecutado");
    }
}
