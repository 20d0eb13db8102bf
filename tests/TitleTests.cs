/*
 * Covers boot, the title menu and the SDG slide viewer through GameDriver. Menu_Selection,
 * Fade_Target, Music_Is_On and the SDG fields are read straight off the game to see each press
 * take effect. The menu has six entries in trial and five once IsTrialMode is false, and the
 * selection wraps at both ends.
 */
extern alias game;
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Guide = game::Microsoft.Xna.Framework.GamerServices.Guide;

namespace No_Luca_No.Tests
{
	public class TitleTests
	{
		[Fact]
		public void BootLoadsContentAndReachesPressStartWithMusic()
		{
			GameDriver.Run(d => {
				d.ToTitle();
				Assert.True(d.Get<bool>("Press_Start"));
				// Index 46 is the last slide, as the SDG wrap below shows.
				Assert.NotNull(d.Get<Texture2D[]>("image_covers")[46]);
				Assert.True(d.Get<Cue>("Music").IsPlaying);
			});
		}

		[Fact]
		public void StartClaimsPadOneBackReturnsToPressStartAndThenExits()
		{
			GameDriver.Run(d => {
				bool exited = false;
				d.Game.Exiting += (sender, e) => exited = true;
				d.ToMenu();
				Assert.False(d.Get<bool>("Press_Start"));
				// The pad that pressed Start, pad One, is index 0.
				Assert.Equal(0, d.Get<int>("Primary_Pad"));
				d.Press(Buttons.Back);
				Assert.True(d.Get<bool>("Press_Start"));
				// Going back to PRESS START also drops the storage device.
				Assert.Null(d.Get<object>("Storage_Device"));
				Assert.False(exited);
				d.Press(Buttons.Back);
				Assert.True(exited);
			});
		}

		[Fact]
		public void MenuWrapsOverItsEntriesAndTogglesMusic()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				// Up from entry 0 wraps to 5, the last of six.
				d.Press(Buttons.DPadUp);
				Assert.Equal(5, d.Get<int>("Menu_Selection"));
				d.Press(Buttons.DPadDown);
				Assert.Equal(0, d.Get<int>("Menu_Selection"));
				d.Press(Buttons.DPadDown);
				d.Press(Buttons.A);
				Assert.Equal(0, d.Get<int>("Fade_Target")); // Cat Toy is for the full game only
				d.Press(Buttons.DPadDown);
				d.Press(Buttons.DPadDown);
				// Entry 3 toggles the music, and Volume._volume[0] follows it between 0 and 1.
				d.Press(Buttons.A);
				Assert.False(d.Get<bool>("Music_Is_On"));
				Assert.Equal(0f, d.Get<float[]>("Volume._volume")[0]);
				d.Press(Buttons.A);
				Assert.True(d.Get<bool>("Music_Is_On"));
				Assert.Equal(1f, d.Get<float[]>("Volume._volume")[0]);
				Guide.IsTrialMode = false; // bought: the menu drops Unlock Full Game
				d.Frames(1);
				// One frame later the selection is back at 0, and up then wraps to 4, the last of
				// five.
				Assert.Equal(0, d.Get<int>("Menu_Selection"));
				d.Press(Buttons.DPadUp);
				Assert.Equal(4, d.Get<int>("Menu_Selection"));
				d.Press(Buttons.DPadDown);
				Assert.Equal(0, d.Get<int>("Menu_Selection"));
			});
		}

		[Fact]
		public void AldaTiaSlidesWrapsZoomsAndLeaves()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				d.Pick(4, "SDG");
				// The viewer opens on image 23; each move is done when Move_Duration reaches 0.
				Assert.Equal(23, d.Get<int>("SDG.Image"));
				d.Press(Buttons.DPadRight);
				d.Until(() => d.Get<int>("SDG.Move_Duration") == 0);
				Assert.Equal(24, d.Get<int>("SDG.Image"));
				d.Set("SDG.Image", 0);
				// A single frame of left stick moves one slide, so from 0 it wraps to 46.
				d.Sticks(new Microsoft.Xna.Framework.Vector2(-1, 0), Microsoft.Xna.Framework.Vector2.Zero);
				d.Frames(1);
				d.Hold();
				d.Until(() => d.Get<int>("SDG.Move_Duration") == 0);
				Assert.Equal(46, d.Get<int>("SDG.Image"));
				d.Press(Buttons.DPadRight);
				d.Until(() => d.Get<int>("SDG.Move_Duration") == 0);
				Assert.Equal(0, d.Get<int>("SDG.Image"));
				d.Press(Buttons.A);
				// A zooms in and Zoom_Timer climbs to 20; B clears Is_Zoomed at once while the
				// timer runs back to 0 on the same screen.
				d.Until(() => d.Get<float>("SDG.Zoom_Timer") == 20f);
				d.Press(Buttons.B);
				Assert.False(d.Get<bool>("SDG.Is_Zoomed"));
				Assert.Equal("SDG", d.Screen);
				d.Until(() => d.Get<float>("SDG.Zoom_Timer") == 0f);
				d.Press(Buttons.Back);
				d.Until(() => d.Screen == "Title" && d.Idle);
			});
		}
	}
}
