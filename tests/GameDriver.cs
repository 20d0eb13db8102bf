extern alias game;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Game1 = game::No_Luca_No.Game1;
using Gamer = game::Microsoft.Xna.Framework.GamerServices.Gamer;
using Guide = game::Microsoft.Xna.Framework.GamerServices.Guide;
using Pad = game::Microsoft.Xna.Framework.Input.GamePad;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace No_Luca_No.Tests
{
	/// <summary>
	/// Runs the real Game1 frame by frame, on the one thread that MonoGame allows for every game in
	/// the process, with its saves in a folder of its own and pad One held as the test says.
	/// </summary>
	sealed class GameDriver : IDisposable
	{
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		static GameDriver()
		{
			new Thread(() => { foreach (Action job in work.GetConsumingEnumerable()) job(); }) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Runs a test on the game thread with a new game, in trial unless full is set.
		/// </summary>
		public static void Run(Action<GameDriver> test, bool full = false)
		{
			ExceptionDispatchInfo failure = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim()) {
				work.Add(() => {
					try { using (GameDriver driver = new GameDriver(full)) test(driver); }
					catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
					finally { done.Set(); }
				});
				done.Wait();
			}
			failure?.Throw();
		}

		public readonly Game1 Game;
		public readonly string SaveFile;
		readonly string home;

		GameDriver(bool full)
		{
			home = Path.Combine(Path.GetTempPath(), "no_luca_no_" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
			SaveFile = Path.Combine(home, "No_Luca_No", "No_Luca_No_Save", "No_Luca_No_Save.sav");
			Guide.IsTrialMode = !full;
			Guide.ShowSignIn(1, false);
			Gamer.SignedInGamers[PlayerIndex.One].IsGuest = false;
			Hold();
			Game = new Game1 { IsFixedTimeStep = false };
		}

		public void Dispose()
		{
			Game.Dispose();
			// Disposing a game shuts OpenAL down but leaves MonoGame's sound system marked as
			// initialized, so the next game could play nothing: mark it for a fresh start.
			typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
			if (Directory.Exists(home)) Directory.Delete(home, true);
		}

		public void Frames(int count) { for (int x = 0; x < count; x++) Game.RunOneFrame(); }

		public void Until(Func<bool> done, int limit = 1500)
		{
			for (int x = 0; x < limit && !done(); x++) Game.RunOneFrame();
			Assert.True(done(), "the game did not get there in " + limit + " frames");
		}

		/// <summary>
		/// Pad One: these buttons held, the sticks and triggers at rest.
		/// </summary>
		public void Hold(params Buttons[] buttons) { Pad.Override = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons); }

		public void Sticks(Vector2 left, Vector2 right, float leftTrigger = 0, float rightTrigger = 0)
		{
			Pad.Override = new GamePadState(left, right, leftTrigger, rightTrigger, new Buttons[0]);
		}

		/// <summary>
		/// A button seen up for a frame, then pressed for one and released for one.
		/// </summary>
		public void Press(Buttons button) { Hold(); Frames(1); Hold(button); Frames(1); Hold(); Frames(1); }

		public string Screen { get { return Get<object>("State").ToString(); } }
		public bool Idle { get { return Get<int>("Fade") == 0 && Get<int>("Fade_Target") == 0 && Get<int>("SaveGameRequested") == 0; } }

		public void ToTitle() { Until(() => Screen == "Title" && Idle); }

		/// <summary>
		/// From boot through PRESS START to the title menu, its save loaded or created.
		/// </summary>
		public void ToMenu()
		{
			ToTitle();
			Press(Buttons.Start);
			Until(() => Get<bool>("DataLoaded") && Idle);
		}

		/// <summary>
		/// Picks a title menu entry with the D-pad and A, then waits for its screen.
		/// </summary>
		public void Pick(int entry, string screen)
		{
			while (Get<int>("Menu_Selection") != entry) Press(Buttons.DPadDown);
			Press(Buttons.A);
			Until(() => Screen == screen && Idle);
		}

		/// <summary>
		/// Reads a field of the game by path, such as "Cat.X".
		/// </summary>
		public T Get<T>(string path)
		{
			object value = Game;
			foreach (string name in path.Split('.')) value = Field(value.GetType(), name).GetValue(value);
			return (T)value;
		}

		public void Set(string path, object value)
		{
			int dot = path.LastIndexOf('.');
			object owner = dot < 0 ? Game : Get<object>(path.Substring(0, dot));
			Field(owner.GetType(), path.Substring(dot + 1)).SetValue(owner, value);
		}

		static FieldInfo Field(Type type, string name)
		{
			for (; type != null; type = type.BaseType) {
				FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (field != null) return field;
			}
			throw new MissingFieldException(name);
		}
	}
}
