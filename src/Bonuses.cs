using System;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    /// <summary>
    /// A class that houses the bonues the player gets for achieving certain goals
    /// within a level.  The bonus are added to the total score at the end of a level.
    /// </summary>
    class Bonuses
    {
        /// <summary>
        /// The variable which holds the momentum bonus number.
        /// </summary>
        private int m_nMomentumBonus;
        /// <summary>
        /// An accessor for the momentum bonus.
        /// </summary>
        public int MomentumBonus
        {
            // Every setter in this class also rebuilds its display string, so the number and its
            // on-screen text stay in step. Writing the field directly would leave stale text on
            // the score screen.
            get { return m_nMomentumBonus; }
            set
            {
                m_nMomentumBonus = value;
                // The sign is always "+" here, so a negative momentum bonus of -5 would show as
                // "+-5".
                m_sMomentumIndiv = "+" + m_nMomentumBonus.ToString();
            }
        }

        /// <summary>
        /// The variable which holds the acurracy bonus number.
        /// </summary>
        private int m_nAccuracyBonus;
        /// <summary>
        /// An accessor for the acurracy bonus.
        /// </summary>
        public int AccuracyBonus
        {
            get { return m_nAccuracyBonus; }
            set 
            { 
                m_nAccuracyBonus = value;
                // As with momentum, the text always gets a leading "+", whatever the sign of the
                // value.
                m_sAccuracyIndiv = "+" + m_nAccuracyBonus.ToString();
            }
        }

        /// <summary>
        /// The variable which holds the damage taken bonus number.
        /// </summary>
        private int m_nDamageTakenBonus;
        /// <summary>
        /// An accessor for the damage taken bonus.
        /// </summary>
        public int DamageTakenBonus
        {
            set
            {
                m_nDamageTakenBonus = value;
                // This is the only bonus that can be shown with a minus sign. A value of -30
                // displays as "-30" rather than "+-30", and zero displays as "+0".
                if (m_nDamageTakenBonus < 0)
                    m_sDamageTakenIndiv = "-" + Math.Abs(m_nDamageTakenBonus).ToString();
                else
                    m_sDamageTakenIndiv = "+" + m_nDamageTakenBonus.ToString();
            }
            get { return m_nDamageTakenBonus; }
        }

        /// <summary>
        /// The variable which holds the enemies killed bonus number.
        /// </summary>
        private int m_nEnemiesKilledBonus;
        /// <summary>
        /// An accessor for the enemies killed bonus.
        /// </summary>
        public int EnemiesKilledBonus
        {
            get { return m_nEnemiesKilledBonus; }
            set
            {
                m_nEnemiesKilledBonus = value;
                // The text always gets a leading "+", so this bonus is expected to be zero or
                // more.
                m_sEnemiesKilledIndiv = "+" + m_nEnemiesKilledBonus.ToString();
            }
        }      

        /// <summary>
        /// A private variable for the shots fired combat bonus
        /// </summary>
        private int m_nC_ShotsFiredBonus;
        /// <summary>
        /// The public accessor for the shot fired combat combo.
        /// </summary>
        public int C_ShotsFiredBonus
        {
            get { return m_nC_ShotsFiredBonus; }
            set
            {
                m_nC_ShotsFiredBonus = value;
                // This and the other combo setters below all build their text as "+" followed by
                // the number, so 250 becomes "+250".
                m_sShotsFired = "+" + m_nC_ShotsFiredBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the shots Hit combat bonus
        /// </summary>
        private int m_nC_ShotsHitBonus;
        /// <summary>
        /// The public accessor for the shots hit combat combo.
        /// </summary>
        public int C_ShotsHitBonus
        {
            get { return m_nC_ShotsHitBonus; }
            set
            {
                m_nC_ShotsHitBonus = value;
                m_sShotsHit = "+" + m_nC_ShotsHitBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the accuracy combat bonus
        /// </summary>
        private int m_nC_AccuracyBonus;
        /// <summary>
        /// The public accessor for the accuracy combat combo.
        /// </summary>
        public int C_AccuracyBonus
        {
            get { return m_nC_AccuracyBonus; }
            set
            {
                m_nC_AccuracyBonus = value;
                m_sAccuracy = "+" + m_nC_AccuracyBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the damage dealt combat bonus
        /// </summary>
        private int m_nC_DamageDealtBonus;
        /// <summary>
        /// The public accessor for the damage dealt combat combo.
        /// </summary>
        public int C_DamageDealtBonus
        {
            get { return m_nC_DamageDealtBonus; }
            set
            {
                m_nC_DamageDealtBonus = value;
                m_sDamageDealt = "+" + m_nC_DamageDealtBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the momentum bonus
        /// </summary>
        private int m_nC_MomentumBonus;
        /// <summary>
        /// The public accessor for the momentum combo.
        /// </summary>
        public int C_MomentumBonus
        {
            get { return m_nC_MomentumBonus; }
            set
            {
                m_nC_MomentumBonus = value;
                m_sMomentum = "+" + m_nC_MomentumBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the damage taken bonus
        /// </summary>
        private int m_nC_DamageTakenBonus;
        /// <summary>
        /// The public accessor for the damage taken combo.
        /// </summary>
        public int C_DamageTakenBonus
        {
            get { return m_nC_DamageTakenBonus; }
            set
            {
                m_nC_DamageTakenBonus = value;
                // Unlike DamageTakenBonus, this combo setter does not check for negatives, so a
                // negative value would show as "+-N".
                m_sDamageTaken = "+" + m_nC_DamageTakenBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the enemies killed bonus
        /// </summary>
        private int m_nC_EnemiesKilledBonus;
        /// <summary>
        /// The public accessor for the Enemies killed combo.
        /// </summary>
        public int C_EnemiesKilledBonus
        {
            get { return m_nC_EnemiesKilledBonus; }
            set
            {
                m_nC_EnemiesKilledBonus = value;
                m_sEnemiesKilled = "+" + m_nC_EnemiesKilledBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the Mission score combat bonus
        /// </summary>
        private int m_nC_MissionBonus;
        /// <summary>
        /// The public accessor for the Mission score combat.
        /// </summary>
        public int C_MissionBonus
        {
            get { return m_nC_MissionBonus; }
            set
            {
                m_nC_MissionBonus = value;
                m_sMissionScore = "+" + m_nC_MissionBonus.ToString();
            }
        }

        /// <summary>
        /// A private variable for the total score
        /// </summary>
        private int m_nC_Total;
        /// <summary>
        /// The public accessor for the total score.
        /// </summary>
        public int C_Total
        {
            get { return m_nC_Total; }
            set
            {
                m_nC_Total = value;
                // The total is also shown with a leading "+", so a total of 1200 reads "+1200".
                m_sTotalScore = "+" + m_nC_Total.ToString();
            }
        }


        //**********************************************
        //Public variables that contain the display strings for this combo.
        //It is public because anything that uses this class will need these variables.


        /// <summary>
        /// The string of characters you see next to the momentum bonus on the screen.
        /// </summary>
        public string m_sMomentumIndiv;
        /// <summary>
        /// The color of the text next to the momentum bonus.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorMomentumIndiv;

        /// <summary>
        /// The string of characters you see by to the accuracy bonus.
        /// </summary>
        public string m_sAccuracyIndiv;
        /// <summary>
        /// The color of the text next to the accuracy bonus.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorAccuracyIndiv;

        /// <summary>
        /// The string of characters you see next to the damage taken bonus
        /// </summary>
        public string m_sDamageTakenIndiv;
        /// <summary>
        /// The color of the text next to the damage taken bonus.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorDamageTakenIndiv;

        /// <summary>
        /// The string of characters you see next to the enemies killed bonus
        /// </summary>
        public string m_sEnemiesKilledIndiv;
        /// <summary>
        /// The color of the text next to the enemies killed bonus.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorEnemiesKilledIndiv;

        /// <summary>
        /// The string that contains the shots fired combat bonus text for the combo.
        /// </summary>
        public string m_sShotsFired;
        /// <summary>
        /// The reference to the color of the text for shots fired for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorShotsFired;

        /// <summary>
        /// The string that contains the shots hit combat bonus text for the combo.
        /// </summary>
        public string m_sShotsHit;
        /// <summary>
        /// The reference to the color of the text for shots hit for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorShotsHit;

        /// <summary>
        /// The string that contains the accuracy combat bonus text for the combo.
        /// </summary>
        public string m_sAccuracy;
        /// <summary>
        /// The reference to the color of the text for accuracy for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorAccuracy;

        /// <summary>
        /// The string that contains the damage dealt combat bonus text for the combo.
        /// </summary>
        public string m_sDamageDealt;
        /// <summary>
        /// The reference to the color of the text for damage dealt for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorDamageDealt;

        /// <summary>
        /// The string that contains the momentum bonus text for the combo.
        /// </summary>
        public string m_sMomentum;
        /// <summary>
        /// The reference to the color of the text for momentum for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorMomentum;

        /// <summary>
        /// The string that contains the damage taken bonus text for the combo.
        /// </summary>
        public string m_sDamageTaken;
        /// <summary>
        /// The reference to the color of the text for damage taken for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorDamageTaken;

        /// <summary>
        /// The string that contains the enemies killed bonus text for the combo.
        /// </summary>
        public string m_sEnemiesKilled;
        /// <summary>
        /// The reference to the color of the text for enemies killed for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorEnemiesKilled;

        /// <summary>
        /// The string that contains the mission combat bonus text for the combo.
        /// </summary>
        public string m_sMissionScore;
        /// <summary>
        /// The reference to the color of the text for the mission points for the combo.
        /// </summary>
        public Microsoft.Xna.Framework.Color ColorMissionScore;

        /// <summary>
        /// The string that contains the total score bonus text for the combo.
        /// </summary>
        public string m_sTotalScore;


        /// <summary>
        /// The constructor sets every bonus through its property rather than its field. That fills
        /// in every display string as "+0", so nothing reads a null string before the first real
        /// value arrives.
        /// </summary>
        public Bonuses()
        {
            // The individual bonuses start in yellow, while the combo lines below start in black.
            MomentumBonus = 0;
            AccuracyBonus = 0;
            DamageTakenBonus = 0;
            EnemiesKilledBonus = 0;

            ColorMomentumIndiv = Color.Yellow;
            ColorAccuracyIndiv = Color.Yellow;
            ColorDamageTakenIndiv = Color.Yellow;
            ColorEnemiesKilledIndiv = Color.Yellow;

            // C_Total is reset here too, but there is no colour field for the total, so it is the
            // only line with no reset colour.
            C_ShotsFiredBonus = 0;
            C_ShotsHitBonus = 0;
            C_AccuracyBonus = 0;
            C_DamageDealtBonus = 0;
            C_MomentumBonus = 0;
            C_DamageTakenBonus = 0;
            C_EnemiesKilledBonus = 0;
            C_MissionBonus = 0;
            C_Total = 0;

            // Black is the default colour for each combo line. Callers may change these colours
            // during play, so they are reset here and again in Clear.
            ColorShotsFired = Color.Black;
            ColorShotsHit = Color.Black;
            ColorAccuracy = Color.Black;
            ColorDamageDealt = Color.Black;
            ColorMomentum = Color.Black;
            ColorDamageTaken = Color.Black;
            ColorEnemiesKilled = Color.Black;
            ColorMissionScore = Color.Black;
        }

        /// <summary>
        /// Clears all the values in this class.
        /// </summary>
        public void Clear()
        {
            // This must stay identical to the constructor. Any bonus or colour added to one must
            // be added to the other, or values from the previous level will carry over to the
            // next.
            MomentumBonus = 0;
            AccuracyBonus = 0;
            DamageTakenBonus = 0;
            EnemiesKilledBonus = 0;

            // The colours are reset as well as the values, so highlight colours set during the
            // last level do not carry into the next one.
            ColorMomentumIndiv = Color.Yellow;
            ColorAccuracyIndiv = Color.Yellow;
            ColorDamageTakenIndiv = Color.Yellow;
            ColorEnemiesKilledIndiv = Color.Yellow;

            // These go through the properties so the combo display strings return to "+0" along
            // with the numbers.
            C_ShotsFiredBonus = 0;
            C_ShotsHitBonus = 0;
            C_AccuracyBonus = 0;
            C_DamageDealtBonus = 0;
            C_MomentumBonus = 0;
            C_DamageTakenBonus = 0;
            C_EnemiesKilledBonus = 0;
            C_MissionBonus = 0;
            C_Total = 0;

            ColorShotsFired = Color.Black;
            ColorShotsHit = Color.Black;
            ColorAccuracy = Color.Black;
            ColorDamageDealt = Color.Black;
            ColorMomentum = Color.Black;
            ColorDamageTaken = Color.Black;
            ColorEnemiesKilled = Color.Black;
            ColorMissionScore = Color.Black;
        }
    }
}
