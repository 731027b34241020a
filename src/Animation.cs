using System;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    /// <summary>
    /// A strip of square frames laid out side by side in one texture. Each frame's side is the
    /// texture's height, so the frame count is the width divided by the height.
    /// </summary>
    class Animation
    {
        /// <summary>
        /// All frames in the animation, arranged horizontally.
        /// </summary>
        public Texture2D Texture
        {
            get { return m_Texture; }
        }
        Texture2D m_Texture;

        /// <summary>
        /// Duration of time to show each frame.
        /// </summary>
        public float FrameTime
        {
            get { return m_FrameTime; }
        }
        float m_FrameTime;

        /// <summary>
        /// When the end of the animation is reached, should it continue playing from the beginning?
        /// </summary>
        public bool IsLooping
        {
            get { return m_IsLooping; }
        }
        bool m_IsLooping;

        /// <summary>
        /// Gets the number of frames in the animation.
        /// </summary>
        public int FrameCount
        {
            get { return Texture.Width / FrameWidth; }
        }

        /// <summary>
        /// Gets the width of a frame in the animation. Frames are square.
        /// </summary>
        public int FrameWidth
        {
            get { return Texture.Height; }
        }

        /// <summary>
        /// Gets the height of a frame in the animation.
        /// </summary>
        public int FrameHeight
        {
            get { return Texture.Height; }
        }

        /// <summary>
        /// Constructs a new animation. The texture is not read here, only kept.
        /// </summary>
        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            m_Texture = texture;
            m_FrameTime = frameTime;
            m_IsLooping = isLooping;
        }
    }
}
