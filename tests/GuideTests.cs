extern alias game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Gamer = game::Microsoft.Xna.Framework.GamerServices.Gamer;
using Guide = game::Microsoft.Xna.Framework.GamerServices.Guide;

namespace No_Luca_No.Tests
{
	public class GuideTests
	{
		[Fact]
		public void QuitGameReturnsToTheTitleOnItsSecondButton()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				d.Press(Buttons.Back);
				Assert.True(Guide.IsVisible);
				Assert.Equal("QUIT GAME?", d.Get<string>("Error.Text"));
				Assert.True(d.Get<bool>("Pause"));
				d.Press(Buttons.A); // Keep Playing
				// The box closed on A's release frame; one more frame runs before Pause is read as
				// ended.
				d.Frames(1);
				Assert.False(d.Get<bool>("Pause"));
				Assert.Equal("Play", d.Screen);
				d.Press(Buttons.Back);
				// Moves the focus from button 0 to button 1, the second button, which A then
				// answers.
				d.Press(Buttons.DPadDown);
				d.Press(Buttons.A);
				d.Until(() => d.Screen == "Title" && d.Idle);
			});
		}

		[Fact]
		public void UnlockFullGameInTrialExplainsAndStaysInTrial()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Press(Buttons.DPadUp);
				d.Press(Buttons.A);
				Assert.True(Guide.IsVisible);
				Assert.StartsWith("A signed in gamer profile is required", d.Get<string>("Error.Text"));
				d.Press(Buttons.A);
				d.Frames(1);
				Assert.False(Guide.IsVisible);
				Assert.True(Guide.IsTrialMode);
				Assert.False(d.Get<bool>("I_Bought_The_Game"));
			});
		}

		[Fact]
		public void AGuestOrSignedOutProfileIsSentBackToPressStart()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				Gamer.SignedInGamers[PlayerIndex.One].IsGuest = true;
				d.Frames(2);
				Assert.True(d.Get<bool>("Press_Start"));
				Assert.True(Guide.IsVisible);
				Assert.Equal("Guest Profile", d.Get<string>("Error.Title"));
				d.Press(Buttons.A);
				Gamer.SignedInGamers[PlayerIndex.One].IsGuest = false;
				d.ToMenu();
				Gamer.SignedInGamers.SignOut();
				d.Frames(1);
				Assert.True(d.Get<bool>("Press_Start"));
				Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]); // the sign-in panel signs back in
			});
		}

		[Fact]
		public void ADisconnectedPadRaisesItsMessage()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				// A default GamePadState takes the place of the keyboard for pad One until the
				// next Press replaces it.
				game::Microsoft.Xna.Framework.Input.GamePad.Override = new GamePadState();
				d.Frames(2);
				Assert.True(Guide.IsVisible);
				Assert.Equal("GAMEPAD 1 DISCONNECTED", d.Get<string>("Error.Title"));
				d.Press(Buttons.A);
				Assert.False(Guide.IsVisible);
			});
		}
	}
}
