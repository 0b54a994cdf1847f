using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests
{
    /// <summary>
    /// Runs a static test body in a fresh load context holding its own copy of the game, the engine
    /// stand-in and the Player, so that every test boots the game from nothing (its singletons and
    /// statics are its own), as a new process would.
    /// </summary>
    public static class Isolated
    {
        private static readonly string[] s_Own = { "Game", "UnityEngine", "Plugins", "Player", "LitJSON", "Game.Tests" };

        public static void Run(Type type, string methodName, params object[] args)
        {
            GameLoadContext context = new GameLoadContext();
            try
            {
                Assembly tests = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location);
                MethodInfo body = tests.GetType(type.FullName).GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                body.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        private class GameLoadContext : AssemblyLoadContext
        {
            public GameLoadContext() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                if (Array.IndexOf(s_Own, name.Name) < 0)
                {
                    return null;
                }
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }
    }
}
