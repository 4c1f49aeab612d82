// Stand-in for the Firebase services (Firebase, .Auth, .Database, .Analytics, .Unity.Editor):
// dependencies are always available, anonymous sign-in makes a user with a fresh id, database
// writes are kept in memory and printed, analytics events are printed; ContinueWithOnMainThread
// hands the continuation to the engine's next frame.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther,
    }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        internal string databaseUrl;

        /// <summary>
        /// Always answers Available at once, where the Firebase SDK checks the device and can
        /// report the services unavailable.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(done => Application.mainThreadWork.Enqueue(() => continuation(done)), TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) => app.databaseUrl = url;
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        public string DisplayName { get; } = "";
        public string UserId { get; } = Guid.NewGuid().ToString("N");
    }

    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            CurrentUser = new FirebaseUser();
            return Task.FromResult(CurrentUser);
        }

        public void SignOut() => CurrentUser = null;
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference { get; } = new DatabaseReference("");
    }

    public class DatabaseReference
    {
        static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();
        readonly string path;

        internal DatabaseReference(string path) => this.path = path;

        public DatabaseReference Child(string pathString) => new DatabaseReference(path == "" ? pathString : path + "/" + pathString);

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            // Keeps the value only in this process's memory and logs it, where Firebase sends it
            // to the remote database.
            values[path] = jsonValue;
            Debug.Log("Database " + FirebaseApp.DefaultInstance.databaseUrl + path + " = " + jsonValue);
            return Task.CompletedTask;
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventSelectContent = "select_content";

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("Analytics: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
