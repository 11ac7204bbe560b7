using System;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Every test starts from a fresh engine, as a new run of the game would.</summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Host.EchoLog = false;
            Host.Reset();
        }

        public void Dispose()
        {
        }
    }
}
