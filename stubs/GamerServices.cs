// Stand-in for the console's sign-in, Guide and marketplace services (GamerServices), which
// MonoGame does not have and these machines cannot host. One local profile is signed in on pad
// One, named after the machine's user, not a guest and not signed in to LIVE. The game stays in
// trial: the marketplace sells nothing, and only a test's own call may change IsTrialMode. Message
// boxes and text entry are drawn over the game and answered with the player's pad; a dialog stays up
// until the answering button is let go.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
	public enum MessageBoxIcon { Warning, Alert }

	public enum NotificationPosition { BottomCenter }

	public class GamerPrivileges
	{
		public bool AllowPurchaseContent { get { return false; } }
	}

	public class Gamer
	{
		public string Gamertag { get; internal set; }

		public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
	}

	public class SignedInGamer : Gamer
	{
		/// <summary>
		/// Only a test sets it, to reach the game's guest-profile branch.
		/// </summary>
		public bool IsGuest { get; set; }
		public bool IsSignedInToLive { get { return false; } }
		public GamerPrivileges Privileges { get; } = new GamerPrivileges();
	}

	public class SignedInGamerCollection
	{
		readonly SignedInGamer local = new SignedInGamer { Gamertag = Environment.UserName };
		bool signedIn = true;

		/// <summary>
		/// The local profile on pad One while it is signed in; null on every other pad.
		/// </summary>
		public SignedInGamer this[PlayerIndex index] { get { return index == PlayerIndex.One && signedIn ? local : null; } }

		/// <summary>
		/// Only a test calls it; Guide.ShowSignIn signs the profile back in.
		/// </summary>
		public void SignOut() { signedIn = false; }

		internal void SignIn() { signedIn = true; }
	}

	public static class Guide
	{
		/// <summary>
		/// Only a test's own call may set it false.
		/// </summary>
		public static bool IsTrialMode { get; set; } = true;
		public static NotificationPosition NotificationPosition { get; set; }
		public static bool IsVisible { get { return Showing != null; } }

		public static void ShowSignIn(int paneCount, bool onlineOnly) { Gamer.SignedInGamers.SignIn(); }

		/// <summary>
		/// The billing stand-in answers unpaid: nothing is bought.
		/// </summary>
		public static void ShowMarketplace(PlayerIndex player) { }

		public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
		{
			return Open(new Dialog { Player = player, Title = title, Text = text, Buttons = new List<string>(buttons), Focus = focusButton }, callback, state);
		}

		public static int? EndShowMessageBox(IAsyncResult result) { return (int?)((StandInAsyncResult)result).Value; }

		public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
		{
			return Open(new Dialog { Player = player, Title = title, Text = description, Typed = new StringBuilder(defaultText) }, callback, state);
		}

		public static string EndShowKeyboardInput(IAsyncResult result) { return (string)((StandInAsyncResult)result).Value; }

		static IAsyncResult Open(Dialog dialog, AsyncCallback callback, object state)
		{
			if (Showing != null) throw new InvalidOperationException("The Guide is already showing.");
			dialog.Result = new StandInAsyncResult(callback, state);
			Showing = dialog;
			return dialog.Result;
		}

		/// <summary>
		/// Runs the open dialog (its caller checks that one is open) on one frame of its player's pad: a
		/// button chooses on the frame it goes down, and the dialog closes, handing on the answer, once
		/// that button is released, so the game never sees the press that answered it.
		/// </summary>
		internal static void Update(GamePadState pad, GamePadState last)
		{
			Dialog dialog = Showing;
			if (dialog.Chosen != null) {
				if (pad.IsButtonUp(dialog.Chosen.Value)) { Showing = null; dialog.Result.Complete(dialog.Answer, false); }
				return;
			}
			Func<Buttons, bool> wentDown = b => pad.IsButtonDown(b) && !last.IsButtonDown(b);
			if (dialog.Typed != null) {
				if (wentDown(Buttons.Start)) { dialog.Answer = dialog.Typed.ToString(); dialog.Chosen = Buttons.Start; }
				else if (wentDown(Buttons.Back)) dialog.Chosen = Buttons.Back;
			}
			else {
				if (wentDown(Buttons.DPadUp) && dialog.Focus > 0) dialog.Focus--;
				if (wentDown(Buttons.DPadDown) && dialog.Focus < dialog.Buttons.Count - 1) dialog.Focus++;
				if (wentDown(Buttons.A)) { dialog.Answer = dialog.Focus; dialog.Chosen = Buttons.A; }
				else if (wentDown(Buttons.B)) dialog.Chosen = Buttons.B;
			}
		}

		/// <summary>
		/// The window's typed characters go to an open text entry; Backspace removes one.
		/// </summary>
		internal static void Type(char character, SpriteFont font)
		{
			StringBuilder typed = Showing == null ? null : Showing.Typed;
			if (typed == null) return;
			if (character == '\b') { if (typed.Length > 0) typed.Length--; }
			else if (font.Characters.Contains(character)) typed.Append(character);
		}

		/// <summary>
		/// The open message box or text entry, or null.
		/// </summary>
		internal static Dialog Showing { get; set; }
	}

	class Dialog
	{
		public PlayerIndex Player;
		public string Title, Text;
		public List<string> Buttons;
		public int Focus;
		/// <summary>
		/// The text being entered; null for a message box.
		/// </summary>
		public StringBuilder Typed;
		/// <summary>
		/// The button that answered, held until it is released; null until then.
		/// </summary>
		public Buttons? Chosen;
		public object Answer;
		public StandInAsyncResult Result;
	}

	/// <summary>
	/// Runs the Guide each frame: reads the dialog's pad and draws the open dialog over the game.
	/// </summary>
	public class GamerServicesComponent : DrawableGameComponent
	{
		readonly GamePadState[] before = new GamePadState[4];
		SpriteBatch batch;
		SpriteFont font;
		Texture2D blank;

		public GamerServicesComponent(Game game) : base(game)
		{
			DrawOrder = int.MaxValue;
			Guide.Showing = null;
		}

		protected override void LoadContent()
		{
			batch = new SpriteBatch(GraphicsDevice);
			font = Game.Content.Load<SpriteFont>("Font");
			blank = new Texture2D(GraphicsDevice, 1, 1);
			blank.SetData(new[] { Color.White });
			Game.Window.TextInput += (sender, e) => Guide.Type(e.Character, font);
		}

		public override void Update(GameTime gameTime)
		{
			Dialog dialog = Guide.Showing;
			for (int x = 0; x < before.Length; x++) {
				GamePadState now = GamePad.GetState((PlayerIndex)x);
				if (dialog != null && x == (int)dialog.Player) Guide.Update(now, before[x]);
				before[x] = now;
			}
		}

		public override void Draw(GameTime gameTime)
		{
			Dialog dialog = Guide.Showing;
			if (dialog == null) return;
			Rectangle panel = new Rectangle(240, 140, 800, 440);
			batch.Begin();
			batch.Draw(blank, panel, new Color(20, 20, 30) * 0.9f);
			float y = panel.Y + 20;
			batch.DrawString(font, dialog.Title, new Vector2(panel.X + 20, y), Color.Yellow);
			y += font.LineSpacing * 1.5f;
			foreach (string line in Wrap(dialog.Text, panel.Width - 40)) { batch.DrawString(font, line, new Vector2(panel.X + 20, y), Color.White); y += font.LineSpacing; }
			y += font.LineSpacing / 2;
			if (dialog.Typed != null) {
				batch.DrawString(font, dialog.Typed + "_", new Vector2(panel.X + 20, y), Color.White);
				batch.DrawString(font, "START: OK   BACK: CANCEL", new Vector2(panel.X + 20, panel.Bottom - 20 - font.LineSpacing), Color.Gray);
			}
			else for (int x = 0; x < dialog.Buttons.Count; x++) {
				batch.DrawString(font, (x == dialog.Focus ? "> " : "   ") + dialog.Buttons[x], new Vector2(panel.X + 20, y), x == dialog.Focus ? Color.Yellow : Color.White);
				y += font.LineSpacing;
			}
			batch.End();
		}

		List<string> Wrap(string text, float width)
		{
			List<string> lines = new List<string>();
			string line = "";
			foreach (string word in text.Split(' ')) {
				string longer = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && font.MeasureString(longer).X > width) { lines.Add(line); line = word; }
				else line = longer;
			}
			lines.Add(line);
			return lines;
		}
	}
}
