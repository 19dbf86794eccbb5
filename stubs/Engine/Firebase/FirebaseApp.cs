// Stand-in for the Firebase SDK's app: its dependencies are always available.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>The stand-in's tasks are already done, so the continuation runs here, on the main thread.</summary>
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            task.Wait();
            continuation(task);
            return Task.CompletedTask;
        }
    }
}
