// Stand-in for the maker's asset manager (Melnetro.AssetManager) and its content server: the server
// is a local folder (GAME_CONTENT_DIR, else "content"), one subfolder per label; downloads copy into
// <persistentDataPath>/cache over a few frames. Also stands in for the Blowfire GlobalMessage bus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Blowfire.Utility.Runtime.Message;
using Melnetro.AssetManager.AsyncOperations;
using UnityEngine;

namespace Melnetro.AssetManager.AsyncOperations
{
    /// <summary>An operation finished by the stand-in on a later frame; it can be yielded in a coroutine.</summary>
    public struct AsyncOperationHandle : IEnumerator
    {
        internal Operation op;

        public event Action<object> Completed
        {
            add => op.Completed(value);
            remove => op.done -= value;
        }

        public bool IsDone => op.isDone;

        public float PercentComplete => op.percent;

        public bool IsValid() => op != null;

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !op.isDone;

        void IEnumerator.Reset()
        {
        }
    }

    internal sealed class Operation
    {
        internal bool isDone;
        internal float percent;
        internal object result;
        internal Action<object> done;

        /// <summary>Subscribing to a finished operation calls back at once.</summary>
        internal void Completed(Action<object> callback)
        {
            if (isDone)
            {
                callback(result);
            }
            else
            {
                done += callback;
            }
        }

        internal void Finish(object value)
        {
            result = value;
            percent = 1;
            isDone = true;
            done?.Invoke(value);
        }
    }
}

namespace Melnetro.AssetManager
{
    public static class AssetManagerFacade
    {
        static string label;

        static string Server => Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_CONTENT_DIR") is string d && d != "" ? d : "content");

        static string Cache => Path.Combine(Application.persistentDataPath, "cache");

        /// <summary>The label's files not yet in the cache.</summary>
        static List<string> Missing(string l)
        {
            var dir = Path.Combine(Server, l);
            return !Directory.Exists(dir) ? new List<string>()
                : Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !File.Exists(Path.Combine(Cache, Path.GetRelativePath(Server, f)))).ToList();
        }

        /// <summary>Completes on the next frame with the bytes of the label's files not yet downloaded.</summary>
        public static AsyncOperationHandle GetPreloadedSize(string key)
        {
            label = key;
            var op = new Operation();
            Engine.Later(() => op.Finish(Missing(key).Sum(f => new FileInfo(f).Length)));
            return new AsyncOperationHandle { op = op };
        }

        /// <summary>Copies the last asked label's missing files into the cache, one a frame.</summary>
        public static AsyncOperationHandle DownloadPreloaded()
        {
            var op = new Operation();
            var files = Missing(label ?? "");
            int copied = 0;
            void Next()
            {
                if (copied == files.Count)
                {
                    op.Finish(null);
                    return;
                }
                var target = Path.Combine(Cache, Path.GetRelativePath(Server, files[copied]));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(files[copied], target, true);
                op.percent = ++copied / (float)files.Count;
                Engine.Later(Next);
            }
            Engine.Later(Next);
            return new AsyncOperationHandle { op = op };
        }

        /// <summary>Instantiates the Resources prefab of that key on the next frame.</summary>
        public static AsyncOperationHandle InstantiateAsync(string key)
        {
            var op = new Operation();
            Engine.Later(() =>
            {
                var prefab = Resources.Load(key);
                op.Finish(prefab != null ? UnityEngine.Object.Instantiate(prefab, null) : null);
                Debug.Log("InstantiateAsync " + key + (prefab != null ? "" : ": no such asset"));
            });
            return new AsyncOperationHandle { op = op };
        }
    }

    /// <summary>The asset manager's loading screen: downloads the preload, then broadcasts DOWNLOAD_OVER.</summary>
    public class UILoadingView : MonoBehaviour
    {
        public const string DOWNLOAD_OVER = "download_over";

        public string preload = "must";

        void Start()
        {
            AssetManagerFacade.GetPreloadedSize(preload).Completed += size =>
            {
                Debug.Log("UILoadingView preload " + size + " bytes");
                AssetManagerFacade.DownloadPreloaded().Completed += _ => GlobalMessage.Instance.Broadcast(DOWNLOAD_OVER);
            };
        }
    }
}

namespace Blowfire.Utility.Runtime.Message
{
    public class GlobalMessage
    {
        readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

        public static GlobalMessage Instance { get; internal set; } = new GlobalMessage();

        public void AddListener(string message, Action listener)
        {
            listeners.TryGetValue(message, out var l);
            listeners[message] = l + listener;
        }

        internal void Broadcast(string message)
        {
            if (listeners.TryGetValue(message, out var l))
            {
                l();
            }
        }
    }
}
