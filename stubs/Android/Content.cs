// Stand-in for Android's contexts, intents, shared preferences and resources (the phone's OS; a plain stand-in).
// Shared preferences are kept in a file in the app's data folder; resources are read from the app's
// Resources folder by the names of its Resource ids.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public abstract class Context
    {
        // The app's data folder (a setting).
        internal static string DataDir = Path.Combine(Path.GetTempPath(), "wings-savior");
        static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            var path = Path.Combine(DataDir, "shared_prefs", name + ".xml");
            if (!preferences.TryGetValue(path, out var found))
            {
                found = preferences[path] = new SharedPreferences(path);
            }
            return found;
        }

        public string GetString(int resId)
        {
            return Resources.Strings(resId);
        }

        public void StartService(Intent service)
        {
            Service.Start(service);
        }
    }

    public class ContextWrapper : Context
    {
        public Resources Resources { get; } = new Resources();
    }

    public class Intent
    {
        internal readonly Type Component;

        /// <summary>
        /// packageContext is ignored, and only the class is kept.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        void Apply();
    }

    // Android's own file format: <map><int name=".." value=".." /><string name="..">..</string></map>
    internal class SharedPreferences : ISharedPreferences
    {
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal SharedPreferences(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {
                foreach (var entry in XDocument.Load(path).Root.Elements())
                {
                    // Only int entries are read as numbers. Any other element keeps its inner
                    // text, which is empty for Android's boolean, long and float entries because
                    // they hold their value in an attribute; Android instead restores each typed
                    // value.
                    values[(string)entry.Attribute("name")] = entry.Name == "int" ? (int)entry.Attribute("value") : entry.Value;
                }
            }
        }

        public int GetInt(string key, int defValue) => values.TryGetValue(key, out var value) ? (int)value : defValue;

        public string GetString(string key, string defValue) => values.TryGetValue(key, out var value) ? (string)value : defValue;

        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences preferences;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            internal Editor(SharedPreferences preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutInt(string key, int value)
            {
                changes[key] = value;
                return this;
            }

            public void Apply()
            {
                foreach (var change in changes)
                {
                    preferences.values[change.Key] = change.Value;
                }
                // Apply writes the whole file before it returns, unlike Android, where Apply
                // updates memory at once and writes the file in the background.
                Directory.CreateDirectory(Path.GetDirectoryName(preferences.path));
                new XElement("map", preferences.values.Select(v => v.Value is int
                    ? new XElement("int", new XAttribute("name", v.Key), new XAttribute("value", v.Value))
                    : new XElement("string", new XAttribute("name", v.Key), v.Value))).Save(preferences.path);
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        // The screen the host was given.
        internal static Android.Util.DisplayMetrics Display = new Android.Util.DisplayMetrics(720, 1420);

        public Android.Util.DisplayMetrics DisplayMetrics => Display;

        public string GetString(int id)
        {
            return Strings(id);
        }

        internal static string Strings(int id)
        {
            var name = NameOf("String", id);
            // A string name that is not found makes Single throw InvalidOperationException here,
            // where Android throws Resources.NotFoundException.
            return XDocument.Load(PathOf("values", "strings.xml")).Root.Elements("string").Single(s => (string)s.Attribute("name") == name).Value;
        }

        internal static string PathOf(string folder, string file)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", folder, file);
        }

        // The name of an id in the app's Resource class (kind: Raw, String, Layout, Id, Drawable), or null.
        internal static string NameOf(string kind, int id)
        {
            return Ids(kind).FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;
        }

        internal static int IdOf(string kind, string name)
        {
            return (int)Ids(kind).Single(f => f.Name == name).GetValue(null);
        }

        static FieldInfo[] Ids(string kind)
        {
            return Application.App.GetTypes().Single(t => t.Name == "Resource" && t.DeclaringType == null).GetNestedType(kind).GetFields();
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
