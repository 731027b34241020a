/*
 * Plays the game's music and sound effects. Music goes through the static MediaPlayer: the
 * Load*Music methods fill song fields from a ContentManager, and PlayMusic starts the song for an
 * audioType only when nothing is playing, so StopMusic must come first to switch tracks. The
 * per-group Load methods put one-shot effects into a list of SndEffect entries, and PlaySound
 * fires them by type. Three effects are kept instead as looped SoundEffectInstance fields, which
 * PlayLoopingSound starts, resumes or stops from a count. Volumes are read from staticMembers on
 * every play, so changed settings apply on the next call.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;

namespace PaperCraft
{
    class gameAudio
    {
        /// <summary>
        /// Each song stays null until its matching Load call runs, and PlayMusic hands it to
        /// MediaPlayer as it is.
        /// </summary>
        private Song m_SongTitle;
        private Song m_SongEndEncounter;
        private Song m_SongBase;
        private Song m_SongCredits;
        /// <summary>
        /// LoadGameMusic fills this with three songs, and PlayMusic picks one of them by index for
        /// BG_LEVEL.
        /// </summary>
        private List<Song> m_levelSongs = new List<Song>();
        private List<Song> m_bossSongs = new List<Song>();
        public bool MissilesFlying;
        /// <summary>
        /// PlaySound searches this with a linear scan; the Load methods only append to it, and
        /// Clear empties it.
        /// </summary>
        private List<SndEffect> m_SoundEffects = new List<SndEffect>();
        /// <summary>
        /// These looped instances are kept apart from m_SoundEffects so they can be stopped and
        /// resumed. LoadPlayerSounds creates SEI_Missiles and SEI_Vampire, and
        /// LoadPlayerSkillSounds creates SEI_Beam; PlayLoopingSound needs them created first.
        /// </summary>
        public SoundEffectInstance SEI_Missiles;
        public SoundEffectInstance SEI_Beam;
        public SoundEffectInstance SEI_Vampire;
        /// <summary>
        /// The shared loader for every song and effect. ContentManager caches assets by name, so
        /// loading a group again reuses the same assets but still adds new list entries.
        /// </summary>
        private ContentManager content;

        public gameAudio( ContentManager content )
        {
            this.content = content;
            // A global MediaPlayer setting: a started song loops, so the Stopped check in
            // PlayMusic normally passes only before the first song or after StopMusic.
            MediaPlayer.IsRepeating = true;
        }

        public void StopMusic()
        {
            // Needed before PlayMusic can switch tracks, because every case there plays only from
            // the Stopped state.
            MediaPlayer.Stop();
        }

        public void LoadTitleMusic()
        {
            // ContentManager.Load throws when the asset cannot be found, and no loader here
            // catches it, so a missing file reaches the caller.
            m_SongTitle = content.Load<Song>(gameAudio_Config.Song_Title);
        }

        public void LoadCreditsMusic()
        {
            m_SongCredits = content.Load<Song>(gameAudio_Config.Song_Credits);
        }

        public void LoadGameMusic()
        {
            // Cleared first so that calling this again keeps exactly three level songs instead of
            // appending more.
            m_levelSongs.Clear();
            m_bossSongs.Clear();
            // This order fixes indices 0 to 2, which PlayMusic chooses from.
            m_levelSongs.Add( content.Load<Song>( gameAudio_Config.Song_BackGround1 ) );
            m_levelSongs.Add( content.Load<Song>( gameAudio_Config.Song_BackGround2 ) );
            m_levelSongs.Add( content.Load<Song>( gameAudio_Config.Song_BackGround3 ) );
            m_SongEndEncounter = content.Load<Song>(gameAudio_Config.Song_EndEncounter);
        }

        public void LoadBaseMusic()
        {
            m_SongBase = content.Load<Song>(gameAudio_Config.Song_Base);
        }

        public void PlaySound( audioType type )
        {
            // Only the first entry whose Type matches plays, so a group loaded twice still sounds
            // once; a type that is not loaded plays nothing and raises nothing.
            foreach( SndEffect effect in m_SoundEffects )
            {
                if( effect.Type == type )
                {
                    // Fire-and-forget playback at the current effects volume, with pitch 0
                    // (unchanged) and pan 0 (centred).
                    effect.Sound.Play( staticMembers.SoundEffectsVolumeFloat, 0, 0 );
                    break;
                }
            }
        }

        /// <summary>
        /// Drives one looped instance per audioType: a count of zero stops it and any other count
        /// keeps it playing, and types without a case are ignored. Callers can call it every frame;
        /// for example, count 2 on a stopped instance starts it, and count 0 on the next frame
        /// stops it.
        /// </summary>
        public void PlayLoopingSound( audioType type, int count )
        {
            switch( type )
            {
                case audioType.PLAYER_MISSILEFLYING:
                    {
                        if (count == 0)
                        {
                            // Only a playing instance is stopped; a paused one stays paused.
                            if (SEI_Missiles.State == SoundState.Playing)
                            {
                                SEI_Missiles.Stop();
                            }
                        }
                        else
                        {
                            // The volume is reapplied on every call so option changes reach a
                            // sound that is already looping.
                            SEI_Missiles.Volume = staticMembers.SoundEffectsVolumeFloat;
                            // Starts from Stopped and otherwise calls Resume, which continues a
                            // paused instance and leaves a playing one as it is.
                            if (SEI_Missiles.State == SoundState.Stopped)
                            {
                                // Play starts the instance from the beginning, and it keeps
                                // repeating because IsLooped was set when it was created.
                                SEI_Missiles.Play();
                            }
                            else
                            {
                                SEI_Missiles.Resume();
                            }

                        }
                    }
                    break;
                // The beam instance uses the same stop, play or resume pattern and needs
                // LoadPlayerSkillSounds to have run.
                case audioType.PLAYER_SKILL_BIG_BEAM_WEAPON:
                    {
                        if( count == 0 )
                        {
                            if (SEI_Beam.State == SoundState.Playing)
                            {
                                SEI_Beam.Stop();
                            }
                        }
                        else
                        {
                            SEI_Beam.Volume = staticMembers.SoundEffectsVolumeFloat;
                            if (SEI_Beam.State == SoundState.Stopped)
                            {
                                SEI_Beam.Play();
                            }
                            else
                            {
                                SEI_Beam.Resume();
                            }
                        }
                    }
                    break;
                // If LoadEnemyOtherSounds has run, a one-shot ENEMY_VAMPIRE entry also exists in
                // m_SoundEffects, and PlaySound with this type plays that entry, not this loop.
                case audioType.ENEMY_VAMPIRE:
                    {
                        if (count == 0)
                        {
                            if (SEI_Vampire.State == SoundState.Playing)
                            {
                                SEI_Vampire.Stop();
                            }
                        }
                        else
                        {
                            SEI_Vampire.Volume = staticMembers.SoundEffectsVolumeFloat;
                            if (SEI_Vampire.State == SoundState.Stopped)
                            {
                                SEI_Vampire.Play();
                            }
                            else
                            {
                                SEI_Vampire.Resume();
                            }

                        }
                    }
                    break;

            }

        }

        public void PlayMusic(audioType type)
        {
            // The volume is set before the control check, so it changes even while the user's own
            // music has control.
            MediaPlayer.Volume = staticMembers.MusicVolumeFloat;
            // GameHasControl is false while the user plays their own music on the platform, and
            // the game then leaves MediaPlayer alone.
            if (!MediaPlayer.GameHasControl)
                return;
            try
            {

                // Every case starts a song only from Stopped, so calling this each frame never
                // restarts the current track.
                switch (type)
                {
                    case audioType.BG_LEVEL:
                        if (MediaPlayer.State == MediaState.Stopped)
                        {
                            // The index comes from staticMembers.Random called with
                            // gameAudio_Config.NumberBackgroundSongs and must fall inside the
                            // three songs that LoadGameMusic adds; an index out of range throws,
                            // and the catch below handles it.
                            MediaPlayer.Play(m_levelSongs[staticMembers.Random(gameAudio_Config.NumberBackgroundSongs)]);
                        }
                        break;
                    case audioType.BG_BOSS:
                        break;
                    // Each fixed-song case needs its load call first: base from LoadBaseMusic,
                    // title from LoadTitleMusic, credits from LoadCreditsMusic, and end encounter
                    // from LoadGameMusic.
                    case audioType.BG_BASE:
                        if (MediaPlayer.State == MediaState.Stopped)
                        {
                            MediaPlayer.Play(m_SongBase);
                        }
                        break;
                    case audioType.BG_TITLE:
                        if (MediaPlayer.State == MediaState.Stopped)
                        {
                            MediaPlayer.Play(m_SongTitle);
                        }
                        break;
                    case audioType.BG_CREDITS:
                        if (MediaPlayer.State == MediaState.Stopped)
                        {
                            MediaPlayer.Play(m_SongCredits);
                        }
                        break;
                    case audioType.BG_ENDENCOUNTER:
                        if (MediaPlayer.State == MediaState.Stopped)
                        {
                            MediaPlayer.Play(m_SongEndEncounter);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from the switch is only logged, which leaves the music off rather
                // than ending the game.
                Logger.WriteLine("Exception in Audio: " + e.Message);
            }
        }

        /// <summary>
        /// Loads the player's one-shot effects and creates the looped missile and vampire
        /// instances, so it must run before PlayLoopingSound uses either. Calling it again appends
        /// a second set of entries and replaces both instances.
        /// </summary>
        public void LoadPlayerSounds()
        {
            // Each entry pairs the loaded asset in Sound with the Type key that PlaySound matches
            // on.
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>( gameAudio_Config.SFX_PLAYER_FIREBULLET );
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_FIREBULLET;
            m_SoundEffects.Add( snd );

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>( gameAudio_Config.SFX_PLAYER_FIREMISSILE );
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_FIREMISSILE;
            m_SoundEffects.Add( snd );

            // Not added to m_SoundEffects, so the missile-flight sound can be played only through
            // SEI_Missiles.
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_MISSILEFLYING);
            SEI_Missiles = soundEffect.CreateInstance();
            SEI_Missiles.IsLooped = true;

            // The vampire loop is created here with the player sounds, and LoadEnemyOtherSounds
            // loads the same asset again as a one-shot entry.
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_VAMPIRE);
            SEI_Vampire = soundEffect.CreateInstance();
            SEI_Vampire.IsLooped = true;

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_MISSILELOCK);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_MISSILELOCK;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_HULLHIT);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_HULLHIT;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SHIELDHIT);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_SHIELDHIT;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SHIELDDOWN);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_SHIELDDOWN;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SHIELDRECHARGE);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_SHIELDRECHARGE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_DEATH;
            m_SoundEffects.Add(snd);

        }

        /// <summary>
        /// Each enemy loader follows one pattern: load an asset by its gameAudio_Config name, pair
        /// it with its audioType in a new SndEffect, and append it. Loading a group twice leaves
        /// duplicate entries, and PlaySound uses only the first of them.
        /// </summary>
        public void LoadEnemyBowlerSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_BOWLER_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BOWLER_DEATH;
            m_SoundEffects.Add( snd );

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>( gameAudio_Config.SFX_ENEMY_BOWLER_HULL );
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BOWLER_HULL;
            m_SoundEffects.Add( snd );

            snd = new SndEffect();
           soundEffect = content.Load<SoundEffect>( gameAudio_Config.SFX_ENEMY_BOWLER_MISSILE );
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BOWLER_MISSILE;
            m_SoundEffects.Add( snd );

            snd = new SndEffect();
             soundEffect = content.Load<SoundEffect>( gameAudio_Config.SFX_ENEMY_BOWLER_SHIELD );
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BOWLER_SHIELD;
            m_SoundEffects.Add( snd );
        }

        public void LoadEnemyArcSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ARC_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ARC_DEATH;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ARC_HULL);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ARC_HULL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ARC_MISSILE);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ARC_MISSILE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ARC_SHIELD);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ARC_SHIELD;
            m_SoundEffects.Add(snd);
        }

        public void LoadEnemyAngelSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ANGEL_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ANGEL_DEATH;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ANGEL_HULL);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ANGEL_HULL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ANGEL_MISSILE);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ANGEL_MISSILE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_ANGEL_SHIELD);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_ANGEL_SHIELD;
            m_SoundEffects.Add(snd);
        }

        public void LoadEnemyDuckSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DUCK_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DUCK_DEATH;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DUCK_HULL);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DUCK_HULL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DUCK_MISSILE);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DUCK_MISSILE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DUCK_SHIELD);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DUCK_SHIELD;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// The drill group has an alarm entry in place of the missile and shield entries the other
        /// ship groups load.
        /// </summary>
        public void LoadEnemyDrillSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DRILL_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DRILL_DEATH;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DRILL_HULL);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DRILL_HULL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DRILL_ALARM);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DRILL_ALARM;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// The hulk group, like the battleship group below, loads the same death, hull, missile and
        /// shield set as the bowler group.
        /// </summary>
        public void LoadEnemyHulkSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_HULK_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_HULK_DEATH;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_HULK_HULL);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_HULK_HULL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_HULK_MISSILE);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_HULK_MISSILE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_HULK_SHIELD);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_HULK_SHIELD;
            m_SoundEffects.Add(snd);
        }

        public void LoadEnemyBattleShipSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_BATTLESHIP_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BATTLESHIP_DEATH;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_BATTLESHIP_HULL);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BATTLESHIP_HULL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_BATTLESHIP_MISSILE);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BATTLESHIP_MISSILE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_BATTLESHIP_SHIELD);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_BATTLESHIP_SHIELD;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// The cargo group adds a chime entry to the usual four.
        /// </summary>
        public void LoadEnemyCargoSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_CARGO_DEATH);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_CARGO_DEATH;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_CARGO_HULL);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_CARGO_HULL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_CARGO_MISSILE);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_CARGO_MISSILE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_CARGO_SHIELD);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_CARGO_SHIELD;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_CARGO_CHIME);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_CARGO_CHIME;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// Enemy types that have one sound each; ENEMY_VAMPIRE here is the one-shot version,
        /// separate from the looped SEI_Vampire.
        /// </summary>
        public void LoadEnemyOtherSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_DRONE_BUZZ);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_DRONE_BUZZ;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_VAMPIRE);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_VAMPIRE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_KAMAKAZI);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_KAMAKAZI;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_ENEMY_SCRAMBLER);
            snd.Sound = soundEffect;
            snd.Type = audioType.ENEMY_SCRAMBLER;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// Level-wide effects that are not tied to a ship; PlaySound can play them only after this
        /// call.
        /// </summary>
        public void LoadOtherLevelSounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_TAC_TRIANGLE_CHARGE);
            snd.Sound = soundEffect;
            snd.Type = audioType.TAC_TRIANGLE_CHARGE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_POWERUP_MOMENTUM);
            snd.Sound = soundEffect;
            snd.Type = audioType.POWERUP_MOMENTUM;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_MISSILE_RELOAD);
            snd.Sound = soundEffect;
            snd.Type = audioType.MISSILE_RELOAD;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// Refinery effects for its shield, structure, weapons and radar, appended as eight entries
        /// in one call.
        /// </summary>
        public void LoadRefinerySounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_SHIELD_HIT);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_SHIELD_HIT;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_SHIELD_DESTROYED);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_SHIELD_DESTROYED;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_STRUCTURE_HIT);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_STRUCTURE_HIT;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_STRUCTURE_DESTROYED);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_STRUCTURE_DESTROYED;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_MISSILE_SHOT);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_MISSILE_SHOT;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_BULLET_SHOT);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_BULLET_SHOT;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_BEAM_SHOT);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_BEAM_SHOT;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_REFINERY_RADAR_DOWN);
            snd.Sound = soundEffect;
            snd.Type = audioType.REFINERY_RADAR_DOWN;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// Creates the looped SEI_Beam before the one-shot skill effects, so PlayLoopingSound for
        /// PLAYER_SKILL_BIG_BEAM_WEAPON works only after this call.
        /// </summary>
        public void LoadPlayerSkillSounds()
        {
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SKILL_BIG_BEAM_WEAPON);
            SEI_Beam = soundEffect.CreateInstance();
            SEI_Beam.IsLooped = true;

            SndEffect snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SKILL_BEAM_START);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_SKILL_BEAM_START;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SKILL_BEAM_ACTIVATE);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_SKILL_BEAM_ACTIVATE;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SKILL_BIG_BOMB);
            snd.Sound = soundEffect;
            snd.Type = audioType.PLAYER_SKILL_BIG_BOMB;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_PLAYER_SKILL_CRAZY88_ACTIVATE);
            snd.Sound = soundEffect;
            // The config name is spelled CRAZY88 while the audioType is
            // PLAYER_SKILL_CRAZY_88_ACTIVATE, so a rename must change both.
            snd.Type = audioType.PLAYER_SKILL_CRAZY_88_ACTIVATE;
            m_SoundEffects.Add(snd);
        }

        /// <summary>
        /// Menu and bonus effects; like every other loader this only appends, so it should run once
        /// per Clear.
        /// </summary>
        public void LoadUISounds()
        {
            SndEffect snd = new SndEffect();
            SoundEffect soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_UI_MENU_UP);
            snd.Sound = soundEffect;
            snd.Type = audioType.UI_MENU_UP;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_UI_MENU_DOWN);
            snd.Sound = soundEffect;
            snd.Type = audioType.UI_MENU_DOWN;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_UI_MENU_START);
            snd.Sound = soundEffect;
            snd.Type = audioType.UI_MENU_START;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_UI_MENU_CONFIRM);
            snd.Sound = soundEffect;
            snd.Type = audioType.UI_MENU_CONFIRM;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_UI_MENU_CANCEL);
            snd.Sound = soundEffect;
            snd.Type = audioType.UI_MENU_CANCEL;
            m_SoundEffects.Add(snd);

            snd = new SndEffect();
            soundEffect = content.Load<SoundEffect>(gameAudio_Config.SFX_UI_BONUS);
            snd.Sound = soundEffect;
            snd.Type = audioType.UI_BONUS;
            m_SoundEffects.Add(snd);

        }

        /// <summary>
        /// Stops the music and drops every one-shot entry, after which PlaySound finds nothing
        /// until the Load methods run again. Songs and the three looped instances are kept, so a
        /// loop that is playing keeps playing and PlayLoopingSound still works.
        /// </summary>
        public void Clear()
        {
            MediaPlayer.Stop();
            m_SoundEffects.Clear();
        }
    }
}
