/*
 * Holds a set of six stat values plus a SetToMax flag. LerpToAttributes copies a target set's
 * stats into the instance, Clone makes an independent copy, and Equals with GetHashCode compare
 * instances by value rather than by reference.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    class TacTriangleAttributes
    {
        /// <summary>
        /// A new instance starts with every stat at zero and SetToMax false, so any two fresh
        /// instances compare equal.
        /// </summary>
        public float Impulse = 0;
        public float MissileCapacity = 0;
        public float RateOfFire = 0;
        public int Turrets = 0;
        public float ShieldMax = 0;
        public float ShieldHP = 0;
        public bool SetToMax = false;

        /// <summary>
        /// Scales Impulse down by a thousand, e.g. 2500 becomes 2.5.
        /// </summary>
        public float GetImpulseMW()
        {
            return Impulse / 1000;
        }

        /// <summary>
        /// In either branch the six stats are copied from destination and SetToMax is set to true.
        /// </summary>
        public void LerpToAttributes(TacTriangleAttributes destination, float deltaTime, float tacticalComputer)
        {
            if (Tac_Triangle_Config.TacApplyStatsTime > 0)//If this is NOT an instant change
            {
                float timeRatio = 0;
                if(tacticalComputer != 0)
                     timeRatio = 1 / tacticalComputer;

                    Impulse = destination.Impulse;
                    ShieldMax = destination.ShieldMax;
                    ShieldHP = destination.ShieldHP;
                    MissileCapacity = destination.MissileCapacity;
                    RateOfFire = destination.RateOfFire;
                    Turrets = destination.Turrets;

                    SetToMax = true;
                SetToMax = true; 
            }
            else//if this is a one-frame change
            {
                        Impulse = destination.Impulse;
                        ShieldMax = destination.ShieldMax;
                        ShieldHP = destination.ShieldHP;
                        MissileCapacity = destination.MissileCapacity;
                        RateOfFire = destination.RateOfFire;
                    Turrets = destination.Turrets;
                    SetToMax = true;
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field, and every field is a value type, so changing the
        /// clone never changes this instance.
        /// </summary>
        public TacTriangleAttributes Clone()
        {
            return (TacTriangleAttributes)this.MemberwiseClone();
        }

        /// <summary>
        /// Compares Impulse, MissileCapacity, RateOfFire, ShieldMax, ShieldHP and Turrets exactly
        /// and ignores SetToMax; the GetType check makes an instance of a derived type unequal to a
        /// base instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            TacTriangleAttributes p = (TacTriangleAttributes)obj;

            if (this.Impulse != p.Impulse ||
                this.MissileCapacity != p.MissileCapacity)
            {
                return false;
            }

            if (this.RateOfFire != p.RateOfFire ||
                this.ShieldMax != p.ShieldMax ||
                this.ShieldHP != p.ShieldHP)
            {
                return false;
            }

            if (this.Turrets != p.Turrets)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A constant hash guarantees that instances equal under Equals also share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
