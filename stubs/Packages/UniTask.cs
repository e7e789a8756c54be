// Stand-in for UniTask v1 (UniRx.Async): a task-like UniTask for async methods, and Delay counted in
// frame time on the frame thread.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace UniRx.Async
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public struct UniTask
    {
        internal static readonly List<(float left, TaskCompletionSource<bool> done, CancellationToken token)> timers = new List<(float, TaskCompletionSource<bool>, CancellationToken)>();

        readonly Task task;

        internal UniTask(Task task)
        {
            this.task = task;
        }

        public TaskAwaiter GetAwaiter() => (task ?? Task.CompletedTask).GetAwaiter();

        /// <summary>Completes after that much frame time; a cancelled token ends it with OperationCanceledException.</summary>
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, CancellationToken cancellationToken = default)
        {
            var done = new TaskCompletionSource<bool>();
            // The ignoreTimeScale argument is not used here: every delay counts down by the dt
            // handed to Tick, whereas in UniTask a true value makes the delay count unscaled time.
            timers.Add((millisecondsDelay / 1000f, done, cancellationToken));
            return new UniTask(done.Task);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan) => Delay((int)delayTimeSpan.TotalMilliseconds);

        /// <summary>One frame of the delays, in the order they were asked for.</summary>
        internal static void Tick(float dt)
        {
            var now = timers.ToArray();
            timers.Clear();
            foreach (var (left, done, token) in now)
            {
                if (token.IsCancellationRequested)
                {
                    done.TrySetCanceled(token);
                }
                else if (left - dt <= 0)
                {
                    done.TrySetResult(true);
                }
                else
                {
                    timers.Add((left - dt, done, token));
                }
            }
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        AsyncTaskMethodBuilder builder;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { builder = AsyncTaskMethodBuilder.Create() };

        public UniTask Task => new UniTask(builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);

        public void SetResult() => builder.SetResult();

        public void SetException(Exception exception)
        {
            if (!(exception is OperationCanceledException))
            {
                UnityEngine.Debug.LogException(exception);
            }
            builder.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
