/*
 * Holds plain data classes for high scores, message-box errors, the paw and the score ball, plus a
 * math helper and the game-state enum. The data classes carry public fields with no logic. Every
 * random value in MyMath comes from one shared Random instance.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion
namespace No_Luca_No
{
	#region /*** Classes/Instances ***/
	/// <summary>
	/// Highscore list class.
	/// </summary>
	class highscore
	{
		public bool Active;
		public bool New;
		public bool Entered;
		public IAsyncResult Keyboard_Result;

		public string[] Display = new string[10];
		public float[] Scale = new float[10];
		public score[] Score = new score[10];

		public highscore(bool active)
		{
			Active = active;
		}
	}

	/// <summary>
	/// Error message class.
	/// </summary>
	class error
	{
		public PlayerIndex Player;
		public bool Requested;
		public bool Show;
		public bool No_Load;
		public IAsyncResult Result;
		public string Title;
		public string Text;
		public List<string> Buttons;
		public MessageBoxIcon Alert;
	}

	/// <summary>
	/// Paw class.
	/// </summary>
	class Paw
	{
		public Vector2 Position    = new Vector2(800, 800);
		public Vector2 Target_Position = new Vector2(800, 800);

		public bool Is_Shoving;
		public bool No_Random;
		public bool Reset;
		public bool Stick_Pressed;
		public bool Play_No  = true;
		public bool Release_Stick;
		public bool First_Touch;
		public bool Shove_Sound;
		public int  Refusals;
		public int  Cat_Old_X;
	}

	/// <summary>
	/// Math functions class.
	/// </summary>
	static class MyMath
	{
		static Random randomize = new Random();

		public static float GetAngle(Vector2 Vector)
		{
			// Atan2(X, -Y) measures radians clockwise from straight up on a Y-down screen, so
			// (0,-1) gives 0 and (1,0) gives π/2; GetVector reverses this.
			return (float)Math.Atan2(Vector.X, -Vector.Y);
		}

		public static Vector2 GetVector(float Angle)
		{
			return new Vector2((float)Math.Sin(Angle), -(float)Math.Cos(Angle));
		}

		public static Vector2 PointTo(Vector2 Source, Vector2 Target)
		{
			Target -= Source;
			// If Source equals Target the difference has zero length, and normalizing it yields
			// NaN components.
			Target.Normalize();

			return Target;
		}

		public static int GetRandomInteger(int Min, int Max)
		{
			// Next excludes its upper bound, so adding one makes Max inclusive;
			// GetRandomInteger(1, 6) returns 1 through 6.
			return randomize.Next(Min, Max + 1);
		}

		public static double GetRandomDouble()
		{
			return randomize.NextDouble();
		}

		public static float Lerp(float a, float b)
		{
			// Returns a uniformly random point between a and b.
			return MathHelper.Lerp(a, b, (float)randomize.NextDouble());
		}

		public static float WrapAngle360(float angle)
		{
			// Works in degrees and corrects by only one turn, so input must lie in [-360, 720) to
			// land in [0, 360).
			if (angle < 0) angle += 360f;
			if (angle >= 360f) angle -= 360f;
			return angle;
		}

		public static float Turn(float currentAngle, float desiredAngle, float turnSpeed)
		{
			// Wrapping the difference takes the shorter way round: current 3.0 and desired -3.0
			// give -6.0, which wraps to about 0.283, then is clamped to turnSpeed.
			float angle = MathHelper.WrapAngle(desiredAngle - currentAngle);
			angle = MathHelper.Clamp(angle, -turnSpeed, turnSpeed);
			return MathHelper.WrapAngle(currentAngle + angle);
		}

		public static Color Color_Pastel()
		{
			// Each channel falls in 128 to 255, keeping colors light.
			return new Color(randomize.Next(128, 256), randomize.Next(128, 256), randomize.Next(128, 256));
		}

		public static Color Color_All()
		{
			return new Color(randomize.Next(0, 256), randomize.Next(0, 256), randomize.Next(0, 256));
		}
	}

	/// <summary>
	/// Score ball class.
	/// </summary>
	class BellBall
	{
		public Vector2 Position = new Vector2(640, 360); //1280x720
		public Vector2 Offset;
		public bool Play_Bell;
	}
	#endregion
	#region /*** Enumerations ***/
	/// <summary>
	/// Game state enum.
	/// </summary>
	enum state
	{
		Load,
		Title,
		Play,
		SDG,
		Splash,
		Highscores,
		CatToy
	}
	#endregion
}
