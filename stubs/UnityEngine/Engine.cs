// Plain stand-in of the Unity engine: application, web requests, waits, sound, animation, textures,
// input, cursor and resources. Sound, video and animation play nothing: they keep what they were told.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        // The setting PERSISTENT_DATA_PATH names the folder; the current folder when it is not set.
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory();

        public static void Quit() => Host.quitRequested = true;
    }

    public class WaitForSeconds
    {
        internal float fin;

        public WaitForSeconds(float seconds) => fin = Time.time + seconds;
    }

    /// <summary>
    /// A real HTTP request, made when the object is built: GET without post data, POST with it.
    /// text is the body ("" when no answer came); error is set when no answer came or the status
    /// is an error.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text = "";
        public string error;
        public bool isDone = true;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var pedido = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                pedido.Content = new ByteArrayContent(postData);
                pedido.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            foreach (var h in headers ?? new Dictionary<string, string>())
            {
                pedido.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            try
            {
                var respuesta = cliente.Send(pedido);
                text = new StreamReader(respuesta.Content.ReadAsStream()).ReadToEnd();
                if (!respuesta.IsSuccessStatusCode)
                {
                    error = (int)respuesta.StatusCode + " " + respuesta.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public class WWWForm
    {
        private readonly List<string> campos = new List<string>();

        public void AddField(string fieldName, string value) =>
            campos.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", campos));
    }

    public class AudioClip : Object
    {
        public float length;

        public bool LoadAudioData() => true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Keeps the triggers set, in order, and the bools, to be read back.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class MovieTexture : Texture
    {
        public float duration;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        internal Type tipo;

        public RequireComponent(Type requiredComponent) => tipo = requiredComponent;
    }

    /// <summary>Reports what the host set with Host.SetAxis, SetMouseButton and SetMousePosition.</summary>
    public static class Input
    {
        internal static Dictionary<string, float> ejes = new Dictionary<string, float>();
        internal static HashSet<int> botones = new HashSet<int>();
        internal static HashSet<int> bajados = new HashSet<int>();

        public static Vector3 mousePosition { get; internal set; }

        public static float GetAxis(string axisName) => ejes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetMouseButton(int button) => botones.Contains(button);
        public static bool GetMouseButtonDown(int button) => bajados.Contains(button);
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        // A null texture is the default cursor.
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Host.cursor = texture;
    }

    public static class Resources
    {
        // Loading a file again gives the same asset object, as in Unity.
        private static readonly Dictionary<string, Object> cargados = new Dictionary<string, Object>();

        /// <summary>An object per file of that folder of the project's Resources/, named after the file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var carpeta = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return (Directory.Exists(carpeta) ? Directory.GetFiles(carpeta) : new string[0]).OrderBy(f => f).Select(f =>
            {
                var clave = typeof(T).FullName + "|" + Path.GetFullPath(f);
                if (!cargados.TryGetValue(clave, out var o))
                {
                    o = (T)Activator.CreateInstance(typeof(T), true);
                    o.name = Path.GetFileNameWithoutExtension(f);
                    cargados[clave] = o;
                }
                return (T)o;
            }).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are not part of this stand-in: the name is kept for the host to read.
        public static void LoadScene(string sceneName) => Host.loadedScene = sceneName;
    }
}

namespace UnityEngine.Networking
{
    internal class EspacioDeNombres { }
}
