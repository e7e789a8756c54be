// Stand-in for the maker's BFF framework: Context (typed values looked up through parents),
// contexts on GameObjects, Messenger (synchronous posts by key), SceneLoader, BFFLog, CommandQueue.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BFF
{
    public class Context
    {
        static Context root;
        readonly Context parent;
        readonly Dictionary<Type, object> values = new Dictionary<Type, object>();

        public Context(Context parent)
        {
            this.parent = parent;
        }

        public static Context RootContext() => root ?? (root = new Context(null));

        public void Set<T>(T value) => values[typeof(T)] = value;

        /// <summary>The value set for T here, else in the parents; default when none has one.</summary>
        public T Get<T>() => values.TryGetValue(typeof(T), out var v) ? (T)v : parent != null ? parent.Get<T>() : default;
    }

    public static class GameObjectContextExtensions
    {
        public static void SetContext(this GameObject go, Context context) => go.context = context;

        /// <summary>The object's own context, else the nearest parent's.</summary>
        public static Context GetContext(this GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.context is Context c)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public class Messenger
    {
        readonly List<(string key, Type type, Action<object> call)> subscribers = new List<(string, Type, Action<object>)>();

        public IDisposable Subscribe(string key, Action action) => Add(key, null, _ => action());

        public IDisposable Subscribe<T>(string key, Action<T> action) => Add(key, typeof(T), v => action((T)v));

        IDisposable Add(string key, Type type, Action<object> call)
        {
            var entry = (key, type, call);
            subscribers.Add(entry);
            return new Subscription(() => subscribers.Remove(entry));
        }

        public void Post(string key) => Deliver(key, null, false);

        public void Post<T>(string key, T value) => Deliver(key, value, true);

        /// <summary>Synchronous, in subscription order: untyped subscribers get every post, typed ones the values their type accepts.</summary>
        void Deliver(string key, object value, bool hasValue)
        {
            foreach (var s in subscribers.Where(s => s.key == key).ToList())
            {
                if (s.type == null || hasValue && (s.type.IsInstanceOfType(value) || value == null && !s.type.IsValueType))
                {
                    s.call(value);
                }
            }
        }

        sealed class Subscription : IDisposable
        {
            Action dispose;

            public Subscription(Action dispose)
            {
                this.dispose = dispose;
            }

            public void Dispose()
            {
                dispose?.Invoke();
                dispose = null;
            }
        }
    }

    public class CommandQueue
    {
    }

    public static class BFFLog
    {
        public static void Debug(string message) => UnityEngine.Debug.Log("[BFF] " + message);

        public static void Warn(string message) => UnityEngine.Debug.Log("[BFF] Warn: " + message);

        public static void Error(string message) => UnityEngine.Debug.Log("[BFF] Error: " + message);
    }

    /// <summary>Loads scenes and puts each scene's controller on a new object "SceneController".</summary>
    public static class SceneLoader
    {
        internal static Dictionary<string, Type> controllers;

        public static void SetSceneControllers(Dictionary<string, Type> mapper, string startScene)
        {
            controllers = mapper;
            LoadScene(startScene);
        }

        public static void LoadScene(string sceneName)
        {
            BFFLog.Debug("LoadScene " + sceneName);
            Engine.LoadScene(sceneName, false, () =>
            {
                if (controllers != null && controllers.TryGetValue(sceneName, out var type) && type != null)
                {
                    Engine.AddComponent(new GameObject("SceneController"), type);
                }
            });
        }
    }
}

namespace BFF.MVVMS
{
    /// <summary>Placeholder: the game names this namespace only in a using line.</summary>
    public interface IViewModel
    {
    }
}

namespace BFF.MVCS
{
    /// <summary>Placeholder: the game names this namespace only in a using line.</summary>
    public interface IController
    {
    }
}
