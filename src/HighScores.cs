/*
 * Keeps four high-score tables, one for each player count from one to four, and shows one of them
 * at a time on a dialog that the first player pages through with the pad. LoadScores fills the
 * tables from a line-based save file and sorts them. SaveGame merges the current players' totals
 * into the table for the current player count, then writes the tables back in the same line
 * layout. Update must run every frame: it counts down the input delay and reads the pad, which can
 * set Exit or switch the table shown. LoadContent must run before Draw or any table switch,
 * because title positions are worked out from the loaded textures' sizes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;

namespace PaperCraft
{
    class HighScores
    {
        /// <summary>
        /// Set when B goes from released to pressed on the first player's pad. Nothing in this
        /// class clears it after construction, so the owner has to reset it through the setter
        /// before showing the screen again.
        /// </summary>
        public bool Exit
        {
            get { return m_bExit; }
            set { m_bExit = value; }
        }
        /// <summary>
        /// Number of records stored per table. The save file always holds ScoreCount * 4 records,
        /// so changing this value changes the file layout that LoadScores expects to read.
        /// </summary>
        public static int ScoreCount = 10;

        bool m_bExit;
        ContentManager Content;
        gameAudio m_Audio;
        Players m_Players;
        /// <summary>
        /// Starts true, so a B press still held down when the screen opens does not exit at once. B
        /// has to be released and pressed again.
        /// </summary>
        bool PreviouslyPressedB;

        Vector2 m_vCenter;

        /// <summary>
        /// Table currently drawn. Stick or DPad input steps it through One to Four and wraps at
        /// both ends.
        /// </summary>
        private NumberOfPlayers m_Screen;
        private PlayerScores m_Scores;
        /// <summary>
        /// Seconds left before another stick or DPad move is accepted; 0 means ready. Update clamps
        /// it at 0.
        /// </summary>
        private float m_InputTimer;
        /// <summary>
        /// Holding the stick moves at most one table per 0.25 s, which is four tables a second.
        /// </summary>
        private float m_InputTimerReset = 0.25f;
        private Texture2D m_tBackground;
        private Texture2D m_t1Player;
        private Texture2D m_t2Player;
        private Texture2D m_t3Player;
        private Texture2D m_t4Player;
        private SpriteFont m_Font;
        private Vector2 m_vBackground;
        private Vector2 m_vTitle;
        /// <summary>
        /// ID handed to the next player who has no entry in the table being saved. LoadScores
        /// raises it above every ID it reads, so new IDs don't collide with stored ones.
        /// </summary>
        private int m_NextID;
        /// <summary>
        /// Scores per player count, sorted by PlayerScoreComparer after every load and save. Draw
        /// reads these lists in their stored order.
        /// </summary>
        private List<PlayerScore> OnePlayerScores = new List<PlayerScore>();
        private List<PlayerScore> TwoPlayerScores = new List<PlayerScore>();
        private List<PlayerScore> ThreePlayerScores = new List<PlayerScore>();
        private List<PlayerScore> FourPlayerScores = new List<PlayerScore>();

        public HighScores(gameAudio audio, Players players)
        {
            m_Players = players;
            m_Audio = audio;
            m_vCenter = new Vector2(640, 360);
            m_bExit = false;
            PreviouslyPressedB = true;
            m_Screen = NumberOfPlayers.One;
            m_NextID = 1;
            m_InputTimer = 0;
            m_Scores = new PlayerScores(0);

            // Done in the constructor, so EasyStorage is configured before LoadScores or SaveGame
            // uses the save device.
            EasyStorage.EasyStorageSettings.SetSupportedLanguages(EasyStorage.Language.English);
        }

        public void LoadContent(IServiceProvider services)
        {
            // The manager is created only once, with "Content" as its root. Repeated LoadContent
            // calls reuse it.
            if (Content == null)
            {
                Content = new ContentManager(services, "Content");
            }

            m_tBackground = Content.Load<Texture2D>("Dialog/High Scores/HighScores");
            m_t1Player = Content.Load<Texture2D>("Dialog/High Scores/OnePlayer");
            m_t2Player = Content.Load<Texture2D>("Dialog/High Scores/TwoPlayers");
            m_t3Player = Content.Load<Texture2D>("Dialog/High Scores/ThreePlayers");
            m_t4Player = Content.Load<Texture2D>("Dialog/High Scores/FourPlayers");
            m_Font = Content.Load<SpriteFont>("Fonts/Hud");

            // Centres the background on (640, 360) using integer halves of its size. For example,
            // an 800x600 texture lands at (240, 60).
            m_vBackground = new Vector2(640 - m_tBackground.Width / 2, 360 - m_tBackground.Height / 2);
            // Centred horizontally, with half of the title image above the background's top edge.
            // It starts with the one-player title to match the initial m_Screen.
            m_vTitle = new Vector2(640 - m_t1Player.Width / 2, m_vBackground.Y - m_t1Player.Height / 2);
        }

        public void Update(GameTime gameTime)
        {
            // The clamp to 0 matters: HandleInput only accepts navigation when the timer equals
            // exactly 0. A negative value would block all paging.
            m_InputTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (m_InputTimer < 0)
            {
                m_InputTimer = 0;
            }

            HandleInput(gameTime);
        }

        private void HandleInput(GameTime gameTime)
        {
            GamePadState currentControllerState;
            GamePadThumbSticks sticks;

            // Only the first listed player's controller drives this screen.
            currentControllerState = GamePad.GetState(m_Players.PlayerList[0].Index);

            // If that pad is disconnected, all input is ignored, including B, so the screen cannot
            // be exited from here.
            if (!currentControllerState.IsConnected)
            {
                return;
            }

            // Edge detection. Exit is set only on the frame where B changes from released to
            // pressed.
            if (currentControllerState.Buttons.B == ButtonState.Pressed)
            {
                if (!PreviouslyPressedB)
                {
                    Exit = true;
                }
                PreviouslyPressedB = true;
            }
            else
            {
                PreviouslyPressedB = false;
            }

            sticks = currentControllerState.ThumbSticks;

            // Only stick and DPad paging are rate-limited; the B check above runs every frame.
            if (m_InputTimer == 0)
            {
                // Thumbstick Y is positive upward in XNA, so this branch catches down or right
                // beyond a 0.5 dead zone. It is tested first, so it wins if both directions are
                // held.
                if (sticks.Left.Y < -0.5f || sticks.Left.X > 0.5f ||
                currentControllerState.DPad.Right == ButtonState.Pressed || currentControllerState.DPad.Down == ButtonState.Pressed)
                {
                    if (m_Screen == NumberOfPlayers.Four)
                    {
                        m_Screen = NumberOfPlayers.One;
                    }
                    else
                    {
                        // Stepping by enum arithmetic assumes One to Four are consecutive values.
                        m_Screen = m_Screen + 1;
                    }

                    m_InputTimer = m_InputTimerReset;
                    m_Audio.PlaySound(audioType.UI_MENU_DOWN);
                    // Each table has a different title texture, so its centred position is
                    // recalculated after every switch.
                    ResetTitle();
                }
                else if (sticks.Left.Y > 0.5f || sticks.Left.X < -0.5f ||
                currentControllerState.DPad.Left == ButtonState.Pressed || currentControllerState.DPad.Up == ButtonState.Pressed)
                {
                    if (m_Screen == NumberOfPlayers.One)
                    {
                        m_Screen = NumberOfPlayers.Four;
                    }
                    else
                    {
                        m_Screen = m_Screen - 1;
                    }

                    m_InputTimer = m_InputTimerReset;
                    m_Audio.PlaySound(audioType.UI_MENU_UP);
                    ResetTitle();
                }

            }
        }

        /// <summary>
        /// Uses the same centring formula as LoadContent, with the size of the texture for the
        /// current table.
        /// </summary>
        private void ResetTitle()
        {
            switch (m_Screen)
            {
                case NumberOfPlayers.One:
                    m_vTitle = new Vector2(640 - m_t1Player.Width / 2, m_vBackground.Y - m_t1Player.Height / 2);
                    break;
                case NumberOfPlayers.Two:
                    m_vTitle = new Vector2(640 - m_t2Player.Width / 2, m_vBackground.Y - m_t2Player.Height / 2);
                    break;
                case NumberOfPlayers.Three:
                    m_vTitle = new Vector2(640 - m_t3Player.Width / 2, m_vBackground.Y - m_t3Player.Height / 2);
                    break;
                case NumberOfPlayers.Four:
                    m_vTitle = new Vector2(640 - m_t4Player.Width / 2, m_vBackground.Y - m_t4Player.Height / 2);
                    break;
            }
        }

        /// <summary>
        /// Always draws the background, then the current table's title and up to ten rows. Each
        /// column's text is centred on a High_Scores_Config offset measured from the background's
        /// left edge. For example, with background X 240, NameCenter 200 and a name 60 px wide, the
        /// text starts at 240 + 200 - 30 = 410. Rows start at FirstRowY and move down by RowHeight.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool drawBg)
        {
            spriteBatch.Draw(m_tBackground, m_vBackground, Color.White);

            String scoreText;
            float scoreWidth;
            Vector2 vScoreText;
            int i;
            int max;

            switch (m_Screen)
            {
                case NumberOfPlayers.One:
                    spriteBatch.Draw(m_t1Player, m_vTitle, Color.White);
                    vScoreText = new Vector2(m_vBackground.X, m_vBackground.Y + High_Scores_Config.FirstRowY);

                    // Caps the table at ten rows. An empty list draws only the background and
                    // title.
                    max = OnePlayerScores.Count < 10 ? OnePlayerScores.Count : 10;
                    for (i = 0; i < max; i++)
                    {
                        PlayerScore score = OnePlayerScores[i];
                        scoreText = score.Name;
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.NameCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Kills.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.KillsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Deaths.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DeathsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Damage.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DamageCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Score.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.ScoreCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        vScoreText.Y += High_Scores_Config.RowHeight;
                    }
                    
                    break;
                case NumberOfPlayers.Two:
                    spriteBatch.Draw(m_t2Player, m_vTitle, Color.White);
                    // Only the Y of this start point matters, because every column sets its own X
                    // inside the loop.
                    vScoreText = new Vector2(m_vBackground.X + High_Scores_Config.NameCenter, m_vBackground.Y + High_Scores_Config.FirstRowY);

                    max = TwoPlayerScores.Count < 10 ? TwoPlayerScores.Count : 10;
                    for (i = 0; i < max; i++)
                    {
                        PlayerScore score = TwoPlayerScores[i];
                        scoreText = score.Name;
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.NameCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Kills.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.KillsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Deaths.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DeathsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Damage.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DamageCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Score.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.ScoreCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        vScoreText.Y += High_Scores_Config.RowHeight;
                    }
                    break;
                case NumberOfPlayers.Three:
                    spriteBatch.Draw(m_t3Player, m_vTitle, Color.White);
                    vScoreText = new Vector2(m_vBackground.X + High_Scores_Config.NameCenter, m_vBackground.Y + High_Scores_Config.FirstRowY);

                    max = ThreePlayerScores.Count < 10 ? ThreePlayerScores.Count : 10;
                    for (i = 0; i < max; i++)
                    {
                        PlayerScore score = ThreePlayerScores[i];
                        scoreText = score.Name;
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.NameCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Kills.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.KillsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Deaths.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DeathsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Damage.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DamageCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Score.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.ScoreCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        vScoreText.Y += High_Scores_Config.RowHeight;
                    }
                    break;
                case NumberOfPlayers.Four:
                    spriteBatch.Draw(m_t4Player, m_vTitle, Color.White);
                    vScoreText = new Vector2(m_vBackground.X + High_Scores_Config.NameCenter, m_vBackground.Y + High_Scores_Config.FirstRowY);

                    max = FourPlayerScores.Count < 10 ? FourPlayerScores.Count : 10;
                    for (i = 0; i < max; i++)
                    {
                        PlayerScore score = FourPlayerScores[i];
                        scoreText = score.Name;
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.NameCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Kills.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.KillsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Deaths.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DeathsCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Damage.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.DamageCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        scoreText = score.Score.ToString();
                        scoreWidth = m_Font.MeasureString(scoreText).X;
                        vScoreText.X = m_vBackground.X + High_Scores_Config.ScoreCenter - (scoreWidth / 2);
                        spriteBatch.DrawString(m_Font, scoreText, vScoreText, Color.White);

                        vScoreText.Y += High_Scores_Config.RowHeight;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true only when no save device exists. With a device it returns false even if the
        /// file is missing or fails to parse. Loaded records are added to whatever the lists
        /// already hold; the lists are not cleared first.
        /// </summary>
        public bool LoadScores()
        {
            bool default_scores = true;

            if (DeviceManagement.SaveDevice != null)
            {
                default_scores = false;

                try
                {
                    // If the file is missing, the lists stay unchanged and are still sorted below.
                    if (DeviceManagement.SaveDevice.FileExists(DeviceManagement.containerName, DeviceManagement.fileName_options))
                    {
                        DeviceManagement.SaveDevice.Load(DeviceManagement.containerName,	//container name
                            DeviceManagement.fileName_options,	//filename
                            delegate(Stream stream)	//FileAction delegate
                            {
                                using (StreamReader r = new StreamReader(stream))
                                {
                                    // Reads exactly ScoreCount * 4 records of seven lines each, in
                                    // the same order SaveGame writes them: Name, Score, Kills,
                                    // Damage, Deaths, Players, ID. If the file is short, ReadLine
                                    // returns null and Parse throws. Records added before that
                                    // point stay in the lists.
                                    for (int i = 0; i < ScoreCount * 4; i++)
                                    {
                                        PlayerScore score = new PlayerScore(1);
                                        score.Name = r.ReadLine();
                                        score.Score = long.Parse(r.ReadLine());
                                        score.Kills = int.Parse(r.ReadLine());
                                        score.Damage = long.Parse(r.ReadLine());
                                        score.Deaths = int.Parse(r.ReadLine());
                                        score.Players = int.Parse(r.ReadLine());
                                        score.ID = int.Parse(r.ReadLine());
                                        // Leaves m_NextID one above the highest ID read. For
                                        // example, IDs 3 and 9 give 10. Padding records carry ID
                                        // -1, so they never raise it.
                                        if (score.ID >= m_NextID)
                                        {
                                            m_NextID = score.ID + 1;
                                        }

                                        // Padding records written by SaveGame have Players 0, so
                                        // they match no case and are dropped.
                                        switch (score.Players)
                                        {
                                            case 1:
                                                OnePlayerScores.Add(score);
                                                break;
                                            case 2:
                                                TwoPlayerScores.Add(score);
                                                break;
                                            case 3:
                                                ThreePlayerScores.Add(score);
                                                break;
                                            case 4:
                                                FourPlayerScores.Add(score);
                                                break;
                                        }
                                    }
                                }
                            }
                        );
                    }
                }
                catch (Exception ex)
                {
                    // Any load or parse failure is logged and swallowed. The method still sorts
                    // the lists and returns false.
                    Logger.WriteLine("Exception in High Scores: " + ex.Message);
                }
            }
            // The lists are sorted whether or not anything was read.
            PlayerScoreComparer testComparer = new PlayerScoreComparer();
            OnePlayerScores.Sort(testComparer);
            TwoPlayerScores.Sort(testComparer);
            ThreePlayerScores.Sort(testComparer);
            FourPlayerScores.Sort(testComparer);
            return default_scores;
        }

        /// <summary>
        /// Every current player goes into the table chosen by the number of players now in the
        /// game. A player whose ID is already in that table has their entry updated; anyone else
        /// gets a new ID and a new entry. The table is re-sorted after each player. The new ID is
        /// stored on the Player object, so a later save in the same session updates that entry
        /// instead of adding another.
        /// </summary>
        public void SaveGame()
        {
            foreach (Player player in m_Players.PlayerList)
            {
                // A player count above four matches no case, so nothing is recorded.
                switch (m_Players.PlayerList.Count)
                {
                    case 1:
                        bool foundMatch = false;
                        int i;
                        for (i = 0; i < OnePlayerScores.Count; i++)
                        {
                            PlayerScore playerScore = OnePlayerScores[i];
                            // An entry with ID -1 is treated as the end of the real entries. The
                            // search stops there and the player is added as new.
                            if (playerScore.ID == -1)
                            {
                                break;
                            }

                            if (playerScore.ID == player.ID)
                            {
                                // Replaces the stored stats with the player's current totals. A
                                // lower new score overwrites a higher old one.
                                playerScore.Score = player.Score;
                                playerScore.Kills = player.TotalEnemiesKilled;
                                playerScore.Damage = player.TotalDamageDealt;
                                playerScore.Deaths = player.TotalDeaths;
                                foundMatch = true;
                                break;
                            }
                        }
                        if (!foundMatch)
                        {
                            // Post-increment: if m_NextID is 7, the player gets ID 7 and m_NextID
                            // becomes 8.
                            player.ID = m_NextID++;
                            OnePlayerScores.Add(new PlayerScore(player.GamerTag, player.ID, player.Score, player.TotalEnemiesKilled,
                                player.TotalDamageDealt, player.TotalDeaths, 1));
                        }
                        PlayerScoreComparer onePlayerComparer = new PlayerScoreComparer();
                        OnePlayerScores.Sort(onePlayerComparer);
                        break;
                    case 2:
                        foundMatch = false;
                        for (i = 0; i < TwoPlayerScores.Count; i++)
                        {
                            PlayerScore playerScore = TwoPlayerScores[i];
                            if (playerScore.ID == -1)
                            {
                                break;
                            }

                            if (playerScore.ID == player.ID)
                            {
                                playerScore.Score = player.Score;
                                playerScore.Kills = player.TotalEnemiesKilled;
                                playerScore.Damage = player.TotalDamageDealt;
                                playerScore.Deaths = player.TotalDeaths;
                                foundMatch = true;
                                break;
                            }
                        }
                        if (!foundMatch)
                        {
                            player.ID = m_NextID++;
                            TwoPlayerScores.Add(new PlayerScore(player.GamerTag, player.ID, player.Score, player.TotalEnemiesKilled,
                                player.TotalDamageDealt, player.TotalDeaths, 2));
                        }
                        PlayerScoreComparer twoPlayerComparer = new PlayerScoreComparer();
                        TwoPlayerScores.Sort(twoPlayerComparer);

                        break;
                    case 3:
                        foundMatch = false;
                        for (i = 0; i < ThreePlayerScores.Count; i++)
                        {
                            PlayerScore playerScore = ThreePlayerScores[i];
                            if (playerScore.ID == -1)
                            {
                                break;
                            }

                            if (playerScore.ID == player.ID)
                            {
                                playerScore.Score = player.Score;
                                playerScore.Kills = player.TotalEnemiesKilled;
                                playerScore.Damage = player.TotalDamageDealt;
                                playerScore.Deaths = player.TotalDeaths;
                                foundMatch = true;
                                break;
                            }
                        }
                        if (!foundMatch)
                        {
                            player.ID = m_NextID++;
                            ThreePlayerScores.Add(new PlayerScore(player.GamerTag, player.ID, player.Score, player.TotalEnemiesKilled,
                                player.TotalDamageDealt, player.TotalDeaths, 3));
                        }
                        PlayerScoreComparer threePlayerComparer = new PlayerScoreComparer();
                        ThreePlayerScores.Sort(threePlayerComparer);

                        break;
                    case 4:
                        foundMatch = false;
                        for (i = 0; i < FourPlayerScores.Count; i++)
                        {
                            PlayerScore playerScore = FourPlayerScores[i];
                            if (playerScore.ID == -1)
                            {
                                break;
                            }

                            if (playerScore.ID == player.ID)
                            {
                                playerScore.Score = player.Score;
                                playerScore.Kills = player.TotalEnemiesKilled;
                                playerScore.Damage = player.TotalDamageDealt;
                                playerScore.Deaths = player.TotalDeaths;
                                foundMatch = true;
                                break;
                            }
                        }
                        if (!foundMatch)
                        {
                            player.ID = m_NextID++;
                            FourPlayerScores.Add(new PlayerScore(player.GamerTag, player.ID, player.Score, player.TotalEnemiesKilled,
                                player.TotalDamageDealt, player.TotalDeaths, 4));
                        }
                        PlayerScoreComparer fourPlayerComparer = new PlayerScoreComparer();
                        FourPlayerScores.Sort(fourPlayerComparer);

                        break;
                }
            }

            // With no device chosen yet, as LoadScores allows, nothing is written. The write is
            // asynchronous, so the lists can still change before the delegate runs.
            if (DeviceManagement.SaveDevice != null && DeviceManagement.SaveDevice.IsReady)
            {
                DeviceManagement.SaveDevice.SaveAsync(DeviceManagement.containerName,	//container name
                    DeviceManagement.fileName_options,	//filename
                    delegate(Stream stream)	//FileAction delegate
                    {
                        using (StreamWriter w = new StreamWriter(stream))
                        {
                            // One counter runs across all four lists, and each list stops at a
                            // cumulative cap: 10, 20, 30, then 40 when ScoreCount is 10. For
                            // example, if the one-player list has 3 entries and the two-player
                            // list has 25, the two-player list stops at i = 20 after writing 17.
                            int i = 0;

                            foreach (PlayerScore score in OnePlayerScores)
                            {
                                w.WriteLine(score.Name);
                                w.WriteLine(score.Score);
                                w.WriteLine(score.Kills);
                                w.WriteLine(score.Damage);
                                w.WriteLine(score.Deaths);
                                w.WriteLine(score.Players);
                                w.WriteLine(score.ID);
                                i++;
                                if (i >= ScoreCount * 1)
                                {
                                    break;
                                }
                            }

                            foreach (PlayerScore score in TwoPlayerScores)
                            {
                                w.WriteLine(score.Name);
                                w.WriteLine(score.Score);
                                w.WriteLine(score.Kills);
                                w.WriteLine(score.Damage);
                                w.WriteLine(score.Deaths);
                                w.WriteLine(score.Players);
                                w.WriteLine(score.ID);
                                i++;
                                if (i >= ScoreCount * 2)
                                {
                                    break;
                                }
                            }

                            foreach (PlayerScore score in ThreePlayerScores)
                            {
                                w.WriteLine(score.Name);
                                w.WriteLine(score.Score);
                                w.WriteLine(score.Kills);
                                w.WriteLine(score.Damage);
                                w.WriteLine(score.Deaths);
                                w.WriteLine(score.Players);
                                w.WriteLine(score.ID);
                                i++;
                                if (i >= ScoreCount * 3)
                                {
                                    break;
                                }
                            }

                            foreach (PlayerScore score in FourPlayerScores)
                            {
                                w.WriteLine(score.Name);
                                w.WriteLine(score.Score);
                                w.WriteLine(score.Kills);
                                w.WriteLine(score.Damage);
                                w.WriteLine(score.Deaths);
                                w.WriteLine(score.Players);
                                w.WriteLine(score.ID);
                                i++;
                                if (i >= ScoreCount * 4)
                                {
                                    break;
                                }
                            }

                            // Pads the file to exactly ScoreCount * 4 records so LoadScores can
                            // always read that fixed count. Padding uses Players 0 and ID -1, and
                            // the loader discards it.
                            while (i < ScoreCount * 4)
                            {
                                w.WriteLine("Empty");
                                w.WriteLine(0);
                                w.WriteLine(0);
                                w.WriteLine(0);
                                w.WriteLine(0);
                                w.WriteLine(0);
                                w.WriteLine(-1);
                                i++;
                            }
                        }
                    }
                );
            }
        }
    }
}
