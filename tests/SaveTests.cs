/*
 * Checks the high-score table as it is loaded from and saved to the save file the driver places
 * under its own data folder. Read deserializes that file with XmlSerializer into the game's
 * SaveGameData, and two tests write a file before boot. LoseWithAQualifyingScore brings a round to
 * the name entry that a 500-point loss opens, and the tests then answer that text entry.
 */
extern alias game;
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Guide = game::Microsoft.Xna.Framework.GamerServices.Guide;
using SaveGameData = game::No_Luca_No.Game1.SaveGameData;
using Score = game::No_Luca_No.score;

namespace No_Luca_No.Tests
{
	public class SaveTests
	{
		static SaveGameData Read(string file)
		{
			using (Stream stream = File.OpenRead(file)) return (SaveGameData)new XmlSerializer(typeof(SaveGameData)).Deserialize(stream);
		}

		/// <summary>
		/// From boot, a round lost with 500 points, up to the name entry that the score opens.
		/// </summary>
		static void LoseWithAQualifyingScore(GameDriver d)
		{
			d.ToMenu();
			d.Pick(0, "Play");
			// Setting both fields to 500 leaves the count-up nothing to add, so the loss scores
			// exactly 500.
			d.Set("Score", 500); d.Set("Score_Target", 500);
			d.Until(() => d.Get<bool>("Lose"));
			d.Press(Buttons.A);
			// The text entry for the name is open within 5 frames of the A press.
			d.Until(() => Guide.IsVisible, 5);
		}

		[Fact]
		public void TheFirstRunCreatesTheSaveWithTheEmptyTable()
		{
			GameDriver.Run(d => {
				d.ToMenu();
				SaveGameData saved = Read(d.SaveFile);
				Assert.Equal(10, saved.Scores.Length);
				// A new save holds ten empty rows, eight dots and score 0 each.
				Assert.All(saved.Scores, s => { Assert.Equal("........", s.Name); Assert.Equal(0, s.Score); });
			});
		}

		[Fact]
		public void ASavedTableLoadsIntoHighscoresAndLongNamesStayOnTheTable()
		{
			GameDriver.Run(d => {
				SaveGameData table = new SaveGameData();
				// Scores run from 900 down to 0 in steps of 100, and row 3 gets a 15-letter name
				// of wide letters.
				for (int x = 0; x < 10; x++) table.Scores[x] = new Score { Name = x == 3 ? "WWWWWWWWWWWWWWW" : "cat" + x, Score = 900 - x * 100 };
				Directory.CreateDirectory(Path.GetDirectoryName(d.SaveFile));
				using (Stream stream = File.Create(d.SaveFile)) new XmlSerializer(typeof(SaveGameData)).Serialize(stream, table);
				d.ToMenu();
				d.Pick(2, "Highscores");
				Assert.Equal("cat0", d.Get<Score[]>("Highscore.Score")[0].Name);
				Assert.Equal("900", d.Get<string[]>("Highscore.Display")[0]);
				Assert.Equal(0.75f, d.Get<float[]>("Highscore.Scale")[0]);
				// Worked: the long name's measured width times row 3's scale must fall between 1
				// and 412 pixels, that is 540 - 128.
				float width = d.Get<SpriteFont>("Font").MeasureString("WWWWWWWWWWWWWWW").X * d.Get<float[]>("Highscore.Scale")[3];
				Assert.InRange(width, 1, 540 - 128);
				d.Press(Buttons.B);
				d.Until(() => d.Screen == "Title" && d.Idle);
			});
		}

		[Fact]
		public void AQualifyingFullGameLossIsNamedSortedSavedAndShown()
		{
			GameDriver.Run(d => {
				LoseWithAQualifyingScore(d);
				d.Press(Buttons.Start); // takes the gamertag offered
				d.Until(() => d.Screen == "Highscores" && d.Idle);
				Assert.Equal(Environment.UserName, d.Get<Score[]>("Highscore.Score")[0].Name);
				Assert.Equal("500", d.Get<string[]>("Highscore.Display")[0]);
				// The empty rows' 0 follows, so the new score sorted to the top.
				Assert.Equal("0", d.Get<string[]>("Highscore.Display")[1]);
				Assert.Equal(500, Read(d.SaveFile).Scores[0].Score);
			}, full: true);
		}

		[Fact]
		public void BackHeldToCancelTheNameEntryKeepsTheGamertagAndGoesStraightToTheTable()
		{
			GameDriver.Run(d => {
				LoseWithAQualifyingScore(d);
				// Guide.Update chooses Back on the frame it goes down and closes the entry only
				// once it is released, handing on a null answer.
				d.Hold(Buttons.Back); d.Frames(10); // a real press lasts several frames
				d.Hold();
				d.Until(() => d.Screen == "Highscores" && d.Idle, 300);
				Assert.False(Guide.IsVisible);
				Assert.False(d.Get<bool>("Error.Show"));
				Assert.Equal(Environment.UserName, d.Get<Score[]>("Highscore.Score")[0].Name);
				// The gamertag is also the name written to the file.
				Assert.Equal(Environment.UserName, Read(d.SaveFile).Scores[0].Name);
			}, full: true);
		}

		[Fact]
		public void ACorruptSaveIsReportedAndReturnsToPressStart()
		{
			GameDriver.Run(d => {
				Directory.CreateDirectory(Path.GetDirectoryName(d.SaveFile));
				// Text that XmlSerializer cannot read as a SaveGameData.
				File.WriteAllText(d.SaveFile, "not a save");
				// ToMenu waits for DataLoaded, so the driver goes only to the title and presses
				// Start itself.
				d.ToTitle();
				d.Press(Buttons.Start);
				d.Until(() => Guide.IsVisible, 5);
				Assert.Equal("Save Corrupt", d.Get<string>("Error.Title"));
				Assert.True(d.Get<bool>("Press_Start"));
			});
		}
	}
}
