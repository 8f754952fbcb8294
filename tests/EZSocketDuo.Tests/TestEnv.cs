using System;
using System.IO;
using Xunit;

// The tests share the process-wide registry and the stand-in's open projects.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EZSocketDuo.Tests
{
    // Points Mono's file-backed registry at a folder of the test run before anything reads it.
    internal static class TestEnv
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "ezduo-tests-" + Guid.NewGuid().ToString("N"));

        static TestEnv()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        }

        internal static string NewFolder()
        {
            string path = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
