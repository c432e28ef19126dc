using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts a fresh scene in the stand-in host, with its own PlayerPrefs folder.</summary>
    public abstract class HostTest
    {
        static HostTest()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("STANDIN_DATA_PATH", dir);
        }

        protected HostTest()
        {
            Host.Reset();
            Rewired.ReInput.Reset();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Builds an object inactive, lets the test wire it as a scene would, then activates it.</summary>
        protected static T Make<T>(string name, Action<T> wire = null, GameObject parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            var c = go.GetComponent<T>() ?? go.AddComponent<T>();
            wire?.Invoke(c);
            go.SetActive(true);
            return c;
        }
    }
}
