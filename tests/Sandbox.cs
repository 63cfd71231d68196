using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// The game keeps its state in statics (Hero.Instance, CUIManage.Instance, ...), as a Unity game may, so each test
/// body runs in a fresh load context with its own copy of the game, the engine stand-in and the host.
/// </summary>
public static class Sandbox
{
    static readonly string[] s_isolated = { "Game", "UnityEngine", "Host", "Tests" };

    class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            if (Array.IndexOf(s_isolated, name.Name) < 0)
            {
                return null;
            }
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }

    /// <summary>A new, empty PlayerPrefs file for one test.</summary>
    public static string PrefsFile()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
    }

    public static void Run(Type type, string method, params object[] args)
    {
        Assembly tests = new Context().LoadFromAssemblyPath(type.Assembly.Location);
        try
        {
            tests.GetType(type.FullName).GetMethod(method).Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
