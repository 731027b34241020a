/*
 * Saves and reloads the high-score tables through a save device rooted in a fresh temporary
 * folder, then reads the private per-player-count lists by reflection to check them. NewPlayers
 * builds the scores that HighScores saves, and NewDevice installs the global device before any
 * load or save. These tests rewrite static state such as SaveDevice.RootDirectory and
 * DeviceManagement.SaveDevice, so the assembly attribute turns off parallel test runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PaperCraft.Tests
{
    public class HighScoresTests
    {
        /// <summary>
        /// One player is added per score, its PlayerIndex taken from the score's position, so
        /// NewPlayers(50, 70) gives One with 50 and Two with 70; with no scores the list stays
        /// empty.
        /// </summary>
        static Players NewPlayers(params long[] scores)
        {
            TacTriangle tac = new TacTriangle();
            Players players = new Players(ref tac);
            for (int i = 0; i < scores.Length; i++)
            {
                players.AddPlayer((PlayerIndex)i);
                players.PlayerList[i].Score = scores[i];
            }
            return players;
        }

        static SaveDevice NewDevice()
        {
            // A new temporary root means no save file exists when the test starts.
            SaveDevice.RootDirectory = Directory.CreateTempSubdirectory().FullName;
            SharedSaveDevice device = new SharedSaveDevice();
            device.PromptForDevice();
            device.Update(new GameTime());
            DeviceManagement.SaveDevice = device;
            return device;
        }

        static List<PlayerScore> Table(HighScores scores, string name)
        {
            // A misspelled field name makes GetField return null, and the GetValue call then
            // throws.
            return (List<PlayerScore>)typeof(HighScores).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scores);
        }

        [Fact]
        public void SavedScoresAreReadBackByANewRun()
        {
            NewDevice();
            new HighScores(null, NewPlayers(1234)).SaveGame();
            HighScores second = new HighScores(null, NewPlayers(50, 70));
            second.LoadScores();
            second.SaveGame();

            HighScores next = new HighScores(null, NewPlayers());
            Assert.False(next.LoadScores());

            PlayerScore one = Assert.Single(Table(next, "OnePlayerScores"));
            Assert.Equal(1234, one.Score);
            List<PlayerScore> two = Table(next, "TwoPlayerScores");
            // The players were added as 50 then 70, yet the table reads 70, 50, highest first.
            Assert.Equal(new long[] { 70, 50 }, two.ConvertAll(s => s.Score));
            Assert.Empty(Table(next, "FourPlayerScores"));
        }

        [Fact]
        public void SavingBeforeADeviceIsChosenKeepsTheScoresInTheTable()
        {
            DeviceManagement.SaveDevice = null;
            HighScores scores = new HighScores(null, NewPlayers(300));
            // With no device, LoadScores is expected to return true and SaveGame to keep the 300
            // in memory.
            Assert.True(scores.LoadScores());
            scores.SaveGame();
            Assert.Equal(300, Assert.Single(Table(scores, "OnePlayerScores")).Score);
        }

        [Fact]
        public void MalformedSaveFileKeepsTheRecordsBeforeTheFault()
        {
            NewDevice();
            DeviceManagement.SaveDevice.SaveAsync(DeviceManagement.containerName, DeviceManagement.fileName_options,
                delegate(Stream stream)
                {
                    using (StreamWriter w = new StreamWriter(stream))
                    {
                        // A record with 900 comes before a line that is not a number; the load
                        // must keep that record and return false.
                        w.Write("Guest\n900\n1\n2\n0\n1\n7\nGuest\nnot a number\n");
                    }
                });

            HighScores scores = new HighScores(null, NewPlayers());
            Assert.False(scores.LoadScores());
            Assert.Equal(900, Assert.Single(Table(scores, "OnePlayerScores")).Score);
        }
    }
}
