/*
 * Shows paged tutorial screens for three stages. LoadContent fills a texture list for each stage,
 * plus a matching list of offsets for a shared continue prompt. Draw is called each frame with the
 * current stage and whether the player asked for the next page. It stores the stage and calls
 * Update, which resets the page counter if the stage differs from the last call and otherwise
 * advances it. Draw then centres the current page and returns true once every page of that stage
 * has been passed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace PaperCraft
{
    class Tutorials
    {
        // Properties
        ContentManager cm;
        /// <summary>
        /// Each texture list is paired by index with the offset list after it. Draw reads both with
        /// the same counter, so each pair must stay the same length.
        /// </summary>
        List<Texture2D> m_MapTutorial = new List<Texture2D>();
        List<Vector2> m_vMapTutorial = new List<Vector2>();
        List<Texture2D> m_StoreTutorial = new List<Texture2D>();
        List<Vector2> m_vStoreTutorial = new List<Vector2>();
        List<Texture2D> m_ShipTutorial = new List<Texture2D>();
        List<Vector2> m_vShipTutorial = new List<Vector2>();
        /// <summary>
        /// Stage seen on the previous Draw call, compared with m_TutorialStage to detect a change.
        /// </summary>
        TutorialStage m_pTutorialStage;
        TutorialStage m_TutorialStage;
        Texture2D startContinue;
        /// <summary>
        /// Index of the current page in the active stage's list. It can equal the list's count,
        /// which Draw treats as finished.
        /// </summary>
        int m_nCount = 0;

        public Tutorials()
        {
            // Constructor
            m_pTutorialStage = TutorialStage.NONE;
            // Both start as NONE, so the first Draw with a real stage counts as a change and
            // starts at page 0.
            m_TutorialStage  = TutorialStage.NONE;
        }

        public void LoadContent(IServiceProvider services, bool trial)
        {
            if (cm == null)
            {
                cm = new ContentManager(services);
                cm.RootDirectory = "Content";
            }
            else
            {
                // On a reload, everything this manager loaded is released and the lists emptied.
                // Pages are then not appended twice, and the store list matches the current trial
                // flag.
                cm.Unload();
                m_MapTutorial.Clear();
                m_vMapTutorial.Clear();
                m_StoreTutorial.Clear();
                m_vStoreTutorial.Clear();
                m_ShipTutorial.Clear();
                m_vShipTutorial.Clear();
            }

            startContinue = cm.Load<Texture2D>(Pause_Menu_Config.startContinue);

            m_MapTutorial.Add(cm.Load<Texture2D>(Tutorial_Config.MapTutorial1));
            m_vMapTutorial.Add(Pause_Menu_Config.MapStart);

            m_ShipTutorial.Add(cm.Load<Texture2D>(Tutorial_Config.ShipTutorial1));
            m_ShipTutorial.Add(cm.Load<Texture2D>(Tutorial_Config.ShipTutorial2));
            m_vShipTutorial.Add(Pause_Menu_Config.ControllerStart);
            m_vShipTutorial.Add(Pause_Menu_Config.HUDStart);

            m_StoreTutorial.Add(cm.Load<Texture2D>(Tutorial_Config.StoreTutorial2));
            m_vStoreTutorial.Add(Pause_Menu_Config.StoreStart);
            // In trial mode the store tutorial gets a second page, so it finishes one press later.
            // That page's prompt offset is a literal rather than a config value.
            if (trial)
            {
                m_StoreTutorial.Add(cm.Load<Texture2D>(Tutorial_Config.StoreTutorial3));
                m_vStoreTutorial.Add(new Vector2(1000,1000));
            }
            
        }

        void Update(bool nextScreen)
        {
            // A stage change takes precedence over a press: the counter returns to 0 and a next
            // request on the same call is ignored. Switching to NONE and back also restarts a
            // stage.
            if (m_TutorialStage != m_pTutorialStage)
            {
                m_nCount = 0;
                m_pTutorialStage = m_TutorialStage;
            }
            else if (nextScreen)
            {
                m_nCount++;
            }
        }

        public bool Draw(SpriteBatch spriteBatch, TutorialStage ts, bool next)
        {
            bool bRetVal = false;
            // The stage must be stored before Update runs, because Update compares it with the
            // previous one.
            m_TutorialStage = ts;
            Update(next);

            switch (m_TutorialStage)
            {
                // Example for SHIP with two pages: count 0 draws page one, and a press makes it 1
                // and draws page two. Another press makes it 2, which redraws page two and returns
                // true. MAP has one page, so its first press already returns true.
                case TutorialStage.MAP:
                    {
                        // Once the count reaches the page total, the last page keeps being drawn
                        // and true is returned on every call until the stage changes. Further
                        // presses are taken back here, so the m_nCount - 1 index stays on the
                        // last page.
                        if (m_nCount >= m_MapTutorial.Count)
                        {
                            m_nCount = m_MapTutorial.Count;
                            // Pages are centred on 640,360 using integer halves of their size, so
                            // a 601 by 401 page lands at 340,160. The prompt is drawn at that
                            // position plus the page's offset.
                            Vector2 pos = new Vector2(640 - m_MapTutorial[m_nCount - 1].Width / 2, 360 - m_MapTutorial[m_nCount - 1].Height / 2);
                            spriteBatch.Draw(m_MapTutorial[m_nCount-1], pos, Color.White);
                            spriteBatch.Draw(startContinue, pos + m_vMapTutorial[m_nCount-1], Color.White);
                            bRetVal = true;
                        }
                        else
                        {
                            Vector2 pos = new Vector2(640 - m_MapTutorial[m_nCount].Width / 2, 360 - m_MapTutorial[m_nCount].Height / 2);
                            spriteBatch.Draw(m_MapTutorial[m_nCount], pos, Color.White);
                            spriteBatch.Draw(startContinue, pos + m_vMapTutorial[m_nCount], Color.White);
                        }
                        break;
                    }
                case TutorialStage.SHIP:
                    {
                        if (m_nCount >= m_ShipTutorial.Count)
                        {
                            m_nCount = m_ShipTutorial.Count;
                            Vector2 pos = new Vector2(640 - m_ShipTutorial[m_nCount - 1].Width / 2, 360 - m_ShipTutorial[m_nCount - 1].Height / 2);
                            spriteBatch.Draw(m_ShipTutorial[m_nCount-1], pos, Color.White);
                            spriteBatch.Draw(startContinue, pos + m_vShipTutorial[m_nCount-1], Color.White);
                            bRetVal = true;
                        }
                        else
                        {
                            Vector2 pos = new Vector2(640 - m_ShipTutorial[m_nCount].Width / 2, 360 - m_ShipTutorial[m_nCount].Height / 2);
                            spriteBatch.Draw(m_ShipTutorial[m_nCount], pos, Color.White);
                            spriteBatch.Draw(startContinue, pos + m_vShipTutorial[m_nCount], Color.White);
                        }
                        break;
                    }
                case TutorialStage.STORE:
                    {
                        if (m_nCount >= m_StoreTutorial.Count)
                        {
                            m_nCount = m_StoreTutorial.Count;
                            Vector2 pos = new Vector2(640 - m_StoreTutorial[m_nCount - 1].Width / 2, 360 - m_StoreTutorial[m_nCount - 1].Height / 2);
                            spriteBatch.Draw(m_StoreTutorial[m_nCount-1], pos, Color.White);
                            spriteBatch.Draw(startContinue, pos + m_vStoreTutorial[m_nCount-1], Color.White);
                            bRetVal = true;
                        }
                        else
                        {
                            Vector2 pos = new Vector2(640 - m_StoreTutorial[m_nCount].Width / 2, 360 - m_StoreTutorial[m_nCount].Height / 2);
                            spriteBatch.Draw(m_StoreTutorial[m_nCount], pos, Color.White);
                            spriteBatch.Draw(startContinue, pos + m_vStoreTutorial[m_nCount], Color.White);
                        }
                        break;
                    }
            }
            // Stays false for NONE, for any stage not handled above, and while pages remain.
            return bRetVal;
        }


    }
}
