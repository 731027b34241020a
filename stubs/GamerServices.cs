// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox Live sign-in and the
// marketplace), which MonoGame does not have. Only the members the game calls are here.
// Nobody is ever signed in, and the licence always answers unpaid: IsTrialMode stays true
// whatever SimulateTrialMode says. Only a test's own call to SetPaidForTest may change that.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The licence and marketplace. The game is never bought here.
    /// </summary>
    public static class Guide
    {
        static bool m_bPaid;

        /// <summary>
        /// Asks for a simulated trial. Kept, but it cannot turn the trial off.
        /// </summary>
        public static bool SimulateTrialMode { get; set; }

        /// <summary>
        /// True unless a test has called SetPaidForTest(true).
        /// </summary>
        public static bool IsTrialMode
        {
            get { return !m_bPaid; }
        }

        /// <summary>
        /// The marketplace cannot be reached, so nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// For tests only: the licence as a paid copy would answer it.
        /// </summary>
        public static void SetPaidForTest(bool paid)
        {
            m_bPaid = paid;
        }
    }

    /// <summary>
    /// A profile's rights on Xbox Live.
    /// </summary>
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    /// <summary>
    /// A profile signed in on a pad.
    /// </summary>
    public class SignedInGamer
    {
        public string Gamertag { get; set; }
        public PlayerIndex PlayerIndex { get; set; }
        public bool IsSignedInToLive { get { return false; } }
        public GamerPrivileges Privileges { get { return new GamerPrivileges(); } }
    }

    /// <summary>
    /// The signed-in profiles, by pad. Nobody signs in here, so it is always empty.
    /// </summary>
    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        List<SignedInGamer> m_Gamers = new List<SignedInGamer>();

        public SignedInGamer this[PlayerIndex index]
        {
            get { return m_Gamers.Find(g => g.PlayerIndex == index); }
        }

        public IEnumerator<SignedInGamer> GetEnumerator()
        {
            return m_Gamers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    /// <summary>
    /// Pumps the gamer services on a console; here a plain component with nothing to do.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
