/*
 * Pairs an XNA SoundEffect with an audioType tag through two plain get/set properties, so a sound
 * can be kept together with its category.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace PaperCraft
{
    class SndEffect
    {
        private audioType type;
        private SoundEffect sound;

        public audioType Type
        {
            get { return type; }
            set { type = value; }
        }

        public SoundEffect Sound
        {
            get { return sound; }
            set { sound = value; }
        }
    }
}
