// Stand-in for the Silverlight runtime: the UI thread's Dispatcher, which the host pumps, and the
// SynchronizationContext that posts to it.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        [ThreadStatic]
        static Dispatcher current;

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        internal static Dispatcher ForCurrentThread { get { return current ??= new Dispatcher(); } }

        /// <summary>
        /// Queues the action for the dispatcher's thread; any thread may call it.
        /// </summary>
        public DispatcherOperation BeginInvoke(Action action)
        {
            queue.Add(action);
            return new DispatcherOperation();
        }

        /// <summary>
        /// The host's message loop: runs the queued work for the given time. Call it on the
        /// dispatcher's own thread.
        /// </summary>
        public void Run(TimeSpan time)
        {
            DateTime end = DateTime.UtcNow + time;
            for (TimeSpan left; (left = end - DateTime.UtcNow) > TimeSpan.Zero;)
                if (queue.TryTake(out Action work, left))
                    work();
        }
    }

    public class DispatcherOperation { }

    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        readonly Dispatcher dispatcher;

        public DispatcherSynchronizationContext(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            dispatcher.BeginInvoke(() => d(state));
        }
    }
}
