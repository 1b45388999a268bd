// Stand-in for the small Android and Java types the game names (the phone's OS; a plain stand-in):
// bundles, binders, display metrics, views and windows, toasts (printed), the machine's locale.
using System;
using Android.App;

namespace Android.OS
{
    public class Bundle
    {
        internal readonly System.Collections.Generic.Dictionary<string, object> Values = new System.Collections.Generic.Dictionary<string, object>();

        public void PutBoolean(string key, bool value)
        {
            Values[key] = value;
        }
    }

    public interface IBinder
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; }
        public int HeightPixels { get; }

        internal DisplayMetrics(int widthPixels, int heightPixels)
        {
            WidthPixels = widthPixels;
            HeightPixels = heightPixels;
        }
    }
}

namespace Android.Views
{
    public enum StatusBarVisibility
    {
        Visible = 0
    }

    [Flags]
    public enum SystemUiFlags
    {
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4,
        Immersive = 2048
    }

    public class View
    {
        public StatusBarVisibility SystemUiVisibility { get; set; }

        // Called once the activity is shown and the view has its surface.
        internal virtual void OnAttached()
        {
        }
    }

    public class Window
    {
        public View DecorView { get; } = new View();
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Context and duration are ignored here; on Android the toast appears on screen for a
        /// short or long time, while Show in this stub only prints its text.
        /// </summary>
        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Console.WriteLine("toast: " + text);
        }
    }
}

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        readonly string name;

        Locale(string name)
        {
            this.name = name;
        }

        public sealed class Category
        {
            public static readonly Category Format = new Category();
        }

        // The machine's locale (LANG), as language_COUNTRY.
        public static Locale GetDefault(Category category)
        {
            // The category is ignored, unlike Java, where each category can have its own default.
            var lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.', '@')[0];
            return new Locale(lang == "" || lang == "C" || lang == "POSIX" ? "en_US" : lang);
        }

        public override string ToString()
        {
            return name;
        }
    }
}
