// Stand-in for the Unity engine, not Unity itself: the small engine classes that the scripts in src/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Writes to standard output; Unity sends the message to its Console window and log file
        /// instead.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class AsyncOperation : YieldInstruction
    {
        internal Task task;
        internal bool Finish()
        {
            task.Wait();
            return true;
        }
    }

    // Kept in a file (Player.prefsFile), so that the next start finds them.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> Read() => File.Exists(Player.prefsFile)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Player.prefsFile))
            : new Dictionary<string, string>();

        static void Write(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or the application quits.
            File.WriteAllText(Player.prefsFile, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static string GetString(string key) => Read().GetValueOrDefault(key, "");
        public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
        public static void SetString(string key, string value) => Write(key, value);
        public static void SetInt(string key, int value) => Write(key, value.ToString());
    }

    // Public fields, handed on to System.Text.Json; as with Unity's serializer a list that the JSON lacks comes back empty.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            var result = JsonSerializer.Deserialize<T>(json, options);
            FillLists(result);
            return result;
        }

        static void FillLists(object o)
        {
            foreach (var field in o.GetType().GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var list = (IList)field.GetValue(o) ?? (IList)Activator.CreateInstance(field.FieldType);
                field.SetValue(o, list);
                foreach (var item in list) FillLists(item);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => Player.scenes[buildIndex].name;
        public GameObject[] GetRootGameObjects() => Player.objects.Where(o => o.transform.parent == null && !o.kept).ToArray();
    }

    // The load is carried out after the current frame.
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Player.activeScene };
        public static void LoadScene(int sceneBuildIndex) => Player.pendingScene = sceneBuildIndex;
        /// <summary>
        /// A name missing from the build list gives index -1, which leaves no load pending, so
        /// nothing happens and nothing is logged; Unity logs an error for such a scene instead.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(Player.scenes, s => s.name == sceneName));
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text = "";
    }

    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color;
    }
}
