using System;
using System.IO;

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
