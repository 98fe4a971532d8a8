// Stand-in for the App42 cloud SDK: an in-process store doing the server's work, kept in a JSON file under Application.persistentDataPath; no address is called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.timer;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class App42Exception : Exception
    {
        private readonly int httpErrorCode;
        private readonly int appErrorCode;

        public App42Exception(string message, int httpErrorCode, int appErrorCode) : base(message)
        {
            this.httpErrorCode = httpErrorCode;
            this.appErrorCode = appErrorCode;
        }

        public int GetHttpErrorCode() { return httpErrorCode; }
        public int GetAppErrorCode() { return appErrorCode; }
    }

    public class App42Response { }

    public class App42Service { }

    public class ServiceAPI
    {
        /// <summary>
        /// The keys are ignored in this stub; in App42 they identify the app and sign each request
        /// to the server.
        /// </summary>
        public ServiceAPI(string apiKey, string secretKey) { }
    }

    public static class App42API
    {
        public static GameService BuildGameService() { return new GameService(); }
        public static ScoreBoardService BuildScoreBoardService() { return new ScoreBoardService(); }
        public static StorageService BuildStorageService() { return new StorageService(); }
        public static TimerService BuildTimerService() { return new TimerService(); }
    }

    internal class App42Data
    {
        public Dictionary<string, Dictionary<string, string>> documents = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, List<Game.Score>> scores = new Dictionary<string, List<Game.Score>>();
    }

    /// <summary>
    /// Requests do their work at once; their answers are queued and handed to the callbacks from the
    /// frame loop by a hidden runner object, so callbacks run on the main thread as the UI needs.
    /// </summary>
    internal static class App42Store
    {
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };
        private static readonly Queue<Action> answers = new Queue<Action>();
        private static App42Runner runner;
        private static string loadedPath;
        private static App42Data data;

        internal static App42Data Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "App42.json");
                if (path != loadedPath)
                {
                    data = File.Exists(path) ? JsonSerializer.Deserialize<App42Data>(File.ReadAllText(path), jsonOptions) : new App42Data();
                    loadedPath = path;
                }
                return data;
            }
        }

        internal static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            File.WriteAllText(loadedPath, JsonSerializer.Serialize(data, jsonOptions));
        }

        internal static Dictionary<string, string> Collection(string dbName, string collectionName)
        {
            string key = dbName + "/" + collectionName;
            if (!Data.documents.TryGetValue(key, out Dictionary<string, string> collection))
            {
                collection = new Dictionary<string, string>();
                Data.documents.Add(key, collection);
            }
            return collection;
        }

        internal static void Call(App42CallBack callBack, Func<App42Response> request)
        {
            App42Response response = null;
            App42Exception error = null;
            try
            {
                response = request();
            }
            catch (App42Exception e)
            {
                // Only App42Exception reaches OnException here; any other exception from the
                // request, such as a file error in Save or a JSON error, is thrown straight to the
                // caller, and no callback is queued.
                error = e;
            }
            answers.Enqueue(() =>
            {
                if (error != null)
                    callBack.OnException(error);
                else
                    callBack.OnSuccess(response);
            });
            if (runner == null)
            {
                GameObject runnerObject = new GameObject("App42");
                UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                runner = runnerObject.AddComponent<App42Runner>();
            }
        }

        internal static void Answer()
        {
            for (int n = answers.Count; n > 0; n--)
                answers.Dequeue()();
        }
    }

    internal class App42Runner : MonoBehaviour
    {
        private void Update()
        {
            App42Store.Answer();
        }
    }
}
