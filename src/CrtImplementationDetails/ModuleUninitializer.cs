/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor creates the lock and the single instance.
 * The private constructor subscribes SingletonDomainUnload to both events. AddHandler pushes
 * callbacks under the lock, and SingletonDomainUnload later invokes them under the same lock,
 * newest first because a Stack enumerates from its top.
 */
namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : System.Collections.Stack
    {
        /// <summary>
        /// Shared by AddHandler and SingletonDomainUnload so that a push cannot interleave with the
        /// enumeration; enumerating a Stack that changes mid-loop would throw.
        /// </summary>
        private static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecurityCritical]
        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        private void SingletonDomainUnload(object source, System.EventArgs arguments)
        {
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // The ref overload sets lockTaken only once the lock is really held, so the
                // finally block releases the lock only when this call took it.
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                System.Collections.IEnumerator enumerator = GetEnumerator();
                try {
                    // The cast assumes every element is an EventHandler, which is what AddHandler
                    // pushes; entries are never popped, so each raised event runs the whole stack
                    // again.
                    while (enumerator.MoveNext()) {
                        ((System.EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                }
                finally {
                    System.IDisposable disposable = enumerator as System.IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(System.EventHandler handler)
        {
            bool lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Prepares the delegate now, while the lock is held, so it is ready before it has
                // to run during unload or exit.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }

        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock object is assigned before the instance is created, so it exists before any
            // caller can reach AddHandler through _ModuleUninitializer.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            System.EventHandler value = new System.EventHandler(SingletonDomainUnload);
            System.AppDomain.CurrentDomain.DomainUnload += value;
            System.AppDomain.CurrentDomain.ProcessExit += value;
        }
    }
}
