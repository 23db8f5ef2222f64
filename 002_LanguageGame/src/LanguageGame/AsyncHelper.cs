/*
 * Runs an async delegate to completion from synchronous code. The delegate starts on the
 * thread-pool scheduler, so its awaits do not depend on the blocked caller's context to resume.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanguageGame
{
    public static class AsyncHelper
    {
        private static readonly TaskFactory _taskFactory = new
            TaskFactory(CancellationToken.None,
                        TaskCreationOptions.None,
                        TaskContinuationOptions.None,
                        TaskScheduler.Default);

        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            // StartNew returns a Task wrapping the delegate's Task. Unwrap yields the inner task,
            // and GetAwaiter().GetResult() blocks on it and rethrows its exception directly rather
            // than as an AggregateException.
            return _taskFactory
                .StartNew<Task<TResult>>(func)
                .Unwrap<TResult>()
                .GetAwaiter()
                .GetResult();
        }

        public static void RunSync(Func<Task> func)
        {
            _taskFactory
                .StartNew<Task>(func)
                .Unwrap()
                .GetAwaiter()
                .GetResult();
        }
    }
}
