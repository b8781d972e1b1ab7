using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Unicorn.Tests
{
    /// <summary>
    /// Runs the game in its real window (under Xvfb) with a script that acts after each of the
    /// game's updates. The script yields an int to wait that many updates, or a Func&lt;bool&gt;
    /// to wait until it holds.
    /// </summary>
    class GameRun : GameComponent
    {
        const int Limit = 6000;
        public static Game1 Current;
        IEnumerator Script;
        object Waiting;
        int Frames;
        Exception Failure;
        bool Finished;

        GameRun(Microsoft.Xna.Framework.Game game, IEnumerator script)
            : base(game)
        {
            Script = script;
        }

        /// <summary>
        /// Runs the named static script of a test class in a new game. The game, MonoGame and
        /// this assembly are loaded afresh for it, so every static starts as in a new process.
        /// </summary>
        public static void Play(Type tests, string script, bool quits = false)
        {
            Assembly copy = new FreshContext().LoadFromAssemblyPath(typeof(GameRun).Assembly.Location);
            try
            {
                copy.GetType(typeof(GameRun).FullName).GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { tests.FullName, script, quits });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Run(string tests, string script, bool quits)
        {
            MethodInfo method = typeof(GameRun).Assembly.GetType(tests).GetMethod(script, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            using (Game1 game = new Game1())
            {
                Current = game;
                GameRun run = new GameRun(game, ((IEnumerable)method.Invoke(null, null)).GetEnumerator());
                game.Components.Add(run);
                game.Run();
                if (run.Failure != null)
                    ExceptionDispatchInfo.Capture(run.Failure).Throw();
                Assert.True(run.Finished != quits, quits ? "the game ran to the script's end" : "the game stopped before its script ended");
            }
        }

        class FreshContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                if (name.Name == "Unicorn" || name.Name == "Stubs" || name.Name == "MonoGame.Framework")
                    return LoadFromAssemblyPath(path);
                return null;
            }
        }

        public override void Update(GameTime gameTime)
        {
            try
            {
                if (++Frames > Limit)
                    throw new TimeoutException("the script waited more than " + Limit + " updates, at " + Script.Current);
                if (Waiting is int && (int)Waiting > 1)
                    Waiting = (int)Waiting - 1;
                else if (!(Waiting is Func<bool>) || ((Func<bool>)Waiting)())
                {
                    if (Script.MoveNext())
                        Waiting = Script.Current;
                    else
                    {
                        Finished = true;
                        Game.Exit();
                    }
                }
            }
            catch (Exception e)
            {
                Failure = e;
                Game.Exit();
            }
        }

        /// <summary>
        /// Holds a key down on the X display the game's window is on, as a player's keyboard
        /// does, until the game sees it.
        /// </summary>
        public static IEnumerable KeyDown(Keys key)
        {
            Xdotool("keydown " + XName(key));
            yield return Until(() => Keyboard.GetState().IsKeyDown(key));
        }

        public static IEnumerable KeyUp(Keys key)
        {
            Xdotool("keyup " + XName(key));
            yield return Until(() => Keyboard.GetState().IsKeyUp(key));
        }

        /// <summary>
        /// Presses and releases a key, holding it for a few updates.
        /// </summary>
        public static IEnumerable Press(Keys key)
        {
            foreach (object wait in KeyDown(key))
                yield return wait;
            yield return 3;
            foreach (object wait in KeyUp(key))
                yield return wait;
            yield return 3;
        }

        static string XName(Keys key)
        {
            if (key == Keys.Enter)
                return "Return";
            if (key == Keys.LeftShift)
                return "Shift_L";
            return key >= Keys.A && key <= Keys.Z ? key.ToString().ToLower() : key.ToString();
        }

        public static Func<bool> Until(Func<bool> condition)
        {
            return condition;
        }

        public static void Xdotool(string arguments)
        {
            using (Process process = Process.Start("xdotool", arguments))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>
        /// Reads a private field, for state the game keeps to itself.
        /// </summary>
        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }
    }
}
