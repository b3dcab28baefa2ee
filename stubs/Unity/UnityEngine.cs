// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.Networking), not Unity's code:
// only the members that src/ calls, plus the few by which the player's part (example/, tests/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        bool destruido;

        // Como en Unity, un objeto destruido vale false y se compara igual a null.
        public static implicit operator bool(Object o) => o is not null && !o.destruido;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction happens at once here, sending OnDestroy and taking the object out of the
        /// scene list, while Unity defers the actual destroy to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.SendMessage("OnDestroy");
                GameObject.escena.Remove(go);
                go.componentes.ForEach(c => c.destruido = true);
            }
            obj.destruido = true;
        }

        // No hay carga de escenas.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> escena = new List<GameObject>();
        internal readonly List<Component> componentes = new List<Component>();
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            escena.Add(this);
        }

        public static GameObject Find(string name) => escena.Find(go => go.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            var componente = new T { gameObject = this };
            componentes.Add(componente);
            Llamar(componente, "Awake");
            return componente;
        }

        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();

        // Llama al método en cada componente, sea cual sea su acceso.
        public void SendMessage(string methodName)
        {
            foreach (var componente in componentes.ToArray())
                Llamar(componente, methodName);
        }

        /// <summary>
        /// A component without the method is skipped silently, whereas Unity's SendMessage logs an
        /// error by default when no receiver is found.
        /// </summary>
        static void Llamar(Component componente, string metodo) =>
            componente.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(componente, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        // La operación que la rutina cede ya ha terminado: se recorre la rutina entera.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> parametros = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parametros[name] = value;

        public bool GetBool(string name) => parametros.GetValueOrDefault(name);
    }

    public class AsyncOperation { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        // La tecla que el reproductor dice que bajó en este frame.
        public static KeyCode teclaPulsada;

        public static bool GetKeyDown(KeyCode key) => teclaPulsada == key;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and returns; a Unity player would also shut down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        // No hay navegador.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) =>
            JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action llamadas;

        public void AddListener(Action call) => llamadas += call;

        public void Invoke() => llamadas?.Invoke();
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        public bool isNetworkError, isHttpError, isDone;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        UnityWebRequest(string url) => this.url = url;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        // GET real; un cliente nuevo en cada petición toma el proxy vigente.
        public AsyncOperation SendWebRequest()
        {
            try
            {
                using var cliente = new HttpClient();
                // Blocks until the response arrives, so isDone is already true on return, unlike
                // Unity, where the request runs in the background.
                using var respuesta = cliente.GetAsync(url).GetAwaiter().GetResult();
                downloadHandler.data = respuesta.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                isHttpError = (int)respuesta.StatusCode >= 400;
                if (isHttpError)
                    error = "HTTP/1.1 " + (int)respuesta.StatusCode + " " + respuesta.ReasonPhrase;
            }
            catch (HttpRequestException e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            isDone = true;
            return new AsyncOperation();
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public byte[] data;
    }
}
