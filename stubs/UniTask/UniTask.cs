// Stand-in for UniTask's Delay: a wait on the engine clock, not the wall clock. Not UniTask.
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class UniTask
    {
        /// <summary>A cancelled token ends the wait with OperationCanceledException.</summary>
        public static Task Delay(int millisecondsDelay, bool ignoreTimeScale = false, CancellationToken cancellationToken = default)
        {
            var wait = new TaskCompletionSource();
            cancellationToken.Register(() => wait.TrySetCanceled(cancellationToken));
            Engine.After(millisecondsDelay / 1000f, () => wait.TrySetResult());
            return wait.Task;
        }
    }
}
