/*
 * Plays rounds of the push game through GameDriver, steering pad One's sticks and reading the
 * game's fields by name. Right is a full right deflection, and pushing it on the right stick is
 * the push the asserts tie to the arm. Outcomes are read from fields such as Lose, Score_Target,
 * Cat.X and Trial_Count rather than from the screen. Each test runs in trial unless full is set.
 */
extern alias game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using Guide = game::Microsoft.Xna.Framework.GamerServices.Guide;
using VideoPlayer = game::Microsoft.Xna.Framework.Media.VideoPlayer;

namespace No_Luca_No.Tests
{
	public class PlayTests
	{
		static readonly Vector2 Right = new Vector2(1, 0);

		[Fact]
		public void APushCarriesTheCatOffScreenAndScoresItsDepth()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				// Waits until the cat has set off and is left of X 1200, so the push meets a
				// moving cat.
				d.Until(() => d.Get<bool>("Cat.Is_Moving") && d.Get<float>("Cat.X") < 1200);
				d.Sticks(Vector2.Zero, Right);
				d.Until(() => d.Get<int>("Score_Target") > 0, 100);
				// Worked: with Arm.Cat_Old_X at 1000 the target is 400 - (1280 - 1000) = 120, so
				// the nearer the cat was to 1280, the more it scores.
				Assert.Equal(400 - (1280 - d.Get<int>("Arm.Cat_Old_X")), d.Get<int>("Score_Target"));
				Assert.Equal(1280f, d.Get<float>("Cat.X"));
				Assert.Equal(1, d.Get<int>("Trial_Count"));
				Assert.False(d.Get<bool>("Lose"));
				d.Hold();
				// With the stick released, Score counts up to the target within 200 frames.
				d.Until(() => d.Get<int>("Score") == d.Get<int>("Score_Target"), 200);
			});
		}

		[Fact]
		public void ShovingBeforeTheCatMovesLosesTooSoon()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				d.Sticks(Vector2.Zero, Right);
				// One frame of pushing is enough to lose, and the cat is not licking, which tells
				// this loss from the cat reaching its stop.
				d.Frames(1);
				Assert.True(d.Get<bool>("Lose"));
				Assert.False(d.Get<bool>("Cat.Is_Licking"));
			});
		}

		[Fact]
		public void TheCatReachingItsStopLosesAndInTrialAReturnsToTitle()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				d.Until(() => d.Get<bool>("Lose"));
				Assert.True(d.Get<bool>("Cat.Is_Licking"));
				// The cat's stop is X 880, and it may halt up to 3 pixels short of it.
				Assert.InRange(d.Get<float>("Cat.X"), 880f - 3, 880f);
				d.Press(Buttons.A);
				d.Until(() => d.Screen == "Title" && d.Idle);
				Assert.False(Guide.IsVisible);
			});
		}

		[Fact]
		public void TheCatReachingItsStopWhileTheHandIsStillOnItsWayLoses()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				// Within 15 pixels of the stop at 880, so the cat gets there before the hand
				// lands.
				d.Until(() => d.Get<bool>("Cat.Is_Moving") && d.Get<float>("Cat.X") < 895);
				d.Sticks(Vector2.Zero, Right);
				d.Until(() => d.Get<bool>("Lose"), 60);
				Assert.True(d.Get<bool>("Cat.Is_Licking"));
				Assert.InRange(d.Get<float>("Cat.X"), 880f - 3, 880f);
				// No push landed, so nothing was scored.
				Assert.Equal(0, d.Get<int>("Score_Target"));
			});
		}

		[Fact]
		public void TheTrialFreezesAfterTwelvePushesAndAOffersTheUnlock()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				// One push short of the twelve the trial allows.
				d.Set("Trial_Count", 11);
				d.Until(() => d.Get<bool>("Cat.Is_Moving"));
				d.Sticks(Vector2.Zero, Right);
				d.Until(() => d.Get<int>("Trial_Count") == 12, 100);
				d.Hold();
				d.Frames(200);
				// Through 200 frames Cat.Wait holds at 120 and the cat stays still: the round is
				// frozen.
				Assert.Equal(120, d.Get<int>("Cat.Wait"));
				Assert.False(d.Get<bool>("Cat.Is_Moving"));
				d.Press(Buttons.A);
				// The message box is up one frame after the press.
				d.Frames(1);
				Assert.True(Guide.IsVisible);
				Assert.Equal("MESSAGE FOR PLAYER 1", d.Get<string>("Error.Title"));
				d.Press(Buttons.A);
				Assert.False(Guide.IsVisible);
			});
		}

		[Fact]
		public void StartPausesWithTheVideoAToggleItsVolumeBResumes()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(0, "Play");
				d.Press(Buttons.Start);
				VideoPlayer player = d.Get<VideoPlayer>("player");
				Assert.True(d.Get<bool>("Pause"));
				Assert.Equal(MediaState.Playing, player.State);
				// Lets a frame pass after the pause before A is pressed.
				d.Frames(1);
				d.Press(Buttons.A);
				Assert.Equal(0f, player.Volume);
				d.Press(Buttons.A);
				Assert.Equal(1f, player.Volume);
				d.Press(Buttons.B);
				Assert.False(d.Get<bool>("Pause"));
				// B also stops the video.
				Assert.Equal(MediaState.Stopped, player.State);
			});
		}

		[Fact]
		public void CatToyMovesTheBallInsideTheMarginsAndRingsTheBellOncePerDeflection()
		{
			// Runs in the full game, since the menu opens Cat Toy only there.
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(1, "CatToy");
				d.Sticks(Right, Vector2.Zero);
				// After 40 frames of full deflection the ball sits at X 1152, its right margin.
				d.Frames(40);
				Assert.Equal(1152f, d.Get<Vector2>("Ball.Position").X);
				d.Sticks(Vector2.Zero, Right, 1, 1);
				// Right stick and both triggers fully in; two frames later the offset, bell and
				// triggers are read.
				d.Frames(2);
				Assert.Equal(25f, d.Get<Vector2>("Ball.Offset").X);
				Assert.True(d.Get<bool>("Ball.Play_Bell"));
				Assert.Equal(1f, d.Get<GamePadState>("Control").Triggers.Left);
				d.Hold();
				d.Frames(1);
				// With the stick back at rest Play_Bell clears, so the bell rings once per
				// deflection.
				Assert.False(d.Get<bool>("Ball.Play_Bell"));
			}, full: true);
		}
	}
}
