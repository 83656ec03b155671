/*
 * Wraps an IObservable so that each subscriber gets an adapter observer between it and the source.
 * tap runs a side-effect function on each value before passing it on. invoke hands every
 * notification to a scheduler function, which decides where and when it runs. delay, onThreadPool
 * and onDispatcher build that scheduler from a timed async workflow, the thread pool, or a
 * captured SynchronizationContext. Every adapter derives from BasicObserver, which drops all calls
 * after the first error or completion, and scheduled notifications travel as unit-to-unit function
 * objects that hold the target observer and payload.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace FogIndex
{
  public static partial class Observable
  {
    [Serializable]
    [Microsoft.FSharp.Core.AbstractClass()]
    public abstract partial class BasicObserver<T> : System.IObserver<T>
    {
      /// <summary>
      /// Set once by the first OnError or OnCompleted and never cleared, so every later call of any
      /// kind is ignored.
      /// </summary>
      internal bool stopped;
      
      public abstract void Next(T value);

      public abstract void Error(Exception error);

      public abstract void Completed();

      protected BasicObserver()
      {
        this.stopped = false;
      }

      void IObserver<T>.OnNext(T value)
      {
        if (!this.stopped)
          this.Next(value);
      }

      void IObserver<T>.OnError(Exception error)
      {
        if (!this.stopped)
        {
          // The flag is set before Error runs, so if Error re-enters OnError or OnCompleted on
          // this observer, the nested call is dropped.
          this.stopped = true;
          this.Error(error);
        }
      }

      void IObserver<T>.OnCompleted()
      {
        if (!this.stopped)
        {
          this.stopped = true;
          this.Completed();
        }
      }
    }

    [Serializable]
    internal sealed class SafeObserver<T> : BasicObserver<T>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<T, Unit> onNext;

      public System.IObserver<T> observer;

      public SafeObserver(FSharpFunc<T, Unit> onNext, System.IObserver<T> observer)
      {
        this.onNext = onNext;
        this.observer = observer;
      }

      public override void Next(T value)
      {
        // F# represents None as null, so null here means onNext returned normally.
        FSharpOption<Exception> result;

        try
        {
          onNext.Invoke(value);
          result = null;
        }
        catch (Exception e)
        {
          result = FSharpOption<Exception>.Some(e);
        }

        // When onNext threw, the value itself is not forwarded and only the exception reaches the
        // observer.
        if (result == null)
          this.observer.OnNext(value);
        else
          this.observer.OnError(result.Value);
      }

      public override void Error(Exception error)
      {
        this.observer.OnError(error);
      }

      public override void Completed()
      {
        this.observer.OnCompleted();
      }
    }

    [Serializable]
    internal sealed class TapObservable<T> : IObservable<T>
    {
      public FSharpFunc<T, Unit> onNext;

      public IObservable<T> source;

      public TapObservable(FSharpFunc<T, Unit> onNext, IObservable<T> source)
      {
        this.onNext = onNext;
        this.source = source;
      }

      /// <summary>
      /// Each subscription builds its own SafeObserver, so each subscriber has its own stopped
      /// flag, and the disposable returned is the source's own.
      /// </summary>
      public IDisposable Subscribe(System.IObserver<T> observer)
      {
        return this.source.Subscribe(Observable.CreateObserver<T>(this.onNext, observer));
      }
    }

    internal static BasicObserver<T> CreateObserver<T>(FSharpFunc<T, Unit> f, System.IObserver<T> observer)
    {
      return new SafeObserver<T>(f, observer);
    }

    /// <summary>
    /// The argument counts tell F# callers to treat tap as curried, taking the function and the
    /// source as separate arguments.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static IObservable<T> tap<T>(FSharpFunc<T, Unit> f, IObservable<T> source)
    {
      return new TapObservable<T>(f, source);
    }

    [Serializable]
    internal class OnNextAction<T> : FSharpFunc<Unit, Unit>
    {
      public System.IObserver<T> observer;

      public T item;

      internal OnNextAction(System.IObserver<T> @observer, T @item)
      {
        this.observer = @observer;
        this.item = @item;
      }

      public override Unit Invoke(Unit unitVar0)
      {
        this.observer.OnNext(this.item);
        // Compiled F# represents the unit value as null.
        return null;
      }
    }

    internal class OnErrorAction<T> : FSharpFunc<Unit, Unit>
    {
      public System.IObserver<T> observer;

      public Exception error;

      internal OnErrorAction(System.IObserver<T> @observer, Exception @error)
      {
        this.observer = @observer;
        this.error = @error;
      }

      public override Unit Invoke(Unit unitVar0)
      {
        this.observer.OnError(this.error);
        return null;
      }
    }

    [Serializable]
    internal class OnCompletedAction<T> : FSharpFunc<Unit, Unit>
    {
      public System.IObserver<T> observer;

      internal OnCompletedAction(System.IObserver<T> @observer)
      {
        this.observer = @observer;
      }

      public override Unit Invoke(Unit unitVar0)
      {
        this.observer.OnCompleted();
        return null;
      }
    }

    [Serializable]
    internal sealed class SchedulingObserver<T> : BasicObserver<T>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpFunc<Unit, Unit>, Unit> scheduler;

      public System.IObserver<T> observer;

      public SchedulingObserver(FSharpFunc<FSharpFunc<Unit, Unit>, Unit> scheduler, System.IObserver<T> observer)
      {
        this.scheduler = scheduler;
        this.observer = observer;
      }

      public override void Next(T value)
      {
        // A fresh action per value, so each scheduled call carries the value it was given, even if
        // later values arrive first.
        this.scheduler.Invoke(new OnNextAction<T>(this.observer, value));
      }

      public override void Error(Exception error)
      {
        this.scheduler.Invoke(new OnErrorAction<T>(this.observer, error));
      }

      public override void Completed()
      {
        this.scheduler.Invoke(new OnCompletedAction<T>(this.observer));
      }
    }

    [Serializable]
    internal sealed class SchedulingObservable<T> : IObservable<T>
    {
      public FSharpFunc<FSharpFunc<Unit, Unit>, Unit> scheduler;

      public IObservable<T> source;

      public SchedulingObservable(FSharpFunc<FSharpFunc<Unit, Unit>, Unit> scheduler, IObservable<T> source)
      {
        this.scheduler = scheduler;
        this.source = source;
      }

      public IDisposable Subscribe(System.IObserver<T> observer)
      {
        return this.source.Subscribe(Observable.CreateSchedulingObserver<T>(this.scheduler, observer));
      }
    }

    internal static BasicObserver<T> CreateSchedulingObserver<T>(FSharpFunc<FSharpFunc<Unit, Unit>, Unit> f, System.IObserver<T> observer)
    {
      return new SchedulingObserver<T>(f, observer);
    }

    /// <summary>
    /// Shares the scheduler across all subscriptions, while each subscription gets its own
    /// SchedulingObserver.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static IObservable<T> invoke<T>(FSharpFunc<FSharpFunc<Unit, Unit>, Unit> f, IObservable<T> source)
    {
      return new SchedulingObservable<T>(f, source);
    }

    [Serializable]
    internal class ContinueWithUnit : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public FSharpFunc<Unit, Unit> continuation;

      internal ContinueWithUnit(FSharpFunc<Unit, Unit> @continuation)
      {
        this.continuation = @continuation;
      }

      public override FSharpAsync<Unit> Invoke(Unit @unitVar)
      {
        this.continuation.Invoke(null);
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
    }

    internal class DelayedAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public int milliseconds;

      public FSharpFunc<Unit, Unit> continuation;

      internal DelayedAsync(int @milliseconds, FSharpFunc<Unit, Unit> @continuation)
      {
        this.milliseconds = @milliseconds;
        this.continuation = @continuation;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // The sleep is bound ahead of the thunk, so with milliseconds 500 the notification is
        // delivered about 500 ms after Invoke starts the workflow.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Unit, Unit>(FSharpAsync.Sleep(this.milliseconds), new ContinueWithUnit(this.continuation));
      }
    }

    internal class DelayScheduler : FSharpFunc<FSharpFunc<Unit, Unit>, Unit>
    {
      public int milliseconds;

      internal DelayScheduler(int @milliseconds)
      {
        this.milliseconds = @milliseconds;
      }

      public override Unit Invoke(FSharpFunc<Unit, Unit> g)
      {
        // Delay defers building the workflow until it starts, and Start runs it on the thread pool
        // with no cancellation token, so Invoke returns at once without waiting.
        FSharpAsync<Unit> workflow = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new DelayedAsync(this.milliseconds, g));
        FSharpAsync.Start(workflow, FSharpOption<System.Threading.CancellationToken>.None);
        return null;
      }
    }

    [Serializable]
    internal sealed class ThreadPoolCallback
    {
      public FSharpFunc<Unit, Unit> continuation;

      public ThreadPoolCallback(FSharpFunc<Unit, Unit> continuation)
      {
        this.continuation = continuation;
      }

      internal void Invoke(object state)
      {
        this.continuation.Invoke(null);
      }
    }

    [Serializable]
    internal class ThreadPoolScheduler : FSharpFunc<FSharpFunc<Unit, Unit>, Unit>
    {
      internal ThreadPoolScheduler()
      {
      }

      public override Unit Invoke(FSharpFunc<Unit, Unit> g)
      {
        // The WaitCallback state argument is unused, because the thunk already carries everything
        // it needs.
        ThreadPool.QueueUserWorkItem(new WaitCallback(new ThreadPoolCallback(g).Invoke));
        return null;
      }
    }

    [Serializable]
    internal sealed class DispatcherCallback
    {
      public FSharpFunc<Unit, Unit> continuation;

      public DispatcherCallback(FSharpFunc<Unit, Unit> continuation)
      {
        this.continuation = continuation;
      }

      internal void Invoke(object state)
      {
        this.continuation.Invoke(null);
      }
    }

    internal class DispatcherScheduler : FSharpFunc<FSharpFunc<Unit, Unit>, Unit>
    {
      public System.Threading.SynchronizationContext dispatcher;

      internal DispatcherScheduler(System.Threading.SynchronizationContext dispatcher)
      {
        this.dispatcher = dispatcher;
      }

      public override Unit Invoke(FSharpFunc<Unit, Unit> g)
      {
        // Post queues the thunk on the context and does not wait for it to run.
        this.dispatcher.Post(new SendOrPostCallback(new DispatcherCallback(g).Invoke), null);
        return null;
      }
    }

    /// <summary>
    /// Values, errors and completion are all delayed by the same amount, each in its own
    /// independently started workflow.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static IObservable<T> delay<T>(int milliseconds, IObservable<T> observable)
    {
      return Observable.invoke<T>(new DelayScheduler(milliseconds), observable);
    }

    /// <summary>
    /// Each notification becomes a separate work item, so consecutive notifications may run at the
    /// same time on different pool threads.
    /// </summary>
    public static IObservable<T> onThreadPool<T>(IObservable<T> observable)
    {
      return Observable.invoke<T>(new ThreadPoolScheduler(), observable);
    }

    public static IObservable<T> onDispatcher<T>(IObservable<T> observable)
    {
      // The context is read once, on the thread that calls onDispatcher and not on the one that
      // subscribes. Call this from the thread whose context should receive notifications, such as
      // a UI thread.
      SynchronizationContext dispatcher = SynchronizationContext.Current;
      return Observable.invoke<T>(new DispatcherScheduler(dispatcher), observable);
    }
  }
}
