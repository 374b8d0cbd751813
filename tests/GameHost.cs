using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MoneyRunner.Tests
{
    /// <summary>
    /// The game started as the launcher starts it (Activity1 on its own thread, running until the
    /// test process ends), with isolated storage in a temporary HOME. The mouse the game reads is
    /// set by the tests, and test code runs on the game's thread at the start of a frame, inside
    /// Game1.Update, where the game reads the touch panel.
    /// </summary>
    public sealed class GameHost
    {
        static readonly Lazy<GameHost> instance = new Lazy<GameHost>(() => new GameHost());
        public static GameHost Instance => instance.Value;

        readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
        readonly BlockingCollection<string> answers = new BlockingCollection<string>();
        readonly StringWriter console = new StringWriter();
        long frame;
        MouseState mouse;

        public Activity1 Activity { get; private set; }
        public Game1 Game => (Game1)Field(Activity, "g");

        GameHost()
        {
            string home = Path.Combine(Path.GetTempPath(), "moneyrunner-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Console.SetIn(new AnswerReader(answers));
            Console.SetOut(TextWriter.Synchronized(console));
            // The game's stand-in TouchPanel (stubs/) reads the finger from here.
            Func<MouseState> readMouse = () =>
            {
                Action action;
                while (actions.TryDequeue(out action)) { action(); }
                Interlocked.Increment(ref frame);
                return mouse;
            };
            typeof(Activity1).Assembly.GetType("Microsoft.Xna.Framework.Input.Touch.TouchPanel")
                .GetField("readMouse", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, readMouse);
            Thread thread = new Thread(() => { Activity = new Activity1(); Activity.Launch(null); }) { IsBackground = true };
            thread.Start();
            Frames(2);
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Runs code on the game's thread and waits for it.</summary>
        public T Run<T>(Func<T> code)
        {
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                actions.Enqueue(() =>
                {
                    try { result = code(); } catch (Exception e) { error = e; }
                    done.Set();
                });
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "the game stopped running frames");
            }
            if (error != null) { throw new Exception("on the game thread", error); }
            return result;
        }

        public void Run(Action code)
        {
            Run(() => { code(); return 0; });
        }

        /// <summary>Waits until the game has read the touch panel n more times.</summary>
        public void Frames(int n)
        {
            long target = Interlocked.Read(ref frame) + n;
            DateTime limit = DateTime.Now.AddSeconds(60);
            while (Interlocked.Read(ref frame) < target)
            {
                Assert.True(DateTime.Now < limit, "the game stopped running frames");
                Thread.Sleep(2);
            }
        }

        /// <summary>The finger goes down at a screen point and stays there for the given frames.</summary>
        public void Press(Vector2 at, int frames = 2)
        {
            mouse = new MouseState((int)at.X, (int)at.Y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            Frames(frames);
        }

        public void Release()
        {
            mouse = new MouseState(mouse.X, mouse.Y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            Frames(2);
        }

        public void Tap(Vector2 at)
        {
            Press(at);
            Release();
        }

        /// <summary>Types one answer on the console, for the next dialog.</summary>
        public void Answer(string line)
        {
            answers.Add(line);
        }

        /// <summary>How often the console has shown a dialog with this title.</summary>
        public int DialogCount(string title)
        {
            string text = console.ToString();
            int count = 0;
            for (int i = text.IndexOf("== " + title + " =="); i >= 0; i = text.IndexOf("== " + title + " ==", i + 1)) { count++; }
            return count;
        }

        public void WaitFor(Func<bool> condition, double seconds = 10)
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < limit, "timed out waiting");
                Thread.Sleep(5);
            }
        }

        sealed class AnswerReader : TextReader
        {
            readonly BlockingCollection<string> lines;
            public AnswerReader(BlockingCollection<string> lines) { this.lines = lines; }
            public override string ReadLine() { return lines.Take(); }
        }
    }
}
