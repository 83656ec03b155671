/*
 * Creates the application and, in its constructor, subscribes to its own Startup event so that
 * startup sets the root visual to a new Calculator, using the StartupBindings adapters.
 */
using System.Windows;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Control;

using EventBindings;

namespace FogIndex
{
    public class App : System.Windows.Application
    {
        internal int startupStage = 1;

        public App()
        {
            // Reference cell handed to RootVisualSetter, which reads the App from it when Startup
            // fires.
            var app = new FSharpRef<App>(this);
            CommonExtensions.AddToObservable<StartupEventArgs>(
                RuntimeHelpers.CreateEvent<StartupEventHandler, StartupEventArgs>(
                    new StartupBindings.StartupAddHandler(this),
                    new StartupBindings.StartupRemoveHandler(this),
                    new StartupBindings.StartupHandlerFactory()),
                new StartupBindings.RootVisualSetter(app));
        }
    }
}
