using System;
using System.IO;
using Xunit;

// The tests share the process-wide registry and the stand-in's open projects.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute; the compiler needs only its name.
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace EZSocketDuo.Tests
{
    // Points Mono's file-backed registry at a folder of the test run before any test reads it.
    internal static class TestEnv
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "ezduo-tests-" + Guid.NewGuid().ToString("N"));

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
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
