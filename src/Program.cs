namespace No_Luca_No
{
	/// <summary>
	/// The main class.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args)
		{
			// The using block disposes the game and its graphics resources once Run returns when
			// the window closes.
			using (Game1 game = new Game1()) { game.Run(); }
		}
	}
}
