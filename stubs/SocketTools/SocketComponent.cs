// STAND-IN: replaces the commercial network components the program was written against. Each
// component does its work through System.Net. The runtime key is a licence check and stays in
// force: Initialize accepts no key, and an uninitialized component's members throw. Only the test
// assembly may initialize a component, through the internal InitializeForTests.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DssExtractor.Tests")]

namespace SocketTools
{
    public abstract class SocketComponent : Component
    {
        bool initialized;

        /// <summary>
        /// Checks the runtime licence key. No key is accepted by this stand-in.
        /// </summary>
        public bool Initialize(string runtimeKey)
        {
            return initialized;
        }

        internal void InitializeForTests()
        {
            initialized = true;
        }

        protected void CheckInitialized()
        {
            if (!initialized)
                throw new InvalidOperationException(GetType().Name + " component is not initialized");
        }
    }
}
