// Stand-in for the Unity engine (the host, not rebuilt): time, input, screen, application, log,
// resources, JSON, attributes, events, the event system and web requests. Members marked "host"
// are not Unity's: the example and the tests play the engine through them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>host: this frame's touches; cleared when the frame ends.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        /// <summary>
        /// Fixed at 360 by 640 pixels in this stub, whatever the display; Unity reports the actual
        /// size of the window or screen.
        /// </summary>
        public static int width => 360;
        public static int height => 640;
    }

    public enum RuntimePlatform { LinuxEditor, WindowsEditor, WebGLPlayer }

    public static class Application
    {
        /// <summary>The Assets folder of the current directory, the project's root.</summary>
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        /// <summary>host: settable, so a run plays either the editor or a WebGL player.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Errors go to standard output exactly as Log does here; Unity records them as error-level
        /// messages in its console and log.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>The file at that path in any Resources folder under Assets: .json or .txt gives a
        /// TextAsset, .prefab a GameObject built from its Unity YAML. Null when there is none.</summary>
        public static Object Load(string path)
        {
            if (!Directory.Exists(Application.dataPath)) return null;
            foreach (var folder in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories))
                foreach (var ext in new[] { ".json", ".txt", ".prefab" })
                {
                    var file = Path.Combine(folder, path + ext);
                    if (File.Exists(file)) return ext == ".prefab" ? LoadPrefab(file) : new TextAsset(File.ReadAllText(file));
                }
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var found = Load(path);
            return systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }

        /// <summary>One object of a prefab: its name, its components by type name, m_LocalScale and a
        /// BoxCollider2D's m_Size.</summary>
        static GameObject LoadPrefab(string file)
        {
            var go = new GameObject(Path.GetFileNameWithoutExtension(file), false);
            Component current = null;
            foreach (var raw in File.ReadLines(file))
            {
                var line = raw.Trim();
                if (!raw.StartsWith(" ") && line.EndsWith(":") && !line.StartsWith("%"))
                {
                    var type = typeof(Object).Assembly.GetType("UnityEngine." + line.TrimEnd(':'));
                    current = type == typeof(Transform) ? go.transform
                        : type != null && typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) ? (Component)Activator.CreateInstance(type) : null;
                    if (current != null && current != go.transform) { current.gameObject = go; go.components.Add(current); }
                }
                else if (line.StartsWith("m_Name: ")) go.name = line.Substring(8);
                else if (line.StartsWith("m_LocalScale: ")) go.transform.localScale = Vector(line);
                else if (line.StartsWith("m_Size: ") && current is BoxCollider2D box) { var v = Vector(line); box.size = new Vector2(v.x, v.y); }
            }
            return go;
        }

        static Vector3 Vector(string line)
        {
            float Get(string key)
            {
                int at = line.IndexOf(key + ": ", StringComparison.Ordinal);
                if (at < 0) return 0;
                var rest = line.Substring(at + key.Length + 2);
                return float.Parse(new string(rest.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-' || c == 'e' || c == 'E').ToArray()), System.Globalization.CultureInfo.InvariantCulture);
            }
            return new Vector3(Get("x"), Get("y"), Get("z"));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Fills the public fields that the JSON names; the others keep their defaults.</summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>host: the fingers that are over UI this frame.</summary>
        public static readonly HashSet<int> pointersOverUI = new HashSet<int>();

        public static EventSystem current { get; private set; }

        void OnEnable() => current = this;

        /// <summary>
        /// Only membership in pointersOverUI counts in this stub; Unity decides by raycasting the
        /// pointer against UI objects.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => pointersOverUI.Contains(pointerId);
    }
}

namespace UnityEngine.Networking
{
    public class AsyncOperation : YieldInstruction { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>A web request through HttpClient, completed when it is sent.</summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// Requests here give up after 30 seconds and end as ConnectionError; a UnityWebRequest has
        /// no timeout unless its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly HttpMethod method;
        readonly string url;
        readonly byte[] body;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url) : this(url, HttpMethod.Get, null) { }

        UnityWebRequest(string url, HttpMethod method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
        }

        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }

        /// <summary>A form POST of the given text.</summary>
        public static UnityWebRequest Post(string uri, string postData) =>
            new UnityWebRequest(uri, HttpMethod.Post, Encoding.UTF8.GetBytes(postData)) { downloadHandler = new DownloadHandlerBuffer() };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>
        /// The request is sent and its whole body read before this returns, blocking the caller, so
        /// result and error are already final; in Unity the call returns at once and they settle
        /// later.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            try
            {
                using var response = client.Send(request);
                var bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (downloadHandler != null) downloadHandler.data = bytes;
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>The response is read whole when sent, so nothing is held to release.</summary>
        public void Dispose() { }
    }
}
