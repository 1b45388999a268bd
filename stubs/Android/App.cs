// Stand-in for Android's application framework (the phone's OS; a plain stand-in): activities and their
// lifecycle driven by the host, the main thread as a queue that the host empties every frame, services.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
    }

    public class Application : ContextWrapper
    {
        // The app's assembly, where its Resource ids are.
        internal static Assembly App;

        public static Context Context { get; } = new Application();
    }

    // The main thread: a queue of work that the host runs every frame.
    internal static class MainThread
    {
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        internal static void Post(Action action) => queue.Enqueue(action);

        internal static void RunPending()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var action); n--)
            {
                action();
            }
        }

        internal class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));
        }
    }

    public class Activity : ContextWrapper
    {
        readonly Dictionary<int, View> views = new Dictionary<int, View>();

        public Window Window { get; } = new Window();

        // Starts the launcher activity of the app: created, resumed, its views attached.
        internal static Activity Launch(Assembly app)
        {
            Application.App = app;
            SynchronizationContext.SetSynchronizationContext(new MainThread.Context());
            var type = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(type);
            activity.OnCreate(null);
            // Launch goes from OnCreate straight to OnResume, whereas Android calls OnStart
            // between the two; this stub has no OnStart.
            activity.OnResume();
            foreach (var view in activity.views.Values)
            {
                view.OnAttached();
            }
            return activity;
        }

        internal void Pause() => OnPause();
        internal void Resume() => OnResume();
        /// <summary>
        /// Destroy calls only OnDestroy, unlike Android, where a resumed activity is first paused
        /// and stopped.
        /// </summary>
        internal void Destroy() => OnDestroy();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        // Inflates the layout: each element a view of that class, found by its id.
        public void SetContentView(int layoutResId)
        {
            var layout = XDocument.Load(Android.Content.Res.Resources.PathOf("layout", Android.Content.Res.Resources.NameOf("Layout", layoutResId) + ".xml"));
            XNamespace android = "http://schemas.android.com/apk/res/android";
            foreach (var element in layout.Descendants())
            {
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(element.Name.LocalName)).First(t => t != null);
                var view = (View)Activator.CreateInstance(type, true);
                var id = ((string)element.Attribute(android + "id"))?.Split('/').Last();
                if (id != null)
                {
                    views[Android.Content.Res.Resources.IdOf("Id", id)] = view;
                }
            }
        }

        public T FindViewById<T>(int id) where T : View
        {
            return views.TryGetValue(id, out var view) ? (T)view : null;
        }

        public void RunOnUiThread(Action action)
        {
            // The action is posted even when the caller is already on the main thread, so it waits
            // for the next RunPending; Android runs it at once in that case.
            MainThread.Post(action);
        }
    }

    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1
    }

    public abstract class Service : ContextWrapper
    {
        static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
        static int startId;

        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy() { }

        // The service is created once; each start reaches its OnStartCommand on the main thread.
        internal static void Start(Intent intent)
        {
            MainThread.Post(() =>
            {
                if (!running.TryGetValue(intent.Component, out var service))
                {
                    // No OnCreate is called on a new service, unlike Android, which calls it once
                    // before the first OnStartCommand.
                    service = running[intent.Component] = (Service)Activator.CreateInstance(intent.Component);
                }
                service.OnStartCommand(intent, 0, ++startId);
            });
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
