/*
 * Spawns and animates the flying debris of destroyed ships. Explosion adds ShipPiece objects to
 * one shared list, Update advances them and removes those marked for deletion, and the draw calls
 * split them into two layers by vertical speed. LoadContent must run first, because both Explosion
 * overloads pick animations from the lists it fills and the typed overload uses the ship textures
 * it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    class ShipExplosion
    {
        Color shipColor;
        Vector2 m_vPos;
        ContentManager cm;
        Texture2D texture;
        EnemyType enemyType;
        Animation defaultAnimation;
        List<ShipPiece> m_lShipPieces = new List<ShipPiece>(256);

        List<Texture2D> m_lExplosions = new List<Texture2D>();
        List<Texture2D> m_lFire = new List<Texture2D>();

        List<Animation> m_lAnimExplosions = new List<Animation>();
        List<Animation> m_lAnimFire = new List<Animation>();

        #region CarriedOverTextures
        private Texture2D m_tArc;
        
        private Texture2D m_tBattleship;

        private Texture2D m_tBowler;

        private Texture2D m_tBowler2;

        private Texture2D m_tCarrier;

        private Texture2D m_tHulk;

        private Texture2D m_tCannon;

        private Texture2D m_tVampire;
        #endregion

        public ShipExplosion() { }

        /// <summary>
        /// Adds dmg pieces around pos, spread by radius, each with a random flake animation. ZForce
        /// is Random(100) divided by 50, so a draw of 75 gives 1.5. Pieces with ZForce above 1
        /// start in the DrawTop layer.
        /// </summary>
        public void Explosion(Vector2 pos, float radius, int dmg, Color color)
        {
            float ZForce;
            for (int i = 0; i < dmg; i++)
            {
                ZForce = staticMembers.Random(100)/50f;
                m_lShipPieces.Add(new ShipPiece(pos,
                    m_lAnimExplosions[staticMembers.Random(m_lAnimExplosions.Count)], radius, color, ZForce));
            }
        }

        /// <summary>
        /// Stores position, colour and type in fields that CreatePieces reads, so these assignments
        /// must come before the switch.
        /// </summary>
        public void Explosion(Vector2 pos, EnemyType type, Color color)
        {
            m_vPos = pos;
            shipColor = color;
            enemyType = type;
            switch (enemyType)
            {
                case EnemyType.ARC:
                    texture = m_tArc;
                    CreatePieces(1);
                    break;
                case EnemyType.BATTLESHIP:
                    texture = m_tBattleship;
                    CreatePieces(4);
                    break;
                case EnemyType.BOWLER:
                    texture = m_tBowler;
                    CreatePieces(1);
                    break;
                case EnemyType.BOWLER2:
                    texture = m_tBowler2;
                    CreatePieces(1);
                    break;
                case EnemyType.CARRIER:
                    texture = m_tCarrier;
                    CreatePieces(3);
                    break;
                // CARGO, DRILL, DUCK and KAMAKAZI add no pieces, and the stored texture is left as
                // it was.
                case EnemyType.CARGO:
                    break;
                case EnemyType.DRILL:
                    break;
                case EnemyType.DUCK:
                    break;
                case EnemyType.HULK:
                    texture = m_tHulk;
                    CreatePieces(3);
                    break;
                case EnemyType.KAMAKAZI:
                    break;
                case EnemyType.REF_SMALL_CANNON:
                    texture = m_tCannon;
                    CreatePieces(4);
                    break;
                case EnemyType.VAMPIRE:
                    texture = m_tVampire;
                    // The vampire gets the smallest set: 10 pieces and 3 flames.
                    CreatePieces(0);
                    break;
            }



        }

        public void LoadContent(ref ContentManager content)
        {
            // Only the first manager passed in is kept; later calls load through it and ignore
            // their argument.
            if (cm == null)
            {
                cm = content;
            }
            // Every call appends to these lists, so loading twice puts each flake and fire
            // animation in the pools twice.
            m_lExplosions.Add(cm.Load<Texture2D>("Explosion/flake"));
            m_lExplosions.Add(cm.Load<Texture2D>("Explosion/flake2"));
            m_lExplosions.Add(cm.Load<Texture2D>("Explosion/flake3"));
            m_lFire.Add(cm.Load<Texture2D>("Explosion/small animated"));
            m_lAnimFire.Add(new Animation(m_lFire[0], 0.1f, true));
            for (int i = 0; i < m_lExplosions.Count; i++)
            {
                m_lAnimExplosions.Add(new Animation(m_lExplosions[i], 0.1f, true));
            }
            m_tArc = cm.Load<Texture2D>(Enemy_ArcFliers_Config.Animation_Ship);
            m_tBattleship = cm.Load<Texture2D>(Enemy_Battleship_Config.Animation_Ship);
            m_tBowler = cm.Load<Texture2D>(Enemy_Bowler_Config.Animation_Ship);
            m_tBowler2 = cm.Load<Texture2D>(Enemy_Bowler2_Config.Animation_Ship);
            m_tCarrier = cm.Load<Texture2D>(Enemy_Carrier_Config.Animation_Ship);

            m_tHulk = cm.Load<Texture2D>(Enemy_Hulk_Config.Animation_Ship);
            m_tCannon = cm.Load<Texture2D>(RefineryBattle_Config.SmallBase);
            m_tVampire = cm.Load<Texture2D>(Enemy_Vampire_Config.Animation_Ship);

            defaultAnimation = new Animation(m_tArc, 0.1f, true);
        }
        public void Clear()
        {
            m_lShipPieces.Clear();
        }

        /// <summary>
        /// Maps a size class to piece and flame counts, for example 3 gives 75 pieces and 15
        /// flames. Values outside 0–4 leave both counts at 0, so nothing is added.
        /// </summary>
        private void CreatePieces(short size)
        {
            int numPieces = 0;
            int numFlames = 0;
            switch (size)
            {
                case 0: //fighter
                    numPieces = 10;
                    numFlames = 3;
                    break;
                case 1: //bomber
                    numPieces = 25;
                    numFlames = 6;
                    break;
                case 2: //battleship
                    numPieces = 50;
                    numFlames = 10;
                    break;
                case 3: //carrier
                    numPieces = 75;
                    numFlames = 15;
                    break;
                case 4: //huge battleships
                    numPieces = 100;
                    numFlames = 25;
                    break;
            }
            float ZForce;
            for (int i = 0; i < numPieces; i++)
            {
                ZForce = staticMembers.Random(100) / 50f;
                m_lShipPieces.Add(new ShipPiece(m_vPos,
                    m_lAnimExplosions[staticMembers.Random(m_lAnimExplosions.Count)], texture, shipColor, ZForce));
            }
            // Flames are drawn in white and start with Z speed −0.5. They are already falling, so
            // they always stay in the DrawBottom layer.
            for (int i = 0; i < numFlames; i++)
            {
                m_lShipPieces.Add(new ShipPiece(m_vPos, m_lAnimFire[0], texture, Color.White, -0.5f));
            }
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < m_lShipPieces.Count; i++)
            {
                ShipPiece s = m_lShipPieces[i];
                s.Update(gameTime);
                if (s.Delete)
                {
                    // Decrementing i after removal keeps the next piece, which has shifted into
                    // slot i, from being skipped.
                    m_lShipPieces.RemoveAt(i--);
                }
            }
        }

        public void DrawBottom(SpriteBatch spriteBatch, GameTime gameTime, bool gamePaused)
        {
            foreach (ShipPiece p in m_lShipPieces)
            {
                // The split uses Z speed, which gravity lowers each update. A piece launched with
                // Z speed 1.5 moves from the top layer to this one once its speed drops to 1.
                if (p.m_vVelocity.Z <= 1)
                {
                    p.Draw(spriteBatch, gameTime, gamePaused);
                }
            }
        }

        public void DrawTop(SpriteBatch spriteBatch, GameTime gameTime, bool gamePaused)
        {
            foreach (ShipPiece p in m_lShipPieces)
            {
                if (p.m_vVelocity.Z > 1)
                {
                    p.Draw(spriteBatch, gameTime, gamePaused);
                }
            }
        }
    }
}
