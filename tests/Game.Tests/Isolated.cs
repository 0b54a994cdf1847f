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
        public static readonly string[] own = { "Game", "UnityEngine", "Plugins", "Player", "LitJSON", "Game.Tests" };

        public static void Run(Type type, string methodName, params object[] args)
        {
            RunIn(AppContext.BaseDirectory, type, methodName, args);
        }

        /// <summary>
        /// The same, with the own assemblies loaded from another folder.
        /// </summary>
        public static void RunIn(string folder, Type type, string methodName, params object[] args)
        {
            GameLoadContext context = new GameLoadContext(folder);
            try
            {
                Assembly tests = context.LoadFromAssemblyPath(Path.Combine(folder, "Game.Tests.dll"));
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
            private readonly string m_Folder;

            public GameLoadContext(string folder) : base(true)
            {
                m_Folder = folder;
            }

            protected override Assembly Load(AssemblyName name)
            {
                if (Array.IndexOf(own, name.Name) < 0)
                {
                    return null;
                }
                return LoadFromAssemblyPath(Path.Combine(m_Folder, name.Name + ".dll"));
            }
        }
    }
}
