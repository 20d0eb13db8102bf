/*
 * Runs an XNA game as a frame-driven state machine held in State. Update hands input to one
 * per-state Nav method, and Draw to the matching Draw method, but only while no message box, Guide
 * overlay, pending save or fade is active. Every change of state goes through FadeTo; FadeScreen,
 * called from Draw, darkens the screen over Fade_Speed frames, swaps State, runs that state's init
 * and brightens again. After Start is pressed on the title screen, that pad becomes Primary_Pad
 * and Check_Profile drives LoadData each frame until the high-score table is read; saves are
 * queued by setting SaveGameRequested, which Update counts down to SaveData. In Play the right
 * stick shoves an approaching cat back off screen for points, and a round is lost when the cat
 * reaches its line or the stick is pushed before it starts moving.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna; using Microsoft.Xna.Framework; using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content; using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics; using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media; using Microsoft.Xna.Framework.Storage;

namespace No_Luca_No {
  public partial class Game1 : Game {
    GraphicsDeviceManager graphics;
    SpriteBatch spriteBatch;
    /// <summary>
    /// State picks the Nav and Draw method each frame; TargetState holds the state FadeTo asked for
    /// until FadeScreen switches to it at the darkest point of the fade.
    /// </summary>
    state State = state.Load, TargetState;
    /// <summary>
    /// Pending message box: set by Error_Call, shown and resolved by Error_Show, and while its Show
    /// flag is set Update runs no state logic.
    /// </summary>
    error Error = new error();
    /// <summary>
    /// Last pad state read by whichever Nav method ran; Cat_Toy_Draw reads its triggers from here
    /// without polling again.
    /// </summary>
    GamePadState Control;
    SpriteFont Font, Font2;
    /// <summary>
    /// Cover textures for the carousel, indexed in step with Titles, so both arrays must keep the
    /// same length (47 each); SDG_Init derives thumbnail sizes from this length.
    /// </summary>
    Texture2D[] image_covers = new Texture2D[47];
    string[] Titles = new string[] { "A Killer's Dream", "Crisis Nuclear Holocaust", "Mirror", "Advanced Rock Paper Scissors",
      "Arrow Run", "Bed Time Nursery Rhymes", "Blow", "Cassie's Corner", "Drop Zone", "Head Shot", "Head Shot 2", "Head Shot Z",
      "The Secret To The Perfect Pickup Line", "Reef Rave", "The Drinking Game", "The Headsman", "Wacky Water Fun", "War: The Card Game Advanced",
      "Who Did I Date Last Night?", "Don't Be Nervous Talking To Girls", "Hotel Danger", "Boom Chick Chick", "Mind Warp", "Murder On Snake Road",
      "Asylum", "Hockey Fights", "Toad Man's Bizarre Quest", "Catch Me If You Can", "Johnny's Minefield", "Johnny's Skydiving Lessons", "Ranger",
      "Try Not To Fart", "RAID", "So Many Girls So Little Time", "Game 35", "Outbreak On Uranus", "Shooting Models", "Fortune Cookies In Bed", "Office Affairs",
      "LOAD", "Lazy Gamer", "Why Did I Buy This?", "Help Fight Breast Cancer", "Shoot or Date", "Hide and Scare", "Fatal Seduction", "No Luca No" };
    /// <summary>
    /// Carousel state: selected cover, slide and zoom timers, and its own A and B latches, kept
    /// apart from the game's button latches.
    /// </summary>
    AldaTia SDG = new AldaTia();
    highscore Highscore = new highscore(false);
    /// <summary>
    /// Serialisation copy of the high-score table: Save_Set fills it before writing and Load_Set
    /// copies from it after reading.
    /// </summary>
    SaveGameData savegamedata = new SaveGameData();
    /// <summary>
    /// File_Name names both the storage container and, with ".sav" added, the file inside it.
    /// </summary>
    StorageDevice Storage_Device; StorageContainer Storage_Container; string File_Name = "No_Luca_No_Save";
    /// <summary>
    /// Results of the asynchronous device selector and container open; LoadData's catch reads
    /// Container_Result to tell which stage failed, so it is reset to null whenever the title goes
    /// back to PRESS START.
    /// </summary>
    IAsyncResult Selector_Result, Container_Result;
    /// <summary>
    /// Each *_Pressed flag is a latch: set when its button acts and cleared only when the button is
    /// seen released, so a held button acts once. Press_Start is true while the title waits for
    /// Start; Guide_Paused marks a pause caused by the Guide opening.
    /// </summary>
    bool DataLoaded, StorageDeviceSelected, Back_Pressed, Start_Pressed, A_Pressed, B_Pressed, X_Pressed, Y_Pressed, Move_Pressed, I_Bought_The_Game, Press_Start = true, Pause, Guide_Paused;
    /// <summary>
    /// Load_Wait delays loading by three updates while Draw shows the load screen. Fade runs
    /// between 0 and Fade_Speed, 15 frames each way. SaveGameRequested is a frame countdown and
    /// SaveData runs when it reaches 1.
    /// </summary>
    int Load_Wait = 3, Primary_Pad, Secondary_Pad, Fade, Fade_Target, SaveGameRequested, Splash_Counter, Fade_Speed = 15, Menu_Selection, Pause_Counter;
    /// <summary>
    /// Coin is a rotation in degrees, 0 to 359, for the spinning coin; Pulse feeds Math.Sin for the
    /// pulsing PRESS START text and the menu pointer wobble.
    /// </summary>
    float Pulse, Coin;
    /// <summary>
    /// Order matters: Title_Nav acts on these indexes (0 Play, 1 Cat Toy, 2 Highscores, 3 Music, 4
    /// AldaTia, 5 Unlock). The last entry is shown only in trial mode.
    /// </summary>
    string[] Menu_Items = new string[] { "Play", "Cat Toy", "Highscores", "Music", "AldaTia", "Unlock Full Game" };
    Color Text_Color = Color.Black;
    /// <summary>
    /// The XACT "Music" category; the title menu's music toggle sets its volume to 0 or 1.
    /// </summary>
    AudioCategory Volume;
    AudioEngine MyAudioEngine;
    WaveBank MyWaveBank;
    SoundBank MySoundBank;
    /// <summary>
    /// Each time the music is stopped, the code fetches a new cue from the sound bank into this
    /// field before it is played again.
    /// </summary>
    Cue Music;
    Video video;
    /// <summary>
    /// Plays the video shown on the pause menu; UnPause_Game stops it.
    /// </summary>
    VideoPlayer player = new VideoPlayer();
    bool Music_Is_On = true;
    /// <summary>
    /// Menu_Short picks the button-per-item title menu over the scrolling list. When Uses_Data is
    /// false, pressing Start marks data as loaded at once and no storage device is used.
    /// </summary>
    bool Menu_Short = false, Uses_Data = true;
    Texture2D image_title, image_box, image_sdg_bar, image_sdg_back, image_sdg_arrow, image_sdg_controls, image_sdg_logo, image_sdg_coin,
      image_control_a, image_control_b, image_control_x, image_control_y, image_control_back, image_menu_pointer, videoTexture, image_volume0, image_volume1, image_video_title, image_upsell;
    /// <summary>
    /// Lose ends the round's play; Enter_Highscores is set by the first A press after losing.
    /// </summary>
    bool Lose, Enter_Highscores;
    /// <summary>
    /// Flash cycles 0 to 29 and prompts draw only below 15, giving a blink. Score counts up toward
    /// Score_Target, and Score_Add is the gain shown beside it. Trial_Count counts won rounds up to
    /// 12; in trial mode the twelfth stops play.
    /// </summary>
    int Flash, Score, Score_Target, Score_Add, Score_Sound, Trial_Count;
    /// <summary>
    /// Per-frame step of the score count-up, growing while it runs.
    /// </summary>
    float Score_Inc;
    Texture2D image_background, image_background2, image_cat, image_hand_close, image_hand_open, image_tung, image_score, image_highscores, image_control, image_release_stick,
      image_arrow, image_wait, image_hold_stick_right, image_too_soon, image_you_lose,
      image_ball;
    Texture2D image_faded, image_buy, image_cat_full;
    cat Cat;
    Paw Arm;
    BellBall Ball;

    /// <summary>
    /// Requests a 1280x720 back buffer, the size every layout coordinate below assumes, with 640,
    /// 360 as the centre. The GamerServicesComponent backs the Guide and Gamer.SignedInGamers calls
    /// used throughout.
    /// </summary>
    public Game1() {
      graphics = new GraphicsDeviceManager(this);
      graphics.PreferredBackBufferWidth = 1280;
      graphics.PreferredBackBufferHeight = 720;
      Content.RootDirectory = "Content";
      Components.Add(new GamerServicesComponent(this));
    }
    /// <summary>
    /// Creates the XACT engine, wave bank and sound bank from their built content files, then takes
    /// the Music category and a first music cue; all sound below plays through MySoundBank.
    /// </summary>
    protected override void Initialize() {
      MyAudioEngine = new AudioEngine("Content\\audio.xgs");
      MyWaveBank = new WaveBank(MyAudioEngine, "Content\\Wave Bank.xwb");
      MySoundBank = new SoundBank(MyAudioEngine, "Content\\Sound Bank.xsb");
      Volume = MyAudioEngine.GetCategory("Music");
      Music = MySoundBank.GetCue("music");
      base.Initialize();
    }
    /// <summary>
    /// Only the fonts and the load-screen image load here; Load loads everything else once the load
    /// screen is up.
    /// </summary>
    protected override void LoadContent() {
      spriteBatch = new SpriteBatch(GraphicsDevice);
      Font = Content.Load<SpriteFont>("Font"); Font2 = Content.Load<SpriteFont>("Font2");
      image_upsell = Content.Load<Texture2D>("upsell");
    }
    protected override void UnloadContent() { }
    /// <summary>
    /// Message boxes come first, and while one is showing or the Guide is up no state logic runs. A
    /// pending save then takes the whole frame, and state logic runs only between fades, so input
    /// is ignored while the screen fades or saves.
    /// </summary>
    protected override void Update(GameTime gameTime) {
      if (Error.Show) Error_Show();
      if (!Error.Show && !Guide.IsVisible) {
        // Countdown example: SaveGameRequested set to 30 spends 29 frames showing SAVING, then
        // calls SaveData on the frame it holds 1 and drops to 0.
        if (SaveGameRequested > 0) {
          if (SaveGameRequested == 1) SaveData();
          SaveGameRequested--;
        } else {
          // Fade and Fade_Target are both 0 only once a fade has fully finished; the profile and
          // trial checks run under the same gate.
          if (Fade == 0 && Fade_Target == 0) {
            if (State == state.Load) Load();
            else if (State == state.Splash) Splash_Nav();
            else if (State == state.Title) Title_Nav();
            else if (State == state.SDG) SDG_Nav();
            else if (State == state.CatToy) Cat_Toy_Nav();
            else if (State == state.Highscores) Highscores_Nav();
            else Play_Nav();
            Check_Profile(); Check_Trial_Mode();
          }
        }
      }
      // Coin advances one degree per update only in the states that draw it, wrapping from 360
      // back to 0.
      if (State == state.Splash || State == state.SDG) { Coin++; if (Coin == 360) Coin = 0; }
      // Opening the Guide during play pauses the game and marks the pause as the Guide's, so the
      // next line resumes it when the Guide closes; a Start-button pause has Guide_Paused false
      // and stays.
      if (Guide.IsVisible && State == state.Play && !Pause) { Guide_Paused = true; Pause_Game(); }
      if (!Guide.IsVisible && State == state.Play && Pause && Guide_Paused) UnPause_Game();
      // The XACT engine is updated every frame so cues play and volume changes apply.
      MyAudioEngine.Update();
      base.Update(gameTime);
    }
    /// <summary>
    /// Draws the current state, then the SAVING or LOADING overlay, then the fade. FadeScreen runs
    /// here, so state changes and their init methods happen during Draw, after the old state's
    /// frame has been drawn.
    /// </summary>
    protected override void Draw(GameTime gameTime) {
      GraphicsDevice.Clear(Color.Black); spriteBatch.Begin();
      if (State == state.Load) {
        // Draw Load Screen
        spriteBatch.Draw(image_upsell, Vector2.Zero, Color.White);
        // The origin is half the text width and half the height of "0", which centres the text on
        // the point; most text below uses this pattern.
        spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 485), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
      }
      else if (State == state.Title) Title_Draw();
      else if (State == state.Splash) Splash_Draw();
      else if (State == state.SDG) SDG_Draw();
      else if (State == state.CatToy) Cat_Toy_Draw();
      else if (State == state.Highscores) Highscores_Draw();
      else Play_Draw();
      if (Uses_Data) {
        if (SaveGameRequested > 0) {
          spriteBatch.Draw(image_sdg_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_bar.Width / 2, image_sdg_bar.Height / 2), 1.0f, SpriteEffects.None, 0);
          spriteBatch.DrawString(Font, "SAVING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("SAVING").X / 2, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
        }
        // LOADING shows from Start until LoadData finishes, unless a removed memory unit set
        // No_Load.
        if (!Press_Start && !DataLoaded && !Error.No_Load) {
          spriteBatch.Draw(image_sdg_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_bar.Width / 2, image_sdg_bar.Height / 2), 1.0f, SpriteEffects.None, 0);
          spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
        }
      }
      // Fade Screen
      FadeScreen();
      // Overlay opacity is Fade / Fade_Speed: Fade 5 gives one-third black and 15 full black.
      if (Fade > 0) spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.Black * ((float)Fade / Fade_Speed));
      // Done
      spriteBatch.End(); base.Draw(gameTime);
    }
    /// <summary>
    /// Counts Load_Wait down by one per update, then loads every remaining asset in a single frame
    /// and fades to the splash.
    /// </summary>
    void Load() {
      if (Load_Wait > 0) Load_Wait--;
      else {
        //--- Boot Game ---
        video = Content.Load<Video>("video");
        image_cat_full = Content.Load<Texture2D>("cat_full");
        image_buy = Content.Load<Texture2D>("buy");
        image_faded = Content.Load<Texture2D>("faded");
        image_ball = Content.Load<Texture2D>("ball");
        image_highscores = Content.Load<Texture2D>("highscores");
        image_score = Content.Load<Texture2D>("score");
        image_too_soon = Content.Load<Texture2D>("too_soon");
        image_you_lose = Content.Load<Texture2D>("you_lose");
        image_hold_stick_right = Content.Load<Texture2D>("hold_stick_right");
        image_wait = Content.Load<Texture2D>("wait");
        image_control = Content.Load<Texture2D>("control");
        image_release_stick = Content.Load<Texture2D>("release_stick");
        image_arrow = Content.Load<Texture2D>("arrow");
        image_tung = Content.Load<Texture2D>("tung");
        image_background2 = Content.Load<Texture2D>("background2");
        image_background = Content.Load<Texture2D>("background");
        image_cat = Content.Load<Texture2D>("cat");
        image_hand_close = Content.Load<Texture2D>("hand_close");
        image_hand_open = Content.Load<Texture2D>("hand_open");
        image_volume0 = Content.Load<Texture2D>("volume0");
        image_volume1 = Content.Load<Texture2D>("volume1");
        image_video_title = Content.Load<Texture2D>("video_title");
        image_title = Content.Load<Texture2D>("title");
        image_box = Content.Load<Texture2D>("box");
        image_control_a = Content.Load<Texture2D>("control_a");
        image_control_b = Content.Load<Texture2D>("control_b");
        image_control_x = Content.Load<Texture2D>("control_x");
        image_control_y = Content.Load<Texture2D>("control_y");
        image_control_back = Content.Load<Texture2D>("back");
        image_menu_pointer = Content.Load<Texture2D>("menu_pointer");
        image_sdg_bar = Content.Load<Texture2D>("SDG/sdg_bar");
        image_sdg_back = Content.Load<Texture2D>("SDG/sdg_back");
        image_sdg_arrow = Content.Load<Texture2D>("SDG/sdg_arrow");
        image_sdg_controls = Content.Load<Texture2D>("SDG/sdg_controls");
        image_sdg_coin = Content.Load<Texture2D>("SDG/sdg_coin");
        image_sdg_logo = Content.Load<Texture2D>("SDG/sdg_logo");
        // Content names run from "SDG/cover (0)" to "SDG/cover (46)" for the 47 slots.
        for (int x = 0; x < image_covers.Length; x++) image_covers[x] = Content.Load<Texture2D>("SDG/cover (" + x + ")");
        Init_Game(); FadeTo(state.Splash);
      }
    }
    /// <summary>
    /// Allocates a score object for each high-score slot in both the live table and the save copy.
    /// The loop indexes savegamedata.Scores by Highscore.Score's length, so the live table must not
    /// have more than its 10 slots.
    /// </summary>
    void Init_Game() {
      if (Guide.IsTrialMode) I_Bought_The_Game = false;
      for (int x = 0; x < Highscore.Score.Length; x++) {
        Highscore.Score[x] = new score();
        savegamedata.Scores[x] = new score();
      }
      Guide.NotificationPosition = NotificationPosition.BottomCenter;
    }
    /// <summary>
    /// Runs when a fade lands on Title. It restarts the music with a fresh cue, and if the title is
    /// back at PRESS START it drops the storage device and container, so the next Start selects
    /// storage again.
    /// </summary>
    void Init_Title() {
      Music.Stop(AudioStopOptions.Immediate);
      Music = MySoundBank.GetCue("music");
      Music.Play();
      if (Press_Start) {
        StorageDeviceSelected = false;
        Storage_Device = null;
        Storage_Container = null;
        Container_Result = null;
      }
      Menu_Selection = 0;
      State = state.Title;
      Pause = false; Guide_Paused = false;
    }
    /// <summary>
    /// Runs when a fade lands on Play, so each game starts with score 0, a fresh cat and arm, and a
    /// new allowance of 12 trial rounds.
    /// </summary>
    void Init_Level() {
      Trial_Count = 0;
      Score = 0; Score_Target = 0; Score_Inc = 1f;
      Enter_Highscores = false;
      Lose = false;
      Cat = new cat(); Arm = new Paw();
      Pause = false; Guide_Paused = false;
    }
    /// <summary>
    /// Splash_Counter is never reset, since the splash is reached only once, from Load. The sound
    /// plays on the first update and the fade starts on the 120th, about two seconds at XNA's
    /// default 60 updates per second.
    /// </summary>
    void Splash_Nav() {
      Splash_Counter++;
      if (Splash_Counter == 1) MySoundBank.PlayCue("silverdollar");
      if (Splash_Counter == 120) FadeTo(state.Title);
    }
    void Splash_Draw() {
      spriteBatch.Draw(image_sdg_coin, new Vector2(640, 360), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_sdg_coin.Width / 2, image_sdg_coin.Height / 2), 1.0f, SpriteEffects.None, 0);
      spriteBatch.Draw(image_sdg_logo, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_logo.Width / 2, image_sdg_logo.Height / 2), 1.0f, SpriteEffects.None, 0);
    }
    /// <summary>
    /// Works in two phases. At PRESS START any of the four pads may press Start, which makes it
    /// Primary_Pad and starts the profile and load sequence in Check_Profile; Back on any pad
    /// exits. After that the menu reads only Primary_Pad and acts only once data is loaded, the
    /// device is still connected and no save is pending.
    /// </summary>
    void Title_Nav() {
      if (Press_Start) {
        // Back_Pressed clears only when Back is up on all four pads, so the Back press that
        // returned here from the menu does not also exit the game.
        if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Released) Back_Pressed = false;
        if (!Back_Pressed) {
          for (int x = 0; x < 4; x++) {
            Control = GamePad.GetState((PlayerIndex)x);
            if (Control.Buttons.Start == ButtonState.Pressed) {
              if (Uses_Data) {
                // Blanks the high-score table before loading; clearing DataLoaded makes
                // Check_Profile start LoadData on the next frame.
                Create_Set();
                DataLoaded = false; StorageDeviceSelected = false;
              } else DataLoaded = true;
              Menu_Selection = 0;
              Press_Start = false;
              Primary_Pad = x;
              MySoundBank.PlayCue("click");
              break;
            }
            else if (Control.Buttons.Back == ButtonState.Pressed) Exit();
          }
        }
      }
      else {
        // Load or Create Save Data
        if (!Uses_Data || (DataLoaded && Storage_Device != null && Storage_Device.IsConnected && SaveGameRequested == 0)) {
          Control = GamePad.GetState((PlayerIndex)Primary_Pad);
          if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
          if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
          // In the short menu, A plays, B toggles music, Y opens the carousel and X unlocks in
          // trial mode. Y needs no latch because FadeTo stops state logic until the fade ends.
          if (Menu_Short) { // Menu 'SHORT'
            if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
            if (Control.Buttons.X == ButtonState.Released) X_Pressed = false;
            if (Control.Buttons.A == ButtonState.Pressed) {
              if (!A_Pressed) { FadeTo(state.Play); MySoundBank.PlayCue("click"); A_Pressed = true; }
            }
            else if (Control.Buttons.B == ButtonState.Pressed) {
              if (!B_Pressed) {
                if (Music_Is_On) { Music_Is_On = false; Volume.SetVolume(0); }
                else { Music_Is_On = true; Volume.SetVolume(1); }
                MySoundBank.PlayCue("click");
                B_Pressed = true;
              }
            }
            else if (Control.Buttons.Y == ButtonState.Pressed) { FadeTo(state.SDG); MySoundBank.PlayCue("click"); }
            else if (Control.Buttons.X == ButtonState.Pressed) {
              if (!X_Pressed) {
                if (Guide.IsTrialMode) {
                  if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent) {
                    MySoundBank.PlayCue("click");
                    // Unlock Game
                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                  }
                  else Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string>() { "Ok" }, MessageBoxIcon.Alert);
                }
                X_Pressed = true;
              }
            }
          }
          else { // Menu 'LONG'
            // Move_Pressed clears only when both D-pad directions are up and the stick's Y is
            // exactly 0.
            if (Control.DPad.Down == ButtonState.Released && Control.DPad.Up == ButtonState.Released && Control.ThumbSticks.Left.Y == 0) Move_Pressed = false;
            if (Control.DPad.Down == ButtonState.Pressed || Control.ThumbSticks.Left.Y < 0) {
              if (!Move_Pressed) {
                Menu_Selection++;
                // The list wraps at its visible length: six items in trial mode, five otherwise
                // because Unlock Full Game is hidden. For example, in the full game Down from 4
                // gives 5, which wraps to 0.
                if ((Guide.IsTrialMode && Menu_Selection == Menu_Items.Length) || (!Guide.IsTrialMode && Menu_Selection == Menu_Items.Length - 1)) Menu_Selection = 0;
                MySoundBank.PlayCue("nav");
                Move_Pressed = true;
              }
            }
            else if (Control.DPad.Up == ButtonState.Pressed || Control.ThumbSticks.Left.Y > 0) {
              if (!Move_Pressed) {
                Menu_Selection--;
                // Up from the top wraps to the last visible item: 5 in trial mode, 4 otherwise.
                if (Menu_Selection == -1) {
                  if (Guide.IsTrialMode) Menu_Selection = Menu_Items.Length - 1;
                  else Menu_Selection = Menu_Items.Length - 2;
                }
                MySoundBank.PlayCue("nav");
                Move_Pressed = true;
              }
            }
            else if (Control.Buttons.A == ButtonState.Pressed) {
              if (!A_Pressed) {
                // In trial mode, Cat Toy does nothing apart from the click below.
                if (Menu_Selection == 0) FadeTo(state.Play); //Play Game
                if (Menu_Selection == 1) { if (!Guide.IsTrialMode) FadeTo(state.CatToy); } //Cat Toy
                if (Menu_Selection == 2) FadeTo(state.Highscores); //Highscores
                else if (Menu_Selection == 3) { //Music
                  if (Music_Is_On) { Music_Is_On = false; Volume.SetVolume(0); }
                  else { Music_Is_On = true; Volume.SetVolume(1); }
                }
                else if (Menu_Selection == 4) FadeTo(state.SDG); //AldaTia
                else if (Menu_Selection == 5) {
                  // The marketplace opens only for a profile that is signed in to LIVE and allowed
                  // to purchase content; otherwise a message box explains the requirement.
                  if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent) {
                    Menu_Selection = 0;
                    MySoundBank.PlayCue("click");
                    // Unlock Game
                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                  }
                  else Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string>() { "Ok" }, MessageBoxIcon.Alert);
                }
                MySoundBank.PlayCue("click"); A_Pressed = true;
              }
            }
          }
          //Return To Title
          if (Control.Buttons.Back == ButtonState.Pressed) {
            // Back returns to PRESS START and forgets the storage device and container, so the
            // next Start picks the profile and device afresh; Title_Draw labels this NEW PROFILE.
            if (!Back_Pressed) { Press_Start = true; StorageDeviceSelected = false; Storage_Device = null; Storage_Container = null; Container_Result = null; MySoundBank.PlayCue("click"); Back_Pressed = true; }
          }
        }
      }
      // Pulse wraps at 360 only to stay bounded; Math.Sin treats it as radians.
      Pulse += 0.1f; if (Pulse >= 360) Pulse -= 360;
    }
    void Title_Draw() {
      spriteBatch.Draw(image_title, Vector2.Zero, Color.White);
      // The text scale swings 0.75 ± 0.05 with Math.Sin(Pulse).
      if (Press_Start) spriteBatch.DrawString(Font, "PRESS START", new Vector2(384, 525), Color.White, 0, new Vector2(Font.MeasureString("PRESS START").X / 2, Font.MeasureString("0").Y / 2), 0.75f + (float)Math.Sin(Pulse) / 20, SpriteEffects.None, 0f);
      else if (DataLoaded && SaveGameRequested == 0) {
        if (Menu_Short) Draw_Main_Menu_Short();
        else Draw_Main_Menu_Long();
      }
      spriteBatch.Draw(image_control_back, new Vector2(128, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1.0f, SpriteEffects.None, 0);
      if (Press_Start) spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
      else spriteBatch.DrawString(Font, "NEW PROFILE", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
    }
    /// <summary>
    /// Runs when a fade lands on SDG. It starts on the middle cover (47 / 2 = 23) and sizes the
    /// thumbnail strip: Width = 1152 / 47 = 24 by integer division and Scale = 24 / 1280 = 0.01875,
    /// so a cover 1280 pixels wide would draw exactly 24 pixels wide.
    /// </summary>
    void SDG_Init() {
      SDG.Image = image_covers.Length / 2;
      SDG.Width = 1152 / image_covers.Length;
      SDG.Scale = SDG.Width / 1280f;
    }
    /// <summary>
    /// A slide lasts while Move_Duration counts down by |Move_Speed| per frame and Move_Amount
    /// shifts the row by Move_Speed. Image changes only when Move_Duration lands exactly on 0, so
    /// Duration_Max has to be a multiple of both Speed_Dpad and Speed_LS. A slide starts only with
    /// Zoom_Timer at 0, and zoom toggles only with no slide running.
    /// </summary>
    void SDG_Nav() {
      Control = GamePad.GetState((PlayerIndex)Primary_Pad);
      if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
      if (Control.Buttons.A == ButtonState.Released) SDG.A_Pressed = false;
      if (Control.Buttons.B == ButtonState.Released) SDG.B_Pressed = false;
      if (SDG.Move_Duration > 0) {
        SDG.Move_Duration -= Math.Abs(SDG.Move_Speed);
        SDG.Move_Amount += SDG.Move_Speed;
        if (SDG.Move_Duration == 0) {
          // A negative speed moves the row left and brings the next cover in; Image wraps within 0
          // to 46.
          if (SDG.Move_Speed < 0) { SDG.Image++; if (SDG.Image > image_covers.Length - 1) SDG.Image = 0; }
          else { SDG.Image--; if (SDG.Image < 0) SDG.Image = image_covers.Length - 1; }
          SDG.Move_Amount = 0;
        }
      }
      else SDG.Move_Amount = 0;
      // D-pad Left starts a positive-speed slide toward the previous cover, Right a negative one
      // toward the next. In the else-if chain the D-pad wins over the stick, and the buttons below
      // are read only when neither is pushed.
      if (Control.DPad.Left == ButtonState.Pressed) {
        if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0) {
          SDG.Move_Duration = SDG.Duration_Max; SDG.Move_Speed = SDG.Speed_Dpad; SDG.Move_Amount = 0; MySoundBank.PlayCue("nav");
        }
      }
      else if (Control.DPad.Right == ButtonState.Pressed) {
        if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0) {
          SDG.Move_Duration = SDG.Duration_Max; SDG.Move_Speed = -SDG.Speed_Dpad; SDG.Move_Amount = 0; MySoundBank.PlayCue("nav");
        }
      }
      else if (Control.ThumbSticks.Left.X != 0) {
        if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0) {
          if (Control.ThumbSticks.Left.X < 0) { SDG.Move_Duration = SDG.Duration_Max; SDG.Move_Speed = SDG.Speed_LS; SDG.Move_Amount = 0; MySoundBank.PlayCue("nav"); }
          if (Control.ThumbSticks.Left.X > 0) { SDG.Move_Duration = SDG.Duration_Max; SDG.Move_Speed = -SDG.Speed_LS; SDG.Move_Amount = 0; MySoundBank.PlayCue("nav"); }
        }
      }
      else if (Control.Buttons.Back == ButtonState.Pressed) {
        if (!Back_Pressed) {
          // Back first closes a zoomed cover; it leaves for the title only once the zoom has fully
          // shrunk back to Zoom_Timer 0.
          if (SDG.Move_Duration == 0 && SDG.Is_Zoomed) SDG.Is_Zoomed = false;
          else if (SDG.Zoom_Timer == 0) FadeTo(state.Title);
          MySoundBank.PlayCue("click"); Back_Pressed = true;
        }
      }
      else if (Control.Buttons.A == ButtonState.Pressed) {
        if (SDG.Move_Duration == 0 && !SDG.A_Pressed) {
          // Zooming in restarts Zoom_Timer from 0.
          if (!SDG.Is_Zoomed) { SDG.Is_Zoomed = true; SDG.Zoom_Timer = 0; }
          else SDG.Is_Zoomed = false;
          MySoundBank.PlayCue("click"); SDG.A_Pressed = true;
        }
      }
      else if (Control.Buttons.B == ButtonState.Pressed) {
        if (!SDG.B_Pressed) {
          if (SDG.Move_Duration == 0 && SDG.Is_Zoomed) SDG.Is_Zoomed = false;
          else if (SDG.Zoom_Timer == 0) FadeTo(state.Title);
          MySoundBank.PlayCue("click"); SDG.B_Pressed = true;
        }
      }
      // Zoom_Timer steps one per frame toward Zoom_Timer_Max while zoomed, and back toward 0
      // otherwise; SDG_Draw uses it as the zoom progress.
      if (SDG.Is_Zoomed) {
        if (SDG.Zoom_Timer < SDG.Zoom_Timer_Max) SDG.Zoom_Timer++;
      }
      else if (SDG.Zoom_Timer > 0) SDG.Zoom_Timer--;
    }
    /// <summary>
    /// Draws the carousel row, then the selected or incoming cover on top, the thumbnail strip with
    /// its arrow, the controls, and finally the zoomed cover over everything.
    /// </summary>
    void SDG_Draw() {
      int pos_y = 300, pos_y_2 = 154;
      spriteBatch.Draw(image_sdg_back, Vector2.Zero, Color.White);
      spriteBatch.Draw(image_sdg_coin, new Vector2(640, 467), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_sdg_coin.Width / 2, image_sdg_coin.Height / 2), 1.0f, SpriteEffects.None, 0);
      spriteBatch.Draw(image_sdg_logo, new Vector2(640, 467), null, Color.White, 0, new Vector2(image_sdg_logo.Width / 2, image_sdg_logo.Height / 2), 1.0f, SpriteEffects.None, 0);
      spriteBatch.Draw(image_sdg_bar, new Vector2(640 - image_sdg_bar.Width / 2, 72), Color.White);
      spriteBatch.DrawString(Font, Titles[SDG.Image], new Vector2(640, 72 + (image_sdg_bar.Height / 2)), Color.White, 0, new Vector2(Font.MeasureString(Titles[SDG.Image]).X / 2, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
      // Cover x sits at 640 + (x − Image) × Duration_Max + Move_Amount, so covers are Duration_Max
      // apart and a full slide moves the row one slot. Scale is 0.25 − 0.0001 × distance from
      // centre, so a cover 1000 pixels out draws at 0.15.
      for (int x = 0; x < image_covers.Length; x++) {
        if (SDG.Move_Duration > 0) {
          // During a slide the outgoing cover shrinks from 0.3 to its distance scale and the
          // incoming neighbour grows the other way, with Move_Duration / Duration_Max falling from
          // 1 to 0 as the blend.
          if (x == SDG.Image) spriteBatch.Draw(image_covers[x], new Vector2(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, pos_y), null, Color.White, 0, new Vector2(image_covers[x].Width / 2, image_covers[x].Height / 2), MathHelper.Lerp(0.25f - 0.0001f * Math.Abs(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount - 640), 0.3f, (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
          else if (SDG.Move_Amount < 0 && x == SDG.Image + 1) spriteBatch.Draw(image_covers[x], new Vector2(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, pos_y), null, Color.White, 0, new Vector2(image_covers[x].Width / 2, image_covers[x].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
          else if (SDG.Move_Amount > 0 && x == SDG.Image - 1) spriteBatch.Draw(image_covers[x], new Vector2(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, pos_y), null, Color.White, 0, new Vector2(image_covers[x].Width / 2, image_covers[x].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
          else spriteBatch.Draw(image_covers[x], new Vector2(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, pos_y), null, Color.White, 0, new Vector2(image_covers[x].Width / 2, image_covers[x].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount - 640), SpriteEffects.None, 0);
        }
        else spriteBatch.Draw(image_covers[x], new Vector2(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, pos_y), null, Color.White, 0, new Vector2(image_covers[x].Width / 2, image_covers[x].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + (x * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount - 640), SpriteEffects.None, 0);
      }
      // At rest the selected cover is redrawn at the centre at 0.3, over its neighbours; mid-slide
      // the incoming cover is redrawn instead, with its index wrapped into 0 to 46.
      if (SDG.Move_Duration == 0) spriteBatch.Draw(image_covers[SDG.Image], new Vector2(640, pos_y), null, Color.White, 0, new Vector2(image_covers[SDG.Image].Width / 2, image_covers[SDG.Image].Height / 2), 0.3f, SpriteEffects.None, 0);
      else {
        int incoming;
        if (SDG.Move_Speed < 0) incoming = SDG.Image + 1; else incoming = SDG.Image - 1;
        if (incoming < 0) incoming = image_covers.Length - 1;
        if (incoming > image_covers.Length - 1) incoming = 0;
        spriteBatch.Draw(image_covers[incoming], new Vector2(640 + (incoming * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount, pos_y), null, Color.White, 0, new Vector2(image_covers[incoming].Width / 2, image_covers[incoming].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + (incoming * SDG.Duration_Max) - (SDG.Image * SDG.Duration_Max) + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
      }
      // Thumbnails start at x 64 and sit Width apart: 47 × 24 = 1128 pixels, ending at 1192. The
      // arrow sits under the selected one.
      for (int x = 0; x < image_covers.Length; x++) {
        spriteBatch.Draw(image_covers[x], new Vector2(64 + (x * SDG.Width), pos_y_2), null, Color.White, 0, new Vector2(0, image_covers[x].Height / 2), SDG.Scale, SpriteEffects.None, 0);
      }
      spriteBatch.Draw(image_sdg_arrow, new Vector2(64 + (image_covers[0].Width / 2 * SDG.Scale) + (SDG.Image * SDG.Width), pos_y_2 + image_covers[0].Height / 2 * SDG.Scale), null, Color.LightGreen, 0, new Vector2(image_sdg_arrow.Width / 2, 0), 1f, SpriteEffects.None, 0);
      spriteBatch.Draw(image_sdg_controls, new Vector2(640, 648 - image_sdg_controls.Height), null, Color.White, 0, new Vector2(image_sdg_controls.Width / 2, 0), 1.0f, SpriteEffects.None, 0);
      spriteBatch.Draw(image_control_back, new Vector2(128, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1.0f, SpriteEffects.None, 0);
      spriteBatch.DrawString(Font, "BACK", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
      // Zoom_Timer / Zoom_Timer_Max is the blend: at 0 the cover sits at its carousel spot (640,
      // 300) at scale 0.3, and at 1 it sits at the screen centre at scale 1.
      if (SDG.Zoom_Timer > 0) spriteBatch.Draw(image_covers[SDG.Image], Vector2.Lerp(new Vector2(640, pos_y), new Vector2(640, 360), SDG.Zoom_Timer / SDG.Zoom_Timer_Max), null, Color.White, 0, new Vector2(image_covers[SDG.Image].Width / 2, image_covers[SDG.Image].Height / 2), MathHelper.Lerp(.3f, 1f, SDG.Zoom_Timer / SDG.Zoom_Timer_Max), SpriteEffects.None, 0);
    }
    /// <summary>
    /// Pause handling runs first, then gameplay only when not paused, then the Back check. The Back
    /// check works paused or not and asks for confirmation through a WARNING box that Error_Show
    /// resolves.
    /// </summary>
    void Play_Nav() {
      Control = GamePad.GetState((PlayerIndex)Primary_Pad);
      // The box is queued once, because Error.Show then blocks state logic until it is answered.
      if (!Control.IsConnected) Error_Call((PlayerIndex)Primary_Pad, "GAMEPAD " + (Primary_Pad + 1) + " DISCONNECTED", "Your Xbox 360 Gamepad has become disconnected!", new List<string>() { "Ok" }, MessageBoxIcon.Alert);
      if (!Pause) {
        if (Control.Buttons.Start == ButtonState.Released) Start_Pressed = false;
        if (Control.Buttons.Start == ButtonState.Pressed) {
          // Pausing starts the pause-menu video; Start_Pressed stays set, so the same press cannot
          // immediately unpause.
          if (!Start_Pressed) { Pause_Game(); MySoundBank.PlayCue("click"); player.Play(video); Start_Pressed = true; }
        }
      }
      else {
        if (Control.Buttons.Start == ButtonState.Released) Start_Pressed = false;
        if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
        if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
        // Start or B resumes, but only once both latches are clear; UnPause_Game also stops the
        // video.
        if (Control.Buttons.Start == ButtonState.Pressed || Control.Buttons.B == ButtonState.Pressed) {
          if (!Start_Pressed && !B_Pressed) { UnPause_Game(); MySoundBank.PlayCue("click"); Start_Pressed = true; B_Pressed = true; }
        }
        else if (Control.Buttons.A == ButtonState.Pressed) { //volume toggle
          if (!A_Pressed) {
            // A toggles the video's volume between 0 and 1.
            if (player.Volume == 1) player.Volume = 0;
            else player.Volume = 1;
            MySoundBank.PlayCue("click");
            A_Pressed = true;
          }
        }
        // Pause_Counter cycles 0 to 30, and PAUSE shows below 15, giving a blink.
        Pause_Counter++;
        if (Pause_Counter > 30) Pause_Counter = 0;
      }
      if (!Pause) {
        // Play Game
        if (!Lose) Arm_Move();
        else {
          if (!Enter_Highscores) {
            if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
            if (Control.Buttons.A == ButtonState.Pressed) {
              if (!A_Pressed) {
                Enter_Highscores = true; A_Pressed = true;
                MySoundBank.PlayCue("click");
              }
            }
          }
          else {
            if (!Guide.IsTrialMode) Highscores_Name_Entry();
            else FadeTo(state.Title);
          }
        }
        Cat_Move();
        Flash++; if (Flash >= 30) Flash = 0;
        if (Score < Score_Target) {
          // The step grows 0.25 per frame and is truncated, so the score rises by 1, 1, 1, 1, 2,
          // 2, 2, 2, 3 and so on. When a step overshoots, Score is clamped to Score_Target and the
          // step goes back to 1.
          Score += (int)Score_Inc; Score_Inc += .25f;
          if (Score > Score_Target) { Score = Score_Target; Score_Inc = 1f; }
          Score_Sound++;
          // A score tick sounds on every fifth frame of counting.
          if (Score_Sound >= 5) {
            Score_Sound = 0;
            MySoundBank.PlayCue("score");
          }
        }
      }
      //--- Back Check ---
      if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
      if (Control.Buttons.Back == ButtonState.Pressed && !Back_Pressed) {
        Error_Call((PlayerIndex)Primary_Pad, "WARNING", "QUIT GAME?", new List<string>() { "Keep Playing", "Return To Title Screen" }, MessageBoxIcon.Warning);
        MySoundBank.PlayCue("click"); Back_Pressed = true;
      }
    }
    /// <summary>
    /// Draws play in layers: background, tongue, background2 over it, cat, hand, then score and
    /// prompts. A pause caused by the Guide draws nothing, and a Start pause draws the video menu
    /// instead.
    /// </summary>
    void Play_Draw() {
      if (!Pause) {
        // Draw Play Game
        spriteBatch.Draw(image_background, Vector2.Zero, Color.White);
        // The tongue sits between the two background layers, rotated 192 degrees and pushed out by
        // Cat.Lick along MyMath.GetVector of that angle, so it moves out and back with the lick
        // cycle in Cat_Move.
        if (Cat.Is_Licking) spriteBatch.Draw(image_tung, new Vector2(Cat.X + 95, 290) + MyMath.GetVector(MathHelper.ToRadians(192)) * Cat.Lick, null, Color.White, MathHelper.ToRadians(192), new Vector2(image_tung.Width / 2, image_tung.Height / 2), 1.0f, SpriteEffects.None, 0);
        spriteBatch.Draw(image_background2, Vector2.Zero, Color.White);
        spriteBatch.Draw(image_cat_full, new Vector2(Cat.X, 0), Color.White);
        // The hand is drawn open while shoving and closed otherwise.
        if (!Arm.Is_Shoving) spriteBatch.Draw(image_hand_close, Arm.Position, null, Color.White, 0, new Vector2(image_hand_close.Width / 2, image_hand_close.Height / 2), 1.0f, SpriteEffects.None, 0);
        else spriteBatch.Draw(image_hand_open, Arm.Position, null, Color.White, 0, new Vector2(image_hand_open.Width / 2, image_hand_open.Height / 2), 1.0f, SpriteEffects.None, 0);
        spriteBatch.Draw(image_score, new Vector2(200 + image_control.Width / 2 - image_release_stick.Width / 2, 72), Color.White);
        spriteBatch.DrawString(Font2, Score.ToString(), new Vector2(325, 77), Color.White);
        // The pending gain shows only while the count-up is running.
        if (Score < Score_Target) spriteBatch.DrawString(Font2, "+" + Score_Add, new Vector2(550, 77), Color.YellowGreen);
        if (!Lose) {
          // Win
          if (Guide.IsTrialMode && Trial_Count >= 12) {
            if (Flash < 15) spriteBatch.Draw(image_buy, new Vector2(640 - image_buy.Width / 2, 360 - image_buy.Height), Color.White);
          }
          else {
            // Prompts in priority order: release the stick after a win, wait while the cat has not
            // started, otherwise push the stick.
            if (Arm.Release_Stick) {
              if (Flash < 15) spriteBatch.Draw(image_release_stick, new Vector2(200 + image_control.Width / 2 - image_release_stick.Width / 2, 648 - image_wait.Height), Color.White);
            }
            else {
              if (!Cat.Is_Moving) spriteBatch.Draw(image_wait, new Vector2(200 + image_control.Width / 2 - image_wait.Width / 2, 648 - image_wait.Height), Color.White);
              else {
                spriteBatch.Draw(image_control, new Vector2(200, 648 - image_control.Height), Color.White);
                spriteBatch.Draw(image_hold_stick_right, new Vector2(200 + image_control.Width / 2 - image_hold_stick_right.Width / 2, 648 - image_wait.Height), Color.White);
              }
            }
          }
        }
        // Picks the loss message: the cat licking means it reached its line; otherwise the stick
        // was pushed before the cat moved.
        if (Lose && Flash < 15) {
          if (Cat.Is_Licking) spriteBatch.Draw(image_you_lose, new Vector2(1152 - image_you_lose.Width, 72), Color.White);
          else spriteBatch.Draw(image_too_soon, new Vector2(640 - image_too_soon.Width / 2, 360 - image_too_soon.Height / 2), Color.White);
        }
      }
      else {
        if (!Guide_Paused) {
          // Draw Pause Menu
          if (player.State != MediaState.Stopped) videoTexture = player.GetTexture();
          if (videoTexture != null) spriteBatch.Draw(videoTexture, new Vector2(640, 390), null, Color.White, 0, new Vector2(videoTexture.Width / 2, videoTexture.Height / 2), 1.0f, SpriteEffects.None, 0);
          // Bars and labels sit at 360 ± video.Height / 2, along the bottom and top edges of the
          // video's area.
          spriteBatch.Draw(image_sdg_bar, new Vector2(640 - image_sdg_bar.Width / 2, 360 + video.Height / 2 - image_sdg_bar.Height / 2), Color.White);
          if (Pause_Counter < 15) spriteBatch.DrawString(Font, "PAUSE", new Vector2(640 - Font.MeasureString("PAUSE").X / 2, 360 + video.Height / 2 - Font.MeasureString("0").Y / 2 + 2), Color.Yellow, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
          spriteBatch.Draw(image_control_b, new Vector2(1152 - image_control_b.Width, 360 + video.Height / 2 - image_control_b.Height / 2), Color.White);
          spriteBatch.DrawString(Font, "RETURN TO GAME", new Vector2(1152 - image_control_b.Width - 5 - Font.MeasureString("RETURN TO GAME").X, 360 + video.Height / 2 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
          spriteBatch.Draw(image_control_back, new Vector2(128, 360 + video.Height / 2 - image_control_back.Height / 2), Color.White);
          spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 360 + video.Height / 2 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
          spriteBatch.Draw(image_video_title, new Vector2(640, 72), null, Color.White, 0, new Vector2(image_video_title.Width / 2, 0), 1.0f, SpriteEffects.None, 0);
          spriteBatch.Draw(image_control_a, new Vector2(128 + image_volume1.Width + 5 + (image_control_a.Width / 2), 360 - video.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1.0f, SpriteEffects.None, 0);
          if (player.Volume == 0) spriteBatch.Draw(image_volume0, new Vector2(128, 360 - video.Height / 2), null, Color.White, 0, new Vector2(0, image_volume0.Height / 2), 1.0f, SpriteEffects.None, 0);
          else spriteBatch.Draw(image_volume1, new Vector2(128, 360 - video.Height / 2), null, Color.White, 0, new Vector2(0, image_volume1.Height / 2), 1.0f, SpriteEffects.None, 0);
        }
      }
    }
    /// <summary>
    /// Runs when a fade lands on CatToy. It stops the music and fetches a fresh cue without playing
    /// it, so the toy stays silent until Init_Title plays music again, and it starts a new ball.
    /// </summary>
    void Cat_Toy_Init() {
      Music.Stop(AudioStopOptions.Immediate);
      Music = MySoundBank.GetCue("music");
      Ball = new BellBall();
    }
    void Cat_Toy_Nav() {
      Control = GamePad.GetState((PlayerIndex)Primary_Pad);
      if (!Control.IsConnected) Error_Call((PlayerIndex)Primary_Pad, "GAMEPAD " + (Primary_Pad + 1) + " DISCONNECTED", "Your Xbox 360 Gamepad has become disconnected!", new List<string>() { "Ok" }, MessageBoxIcon.Alert);
      // Full left-stick tilt moves the ball 35 pixels per frame; Y is subtracted because screen y
      // grows downward.
      Ball.Position.X += Control.ThumbSticks.Left.X * 35;
      Ball.Position.Y -= Control.ThumbSticks.Left.Y * 35;
      // The right stick jiggles the ball by up to 25 pixels around its position: X −1 gives −25
      // and +1 gives +25; Y +1 gives −25, which is upward.
      Ball.Offset.X = MathHelper.Lerp(-25, 25, (Control.ThumbSticks.Right.X + 1) / 2);
      Ball.Offset.Y = MathHelper.Lerp(25, -25, (Control.ThumbSticks.Right.Y + 1) / 2);
      // Keeps the ball's base position inside 128 to 1152 by 72 to 648; the jiggle offset can
      // still reach 25 pixels past that.
      Ball.Position = new Vector2(MathHelper.Clamp(Ball.Position.X, 128, 1152), MathHelper.Clamp(Ball.Position.Y, 72, 648));
      // The bell rings once each time the right stick leaves centre.
      if (Control.ThumbSticks.Right != Vector2.Zero) {
        if (!Ball.Play_Bell) { Ball.Play_Bell = true; MySoundBank.PlayCue("bell"); }
      }
      else Ball.Play_Bell = false;
      if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
      if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
      // Back or B asks to quit through the same WARNING box as play.
      if ((Control.Buttons.Back == ButtonState.Pressed && !Back_Pressed) || (Control.Buttons.B == ButtonState.Pressed && !B_Pressed)) {
        Error_Call((PlayerIndex)Primary_Pad, "WARNING", "QUIT GAME?", new List<string>() { "Keep Playing", "Return To Title Screen" }, MessageBoxIcon.Warning);
        MySoundBank.PlayCue("click"); Back_Pressed = true; B_Pressed = true;
      }
    }
    void Cat_Toy_Draw() {
      spriteBatch.Draw(image_faded, Vector2.Zero, Color.White);
      // The triggers slide a cat in from each side. At left trigger 0 the flipped cat sits fully
      // off the left edge, and at 1 it reaches x 0; the right trigger mirrors this. Control is the
      // state read in Cat_Toy_Nav.
      spriteBatch.Draw(image_cat, new Vector2(MathHelper.Lerp(-image_cat.Width, 0, Control.Triggers.Left), 720 - image_cat.Height), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0);
      spriteBatch.Draw(image_cat, new Vector2(MathHelper.Lerp(1280, 1280 - image_cat.Width, Control.Triggers.Right), 720 - image_cat.Height), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
      spriteBatch.Draw(image_ball, Ball.Position + Ball.Offset, null, Color.White, 0, new Vector2(image_ball.Width / 2, image_ball.Height / 2), 1.0f, SpriteEffects.None, 0);
    }
    /// <summary>
    /// Counts the cat's wait down, starts it moving at 0 and runs the lick cycle. Lick climbs 6 per
    /// frame to 60 over 10 frames, then falls 12 per frame to 0 over 5 frames, and repeats. All of
    /// this freezes in trial mode after 12 rounds.
    /// </summary>
    void Cat_Move() {
      if (!Guide.IsTrialMode || Trial_Count < 12) {
        if (!Cat.Is_Moving) { Cat.Wait--; if (Cat.Wait <= 0) Cat.Is_Moving = true; }
        if (Cat.Is_Licking) {
          if (Cat.Lick_Stage == 0) { Cat.Lick += 6; if (Cat.Lick >= 60) Cat.Lick_Stage = 1; }
          else { Cat.Lick -= 12; if (Cat.Lick <= 0) Cat.Lick_Stage = 0; }
        }
      }
    }
    /// <summary>
    /// Runs one frame of a round. Pushing the right stick sends the hand at the cat; within 50
    /// pixels the hand pushes the cat 25 pixels right per frame until Cat.X reaches 1280, which
    /// wins. Otherwise the hand pulls back while a moving cat walks left by Cat.Speed, and reaching
    /// 1280 − image_cat.Width loses.
    /// </summary>
    void Arm_Move() {
      Control = GamePad.GetState((PlayerIndex)Primary_Pad);
      if (!Guide.IsTrialMode || Trial_Count < 12) {
        // A stick at rest clears Stick_Pressed, and also clears Release_Stick once the hand has
        // finished resetting.
        if (Control.ThumbSticks.Right.X == 0) { Arm.Stick_Pressed = false; if (!Arm.Reset) Arm.Release_Stick = false; }
        if (!Cat.Is_Licking) {
          // A shove needs the hand not to be resetting and the stick to have been released since
          // the last reset, so holding the stick through a win does not start the next shove.
          if (!Arm.Reset && !Arm.Stick_Pressed && Control.ThumbSticks.Right.X > 0) {
            // The shove sound plays once per push; Shove_Sound clears only when a reset completes.
            if (!Arm.Shove_Sound) { Arm.Shove_Sound = true; MySoundBank.PlayCue("shove"); }
            if (!Cat.Is_Moving && !Arm.Release_Stick) {
              Lose = true; Music.Stop(AudioStopOptions.Immediate); Music = MySoundBank.GetCue("music"); MySoundBank.PlayCue("lose");
            }
            Arm.Is_Shoving = true;
            // The target tracks the cat, 360 pixels right of Cat.X at y 500.
            Arm.Target_Position = new Vector2(Cat.X + 360, 500);
            if (Vector2.Distance(Arm.Position, Arm.Target_Position) < 50) {
              if (!Arm.Reset) {
                if (Cat.X < 1280) {
                  // One refusal cue plays per round. Refusals steps through cue numbers in order
                  // until it passes 28, and from then on uses MyMath.GetRandomInteger(0, 28).
                  if (Arm.Play_No) {
                    if (Arm.No_Random) Arm.Refusals = MyMath.GetRandomInteger(0, 28);
                    else {
                      Arm.Refusals++;
                      if (Arm.Refusals > 28) { Arm.No_Random = true; Arm.Refusals = MyMath.GetRandomInteger(0, 28); }
                    }
                    MySoundBank.PlayCue("no" + Arm.Refusals); Arm.Play_No = false;
                  }
                  // The cat, the hand and its target all move 25 pixels, so the hand stays in
                  // reach and keeps pushing each frame. The first touch records where the cat was.
                  Cat.X = Cat.X + 25;
                  Arm.Position.X = Arm.Position.X + 25;
                  Arm.Target_Position.X = Arm.Target_Position.X + 25;
                  Cat.Is_Licking = false;
                  if (!Arm.First_Touch) { Arm.First_Touch = true; Arm.Cat_Old_X = (int)Cat.X; }
                }
                else {
                  // On a win the cat parks at 1280 with a new random wait, and its speed comes
                  // from a range that rises 0.5 per round. The hand must reset and the stick be
                  // released before the next shove.
                  Cat.X = 1280;
                  Cat.Wait = MyMath.GetRandomInteger(Cat.Wait_Min, Cat.Wait_Max);
                  Cat.Is_Moving = false;
                  Cat.Speed = MyMath.Lerp(Cat.Speed_Min, Cat.Speed_Max);
                  Cat.Speed_Min += 0.5f;
                  Cat.Speed_Max += 0.5f;
                  Arm.Play_No = true;
                  Arm.Reset = true; Arm.First_Touch = false;
                  Arm.Release_Stick = true;
                  // Points equal Cat_Old_X − (1280 − image_cat.Width), the cat's distance from the
                  // losing line when first touched. For example, a 500-pixel cat first touched at
                  // x 900 gives 500 − (1280 − 900) = 120.
                  Score_Target = Score + (image_cat.Width - (1280 - Arm.Cat_Old_X));
                  Score_Add = Score_Target - Score;
                  // Trial_Count counts wins up to 12 in either mode, and the twelfth win sets a
                  // 120-frame wait.
                  if (Trial_Count < 12) {
                    Trial_Count++;
                    if (Trial_Count == 12) Cat.Wait = 120;
                  }
                }
              }
            }
            else if (Cat.Is_Moving && Cat.X > 1280 - image_cat.Width) {
              Cat.X -= Cat.Speed;
              if (Cat.X <= 1280 - image_cat.Width) { Lose = true; Cat.Is_Licking = true; Cat.Lick = 0; Cat.Lick_Stage = 0; MySoundBank.PlayCue("final"); }
            }
          }
          else {
            // With the stick not pushed or still locked, the hand pulls back toward (800, 800).
            // Within 50 pixels a reset ends and sets Stick_Pressed, so the stick must return to 0
            // before the next shove.
            Arm.Target_Position = new Vector2(800, 800);
            Arm.Is_Shoving = false;
            if (Arm.Reset && Vector2.Distance(Arm.Position, Arm.Target_Position) < 50) {
              Arm.Reset = false;
              Arm.Stick_Pressed = true;
              Arm.Shove_Sound = false;
            }
            if (Cat.Is_Moving && Cat.X > 1280 - image_cat.Width) {
              Cat.X -= Cat.Speed;
              if (Cat.X <= 1280 - image_cat.Width) {
                Lose = true;
                Cat.Is_Licking = true; Cat.Lick = 0; Cat.Lick_Stage = 0;
                MySoundBank.PlayCue("final");
              }
            }
          }
        }
        // The hand eases a fifth of the way to its target each frame: from 100 pixels away it
        // moves 20 and has 80 left.
        Arm.Position += (Arm.Target_Position - Arm.Position) / 5;
      }
      else {
        // In trial mode after 12 wins, A opens the marketplace under the same LIVE checks as the
        // title menu.
        if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
        if (Control.Buttons.A == ButtonState.Pressed) {
          if (!A_Pressed) {
            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent) {
              Menu_Selection = 0;
              MySoundBank.PlayCue("click");
              // Unlock Game
              Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
            }
            else Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string>() { "Ok" }, MessageBoxIcon.Alert);
            A_Pressed = true;
          }
        }
      }
    }
    /// <summary>
    /// Back or B fades to the title; both latches are set, so the title screen ignores those
    /// buttons until they are released.
    /// </summary>
    void Highscores_Nav() {
      Control = GamePad.GetState((PlayerIndex)Primary_Pad);
      if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
      if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
      if (SaveGameRequested == 0 && ((Control.Buttons.Back == ButtonState.Pressed && !Back_Pressed) || (Control.Buttons.B == ButtonState.Pressed && !B_Pressed))) {
        FadeTo(state.Title);
        MySoundBank.PlayCue("click"); Back_Pressed = true; B_Pressed = true;
      }
    }
    /// <summary>
    /// Sets what Highscores_Draw shows: each row's score as text, and the scale of its name, the
    /// score column's 0.75 unless the name, right-aligned at x 540, would then reach past the
    /// table's left margin at x 128.
    /// </summary>
    void Highscores_Init() {
      for (int x = 0; x < Highscore.Score.Length; x++) {
        Highscore.Display[x] = Highscore.Score[x].Score.ToString();
        // A name measuring 824 pixels gets 412 / 824 = 0.5. An empty name measures 0, the float
        // division gives infinity, and Math.Min keeps 0.75.
        Highscore.Scale[x] = Math.Min(0.75f, (540 - 128) / Font.MeasureString(Highscore.Score[x].Name).X);
      }
    }
    /// <summary>
    /// Names are right-aligned at x 540, with the origin at their full width, and scores are
    /// centred at x 740. Rows sit 42 pixels apart from y 255.
    /// </summary>
    void Highscores_Draw() {
      spriteBatch.Draw(image_highscores, Vector2.Zero, Color.White);
      spriteBatch.DrawString(Font, "NAME", new Vector2(540, 213), Color.Black, 0, new Vector2(Font.MeasureString("NAME").X, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
      spriteBatch.DrawString(Font, "SCORE", new Vector2(740, 213), Color.Black, 0, new Vector2(Font.MeasureString("SCORE").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
      for (int x = 0; x < Highscore.Score.Length; x++) {
        spriteBatch.DrawString(Font, Highscore.Score[x].Name, new Vector2(540, x * 42 + 255), Color.Black, 0, new Vector2(Font.MeasureString(Highscore.Score[x].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[x], SpriteEffects.None, 0);
        spriteBatch.DrawString(Font, Highscore.Display[x], new Vector2(740, x * 42 + 255), Color.Black, 0, new Vector2(Font.MeasureString(Highscore.Display[x]).X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
      }
      if (SaveGameRequested == 0) {
        spriteBatch.Draw(image_control_back, new Vector2(1152 - image_control_back.Width, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1.0f, SpriteEffects.None, 0);
        spriteBatch.DrawString(Font, "BACK", new Vector2(1152 - image_control_back.Width - 5 - Font.MeasureString("BACK").X * 0.75f, 648 - image_control_back.Height / 2 + 2), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
      }
    }
    /// <summary>
    /// Runs every frame after a loss in the full game, as a small state machine over
    /// Keyboard_Result, New and Entered. A qualifying score opens the on-screen keyboard; when it
    /// completes, the name goes into the last slot and the table is re-sorted, and the next frame
    /// requests a save and fades to Highscores. A score that does not beat the last slot fades
    /// straight to the title.
    /// </summary>
    void Highscores_Name_Entry() {
      if (Highscore.Keyboard_Result == null) {
        Highscore.New = false;
        // Entered stays true through the keyboard round trip. Once New clears, the check after
        // this block turns it into a single save request.
        if (!Highscore.Entered && Score > Highscore.Score[Highscore.Score.Length - 1].Score) { Highscore.Entered = true; Highscore.New = true; }
      }
      // On the frame after the keyboard returns, New has just been cleared and Entered is still
      // set, so this requests a save in 30 frames and the check at the end fades to Highscores.
      if (!Highscore.New && Highscore.Entered) { Highscore.Entered = false; SaveGameRequested = 30; }
      if (Highscore.New) {
        if (Highscore.Keyboard_Result == null) {
          // If the keyboard cannot open, Entered is cleared while New stays set, so the next frame
          // qualifies the score again and retries.
          try {
            // The keyboard starts with the profile's gamertag, or with "Player " plus the pad
            // index when there is no profile.
            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", "Player " + Primary_Pad, null, null);
            else Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag, null, null);
          }
          catch { Highscore.Entered = false; }
        }
        else {
          if (Highscore.Keyboard_Result.IsCompleted) {
            // A null result means the keyboard was cancelled, and the default name is used.
            string text = Guide.EndShowKeyboardInput(Highscore.Keyboard_Result); if (text == null) { if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) text = "Player " + Primary_Pad; else text = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag; }
            // Names are cut to 15 characters.
            if (text.Length > 15) text = text.Remove(15, text.Length - 15);
            // The score overwrites the lowest slot; a copy of the table is then sorted by
            // descending score and copied back, moving the new entry into place.
            if (Score > Highscore.Score[Highscore.Score.Length - 1].Score) {
              Highscore.Score[Highscore.Score.Length - 1].Name = text;
              Highscore.Score[Highscore.Score.Length - 1].Score = Score;
              List<score> Temp_Score = new List<score>();
              for (int i = 0; i < Highscore.Score.Length; i++) Temp_Score.Add(Highscore.Score[i]);
              Temp_Score.Sort(delegate(score c1, score c2) { return c2.Score.CompareTo(c1.Score); });
              for (int i = 0; i < Highscore.Score.Length; i++) Highscore.Score[i] = Temp_Score[i];
            }
            Highscore.Keyboard_Result = null;
          }
        }
      }
      // Leaves once there is nothing new to enter: to Highscores if a save was just requested,
      // otherwise to the title. The fade waits for the save, because FadeScreen stands still while
      // SaveGameRequested is above 0.
      if (!Highscore.New || SaveGameRequested == 30) {
        if (SaveGameRequested == 30) FadeTo(state.Highscores);
        else FadeTo(state.Title);
      }
    }
    /// <summary>
    /// Rows sit 40 pixels apart from y 400, with icons at x 500 and labels at 530; trial mode adds
    /// the Unlock row under X.
    /// </summary>
    void Draw_Main_Menu_Short() {
      int start = 500; int start2 = start + 30; int spacer = 40;
      int move_down = 400;
      spriteBatch.Draw(image_control_a, new Vector2(start, move_down), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1.0f, SpriteEffects.None, 0); spriteBatch.DrawString(Font, "Play", new Vector2(start2, move_down), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
      spriteBatch.Draw(image_control_y, new Vector2(start, move_down + spacer), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1.0f, SpriteEffects.None, 0); spriteBatch.DrawString(Font, "AldaTia", new Vector2(start2, move_down + spacer), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
      if (Guide.IsTrialMode) {
        spriteBatch.Draw(image_control_b, new Vector2(start, move_down + (spacer * 2)), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1.0f, SpriteEffects.None, 0);
        if (Music_Is_On) spriteBatch.DrawString(Font, "Music (on)", new Vector2(start2, move_down + (spacer * 2)), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
        else spriteBatch.DrawString(Font, "Music (off)", new Vector2(start2, move_down + (spacer * 2)), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
        spriteBatch.Draw(image_control_x, new Vector2(start, move_down + (spacer * 3)), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1.0f, SpriteEffects.None, 0); spriteBatch.DrawString(Font, "Unlock Full Game", new Vector2(start2, move_down + (spacer * 3)), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
      }
      else {
        spriteBatch.Draw(image_control_b, new Vector2(start, move_down + (spacer * 2)), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1.0f, SpriteEffects.None, 0);
        if (Music_Is_On) spriteBatch.DrawString(Font, "Music (on)", new Vector2(start2, move_down + (spacer * 2)), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
        else spriteBatch.DrawString(Font, "Music (off)", new Vector2(start2, move_down + (spacer * 2)), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
      }
    }
    /// <summary>
    /// Draws as many items as Title_Nav wraps over, 40 pixels apart from y 90 at x 730, with a
    /// pointer that wobbles by Math.Sin(Pulse) beside the selected row.
    /// </summary>
    void Draw_Main_Menu_Long() {
      int start = 730, spacer = 40, move = 90; int loops;
      if (Guide.IsTrialMode) loops = Menu_Items.Length; else loops = Menu_Items.Length - 1;
      for (int x = 0; x < loops; x++) {
        // Items are matched by their text, so renaming an entry in Menu_Items changes how it is
        // drawn.
        if (Menu_Items[x] == "Music") { if (Music_Is_On) spriteBatch.DrawString(Font, Menu_Items[x] + " (on)", new Vector2(start, x * spacer + move), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0); else spriteBatch.DrawString(Font, Menu_Items[x] + " (off)", new Vector2(start, x * spacer + move), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0); }
        else if (Menu_Items[x] == "Cat Toy" && Guide.IsTrialMode) spriteBatch.DrawString(Font, "Cat Toy (FULL game only)", new Vector2(start, x * spacer + move), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
        else spriteBatch.DrawString(Font, Menu_Items[x], new Vector2(start, x * spacer + move), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0);
        if (x == Menu_Selection) spriteBatch.Draw(image_menu_pointer, new Vector2(start - image_menu_pointer.Width - 5 + (float)Math.Sin(Pulse), x * spacer + move - image_menu_pointer.Height / 2), Color.White);
      }
    }
    /// <summary>
    /// Only starts a fade; the state itself changes later, in FadeScreen.
    /// </summary>
    void FadeTo(state next_state) { TargetState = next_state; Fade_Target = Fade_Speed; }
    /// <summary>
    /// Called once per Draw. Fade climbs one step per frame to Fade_Target, 15; at the top State
    /// switches to TargetState, its init runs and Fade_Target drops to 0, so Fade falls back to 0.
    /// A full change takes 30 frames, and it stands still while a save is pending.
    /// </summary>
    void FadeScreen() {
      if (SaveGameRequested == 0) {
        if (Fade < Fade_Target) {
          Fade++;
          if (Fade >= Fade_Target) {
            Fade = Fade_Target;
            State = TargetState;
            if (State == state.SDG) SDG_Init();
            if (State == state.Title) Init_Title();
            if (State == state.Play) Init_Level();
            if (State == state.CatToy) Cat_Toy_Init();
            if (State == state.Highscores) Highscores_Init();
            Fade_Target = 0;
          }
        }
        else if (Fade >= Fade_Target) {
          Fade--;
          if (Fade <= Fade_Target) Fade = Fade_Target;
        }
      }
    }
    /// <summary>
    /// Pauses the music only if it is playing; UnPause_Game resumes only a paused cue.
    /// </summary>
    void Pause_Game() {
      if (Music.IsPlaying) Music.Pause();
      Pause = true;
    }
    /// <summary>
    /// Also clears Guide_Paused and stops the pause-menu video.
    /// </summary>
    void UnPause_Game() {
      if (Music.IsPaused) Music.Resume();
      Pause = false; Guide_Paused = false;
      player.Stop();
    }
    /// <summary>
    /// Only records the request; Error_Show opens the box on a later frame when the Guide is free.
    /// A new call overwrites one still pending.
    /// </summary>
    void Error_Call(PlayerIndex player, string title, string text, List<string> buttons, MessageBoxIcon alert) {
      Error.Player = player;
      Error.Show = true; Error.Requested = true;
      Error.Title = title;
      Error.Text = text;
      Error.Buttons = buttons;
      Error.Alert = alert;
    }
    /// <summary>
    /// Opens the queued box once the Guide is not visible, then polls it; the box's title decides
    /// what the answer does.
    /// </summary>
    void Error_Show() {
      if (Error.Show) {
        if (!Guide.IsVisible && Error.Requested) {
          // If opening throws, Requested stays set and the next frame tries again.
          try {
            Error.Result = Guide.BeginShowMessageBox(Error.Player, Error.Title, Error.Text, Error.Buttons, 0, Error.Alert, null, null);
            Error.Requested = false;
          }
          catch {
          }
        }
        // For a WARNING box, button 1 (Return To Title Screen in the quit prompt) stops the video
        // and fades to the title; a null or other answer just closes the box.
        if (!Error.Requested && Error.Result.IsCompleted) {
          if (Error.Title == "WARNING") {
            if (Guide.EndShowMessageBox(Error.Result) == 1) { player.Stop(); FadeTo(state.Title); }
          }
          else if (Error.Title == "Select Storage Device" || Error.Title == "Memory Unit Removed") {
            if (Error.Title == "Memory Unit Removed") Error.No_Load = true;
            DataLoaded = false; StorageDeviceSelected = false;
          }
          else Guide.EndShowMessageBox(Error.Result);
          // Clearing Show lets Update resume state logic on the next frame.
          Error.Show = false;
        }
      }
    }
    /// <summary>
    /// Writes the high-score table synchronously: waits for the container to open, deletes the old
    /// file, creates a new one, and serialises savegamedata after Save_Set fills it. Any exception
    /// abandons the save without a message.
    /// </summary>
    void SaveData() {
      try {
        // This local Container_Result and the local Storage_Container below shadow the fields, so
        // a save leaves the fields read by LoadData's catch untouched.
        IAsyncResult Container_Result = Storage_Device.BeginOpenContainer(File_Name, null, null);
        // WaitOne blocks the game thread until the container opens.
        Container_Result.AsyncWaitHandle.WaitOne();
        using StorageContainer Storage_Container = Storage_Device.EndOpenContainer(Container_Result);
        Container_Result.AsyncWaitHandle.Close();
        string filename = File_Name + ".sav";
        // Delete File
        if (Storage_Container.FileExists(filename)) Storage_Container.DeleteFile(filename);
        //--- Save ---
        using Stream stream = Storage_Container.CreateFile(filename);
        XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
        Save_Set();
        serializer.Serialize(stream, savegamedata);
        stream.Close();
        Storage_Container.Dispose();
      }
      catch {
      }
    }
    /// <summary>
    /// Called every frame by Check_Profile until DataLoaded is set. The first call opens the device
    /// selector; later calls wait for it, then open the container synchronously and read or create
    /// the save file.
    /// </summary>
    void LoadData() {
      try {
        if (!StorageDeviceSelected) {
          Selector_Result = StorageDevice.BeginShowSelector((PlayerIndex)Primary_Pad, null, null);
          StorageDeviceSelected = true;
        }
        else {
          if (Selector_Result.IsCompleted) {
            // The device is taken from the selector only once per session, and Back on the title
            // clears it. A cancelled selector yields null here, so the next call throws with
            // Container_Result still null, which the catch reports as Load Cancelled.
            if (Storage_Device == null) Storage_Device = StorageDevice.EndShowSelector(Selector_Result);
            Container_Result = Storage_Device.BeginOpenContainer(File_Name, null, null);
            Container_Result.AsyncWaitHandle.WaitOne();
            Storage_Container = Storage_Device.EndOpenContainer(Container_Result);
            Container_Result.AsyncWaitHandle.Close();
            string filename = File_Name + ".sav";
            // Create File If Missing
            if (!Storage_Container.FileExists(filename)) {
              //--- Create Save ---
              Stream create_stream = Storage_Container.CreateFile(filename);
              // A missing file is created empty, the table is blanked, and a save is scheduled in
              // 30 frames to fill the file.
              create_stream.Close();
              Create_Set(); SaveGameRequested = 30;
              Storage_Container.Dispose(); DataLoaded = true; return;
            }
            // Load File
            using Stream stream = Storage_Container.OpenFile(filename, FileMode.Open);
            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
            // The deserialised object replaces savegamedata. Load_Set then copies entries by
            // index, so a file holding fewer entries than Highscore.Score throws and is reported
            // as a corrupt save.
            savegamedata = (SaveGameData)serializer.Deserialize(stream);
            //--- Load ---
            Load_Set();
            stream.Close();
            Storage_Container.Dispose(); DataLoaded = true;
          }
        }
      }
      catch {
        // The catch works out the failed stage from the fields: no Container_Result means no
        // device was chosen, no Storage_Container means opening it failed, and otherwise reading
        // the file failed. Every case returns to PRESS START.
        if (Container_Result == null) Error_Call((PlayerIndex)Primary_Pad, "Load Cancelled", "A Storage Device is required to play this game", new List<string>() { "Ok" }, MessageBoxIcon.Warning);
        else if (Storage_Container == null) Error_Call((PlayerIndex)Primary_Pad, "Load Interrupted", "The Storage Device was removed while loading", new List<string>() { "Ok" }, MessageBoxIcon.Warning);
        else { Storage_Container.Dispose(); Error_Call((PlayerIndex)Primary_Pad, "Save Corrupt", "Your SAVE file may have become corrupted.  Return to the Dashboard and delete " + File_Name + " from your Storage Device", new List<string>() { "Ok" }, MessageBoxIcon.Warning); }
        Press_Start = true;
        FadeTo(state.Title);
      }
    }
    /// <summary>
    /// XmlSerializer writes and reads this public class, which holds 10 score slots.
    /// </summary>
    public class SaveGameData { public score[] Scores = new score[10]; }
    /// <summary>
    /// Sets every slot to the name "........" and a score of 0.
    /// </summary>
    void Create_Set() {
      for (int x = 0; x < Highscore.Score.Length; x++) {
        Highscore.Score[x].Name = "........";
        Highscore.Score[x].Score = 0;
      }
    }
    /// <summary>
    /// Copies names and scores from the loaded file into the live table's own objects, then
    /// rebuilds the display text and scales.
    /// </summary>
    void Load_Set() {
      for (int x = 0; x < Highscore.Score.Length; x++) {
        Highscore.Score[x].Name = savegamedata.Scores[x].Name;
        Highscore.Score[x].Score = savegamedata.Scores[x].Score;
      }
      Highscores_Init();
    }
    /// <summary>
    /// Copies field by field into savegamedata's score objects, which Init_Game or deserialisation
    /// created, so the two tables never share objects.
    /// </summary>
    void Save_Set() {
      for (int x = 0; x < Highscore.Score.Length; x++) {
        savegamedata.Scores[x].Name = Highscore.Score[x].Name;
        savegamedata.Scores[x].Score = Highscore.Score[x].Score;
      }
    }
    /// <summary>
    /// Runs on every frame with state logic, but only after Start in data mode. A missing or guest
    /// profile on Primary_Pad sends the game back to PRESS START, with a message for a guest and
    /// the sign-in panel otherwise. Past that check it drives LoadData until data loads, and a
    /// disconnected device also returns to PRESS START.
    /// </summary>
    void Check_Profile() {
      if (Uses_Data && !Press_Start && State != state.Load) {
        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null || Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest) {
          Press_Start = true;
          FadeTo(state.Title);
          if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest) Error_Call((PlayerIndex)Primary_Pad, "Guest Profile", "This game cannot be played using a GUEST profile.", new List<string>() { "Ok" }, MessageBoxIcon.Warning);
          else Guide.ShowSignIn(1, false);
        }
        else {
          if (!DataLoaded) LoadData();
          else if (!Storage_Device.IsConnected) {
            Press_Start = true;
            FadeTo(state.Title);
          }
        }
      }
    }
    /// <summary>
    /// Catches the switch from trial to full game once: the selection goes back to 0, so it cannot
    /// rest on Unlock Full Game, which the shorter full-game list no longer shows.
    /// </summary>
    void Check_Trial_Mode() {
      if (!Guide.IsTrialMode && !I_Bought_The_Game) { Menu_Selection = 0; I_Bought_The_Game = true; }
    }
  }
}
