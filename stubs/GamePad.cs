// Stand-in for the Xbox 360 controller, which these machines do not have. Pad One reads the
// keyboard (the key table is in the README); pads Two to Four are not connected. Only GetState,
// the one member the game calls, is here; the compiler prefers this class to MonoGame's GamePad.
namespace Microsoft.Xna.Framework.Input
{
	public static class GamePad
	{
		static readonly Keys[] buttonKeys = { Keys.Enter, Keys.Escape, Keys.Z, Keys.X, Keys.C, Keys.V, Keys.Up, Keys.Down, Keys.Left, Keys.Right };
		static readonly Buttons[] buttons = { Buttons.Start, Buttons.Back, Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

		/// <summary>
		/// While set, pad One reports this state instead of the keyboard's. Only a test sets it.
		/// </summary>
		public static GamePadState? Override { get; set; }

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			if (playerIndex != PlayerIndex.One) return new GamePadState();
			if (Override.HasValue) return Override.Value;
			KeyboardState keys = Keyboard.GetState();
			Vector2 left = Stick(keys, Keys.A, Keys.D, Keys.S, Keys.W), right = Stick(keys, Keys.J, Keys.L, Keys.K, Keys.I);
			float leftTrigger = keys.IsKeyDown(Keys.Q) ? 1f : 0f, rightTrigger = keys.IsKeyDown(Keys.E) ? 1f : 0f;
			System.Collections.Generic.List<Buttons> pressed = new System.Collections.Generic.List<Buttons>();
			for (int x = 0; x < buttonKeys.Length; x++) if (keys.IsKeyDown(buttonKeys[x])) pressed.Add(buttons[x]);
			return new GamePadState(left, right, leftTrigger, rightTrigger, pressed.ToArray());
		}

		/// <summary>
		/// Full deflection toward each held key; stick up is positive Y.
		/// </summary>
		static Vector2 Stick(KeyboardState keys, Keys left, Keys right, Keys down, Keys up)
		{
			return new Vector2((keys.IsKeyDown(right) ? 1 : 0) - (keys.IsKeyDown(left) ? 1 : 0), (keys.IsKeyDown(up) ? 1 : 0) - (keys.IsKeyDown(down) ? 1 : 0));
		}
	}
}
