using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    /// <summary>
    /// Controls the playback of an Animation.
    /// </summary>
    struct AnimationPlayer
    {
        /// <summary>
        /// Gets the animation which is currently playing.
        /// </summary>
        public Animation Animation
        {
            get { return animation; }
        }
        
        /// <summary>
        /// Gets the index of the current frame in the animation.
        /// </summary>
        public int FrameIndex
        {
            get { return frameIndex; }
        }

        /// <summary>
        /// Gets the current animation origin.
        /// </summary>
        public Vector2 Origin
        {
            // Bottom-centre of the frame, so the position passed to the first Draw overload is
            // where the sprite's feet go.
            get { return new Vector2(Animation.FrameWidth / 2f, Animation.FrameHeight); }
        }

        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (Animation == animation)
            {
                return;
            }

            // Start the new animation.
            this.animation = animation;
            this.time = 0.0f;
            this.frameCount = animation.FrameCount;
            // Playback starts on the middle frame, not frame 0: with 5 frames it starts at index
            // 2, and with 4 frames at index 2.
            this.frameIndex = (int)System.Math.Floor((double)this.frameCount / 2);
        }

        /// <summary>
        /// Draw the current frame centered and stretched into the dest rectangle.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            // PlayAnimation must be called before any Draw overload.
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            // Process passing time.
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // A loop rather than an if, so a long frame (for example 0.2 s against a FrameTime of
            // 0.05 s) advances several frames at once and keeps the leftover time.
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Advance the frame index; looping or clamping as appropriate.
                if (Animation.IsLooping)
                {
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    // A non-looping animation stops on its last frame and stays there.
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }

            // Calculate the source rectangle of the current frame.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);
            
            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, position, source, Color.White, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }
        /// <summary>
        /// This overload can pause the frame timer while still drawing; x is the rotation in
        /// radians, applied about the frame centre.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, float x, Color color, bool paused)
        {
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");
            if (!paused)
            {
                // Process passing time.
                time += (float)gameTime.ElapsedGameTime.TotalSeconds;
                while (time > Animation.FrameTime)
                {
                    time -= Animation.FrameTime;

                    // Advance the frame index; looping or clamping as appropriate.
                    if (Animation.IsLooping)
                    {
                        frameIndex = (frameIndex + 1) % Animation.FrameCount;
                    }
                    else
                    {
                        frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                    }
                }
            }
            // Calculate the source rectangle of the current frame.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);
            // The destination is frame-sized, and the centre origin makes position the sprite's
            // centre, not its top-left corner.
            Rectangle dest = new Rectangle((int)position.X, (int)position.Y, Animation.Texture.Height, Animation.Texture.Height);
            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, dest, source, color, x, new Vector2(Animation.Texture.Height/2, Animation.Texture.Height/2), spriteEffects, 0);
        }
        /// <summary>
        /// Stretches the frame into dest; the zero origin means rotation turns it about the
        /// rectangle's top-left corner.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Rectangle dest, SpriteEffects spriteEffects, float x, Color color, bool paused)
        {
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");
            if (!paused)
            {
                // Process passing time.
                time += (float)gameTime.ElapsedGameTime.TotalSeconds;
                while (time > Animation.FrameTime)
                {
                    time -= Animation.FrameTime;

                    // Advance the frame index; looping or clamping as appropriate.
                    if (Animation.IsLooping)
                    {
                        frameIndex = (frameIndex + 1) % Animation.FrameCount;
                    }
                    else
                    {
                        frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                    }
                }
            }
            // Calculate the source rectangle of the current frame.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);
            // Draw the current frame.
            spriteBatch.Draw(Animation.Texture, dest, source, color, x, Vector2.Zero, spriteEffects, 0);
        }

        /// <summary>
        /// Stops at the last frame and never wraps; it uses the frame count stored by
        /// PlayAnimation.
        /// </summary>
        public void NextFrame()
        {
            if (frameIndex < frameCount - 1)
            {
                frameIndex++;
            }
        }

        /// <summary>
        /// Stops at frame 0 and never wraps.
        /// </summary>
        public void PreviousFrame()
        {
            if (frameIndex > 0)
            {
                frameIndex--;
            }
        }

        Animation animation;
        int frameIndex;
        float time;
        int frameCount;
    }
}
