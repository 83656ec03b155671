/*
 * Adapts App's Startup event to F# event and callback functions. StartupAddHandler and
 * StartupRemoveHandler attach and detach a StartupEventHandler on the App they hold.
 * StartupHandlerFactory wraps a curried sender-then-args F# function into such a delegate through
 * StartupHandlerAdapter. RootVisualSetter is the callback that installs a new Calculator as the
 * root visual, and App's constructor wires all four together through RuntimeHelpers.CreateEvent.
 */
using System.Windows;

using Microsoft.FSharp.Core;

using FogIndex;

namespace EventBindings
{
    internal static class StartupBindings
    {
        internal class StartupAddHandler : FSharpFunc<StartupEventHandler, Unit>
        {
            public App eventTarget;

            internal StartupAddHandler(App eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(StartupEventHandler eventDelegate)
            {
                eventTarget.Startup += eventDelegate;
                // F# unit is represented by null, so returning null completes the Unit-typed call.
                return null;
            }
        }

        internal class StartupRemoveHandler : FSharpFunc<StartupEventHandler, Unit>
        {
            public App eventTarget;

            internal StartupRemoveHandler(App eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(StartupEventHandler eventDelegate)
            {
                eventTarget.Startup -= eventDelegate;
                return null;
            }
        }

        internal sealed class StartupHandlerAdapter
        {
            public FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>> callback;

            public StartupHandlerAdapter(FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            /// <summary>
            /// Matches the StartupEventHandler signature; InvokeFast applies the curried callback
            /// to sender and e in one call instead of building the intermediate function.
            /// </summary>
            internal void Invoke(object sender, StartupEventArgs e)
            {
                FSharpFunc<object, StartupEventArgs>.InvokeFast<Unit>(callback, sender, e);
            }
        }

        internal class StartupHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>>, StartupEventHandler>
        {
            internal StartupHandlerFactory()
            {
            }

            public override StartupEventHandler Invoke(FSharpFunc<object, FSharpFunc<StartupEventArgs, Unit>> callback)
            {
                // Each call yields a distinct delegate bound to a fresh adapter, so removal
                // through StartupRemoveHandler only works with the delegate instance returned
                // here.
                return new StartupEventHandler(new StartupHandlerAdapter(callback).Invoke);
            }
        }

        internal class RootVisualSetter : FSharpFunc<StartupEventArgs, Unit>
        {
            public FSharpRef<App> app;

            internal RootVisualSetter(FSharpRef<App> app)
            {
                this.app = app;
            }

            /// <summary>
            /// Reads the App through the shared reference cell and ignores the event arguments.
            /// </summary>
            public override Unit Invoke(StartupEventArgs e)
            {
                app.contents.RootVisual = new Calculator();
                return null;
            }
        }
    }
}
