using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PaperCraft
{
    /// <summary>
    /// Collision circle that follows an owner position, shifted by Offset.
    /// </summary>
    class Circle
    {
        #region Declarations

        public Vector2 Center;
        public Vector2 Origin;
        public bool CollisionFound;
        public float Radius;
        public Vector2 Offset;
        public Vector2 OldOffset;

        #endregion


        #region Initialize

        public Circle( Vector2 position, float radius )
        {
            // Origin stores the unshifted position and Center the shifted one. This constructor
            // starts with no offset, so both begin equal.
            Origin = Center = position;
            Radius = radius;
            OldOffset = Offset = Vector2.Zero;
            CollisionFound = false;
        }

        public Circle( Vector2 position, float radius, Vector2 offset )
        {
            Origin = Center = position;
            Radius = radius;
            OldOffset = Offset = offset;
            CollisionFound = false;
        }

        #endregion

        /// <summary>
        /// gets the offset and adds it to the current position
        /// </summary>
        /// <param name="position"> Current position </param>
        public void Update( Vector2 position )
        {
            // The offset is re-applied on every call, so the circle tracks its owner without
            // building up drift.
            Center = position + Offset;
            Origin = position;
        }

        /// <summary>
        /// Checks for collision between a rectangle and this circle
        /// </summary>
        /// <param name="rectangle"> what I will check </param>
        /// <returns> a boolean ofr if they collide </returns>
        public bool Intersects( Rectangle rectangle )
        {
            // Find the point on the rectangle closest to the circle
            Vector2 temp = new Vector2( MathHelper.Clamp( Center.X, rectangle.Left, rectangle.Right ),
                                        MathHelper.Clamp( Center.Y, rectangle.Top, rectangle.Bottom ) );

            // Compare the distance with the radius
            Vector2 distance = Center - temp;
            // Compares squared lengths to avoid a square root. A distance of 0 means the center
            // lies inside or on the rectangle.
            float length = distance.LengthSquared();

            if ( length < Radius * Radius )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks for collisions between a circle and this circle
        /// </summary>
        /// <param name="circle">The other circle</param>
        /// <returns>If bounded circles intersect or not.</returns>
        public bool Intersects( Circle circle )
        {
            double tempDistance = Math.Pow( circle.Center.X - Center.X, 2 ) + Math.Pow( circle.Center.Y - Center.Y, 2 );
            // Touching circles count as a hit, because the test uses <=. For example, radii 3 and
            // 4 with centers 7 apart give 49 <= 49.
            if ( tempDistance <= Math.Pow( Radius + circle.Radius, 2 ) )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks for collisions between a list circle and this circle
        /// </summary>
        /// <param name="Circles">List of circles</param>
        /// <returns>If bounded circles intersect or not.</returns>
        public bool Intersects( List<Circle> Circles )
        {
            // Stops at the first hit. Only that circle gets CollisionFound set, and the flag is
            // never cleared here.
            for ( int index = 0; index < Circles.Count; index++ )
            {
                Circle circle = Circles[ index ];
                double tempDistance = Math.Pow( circle.Center.X - Center.X, 2 ) + Math.Pow( circle.Center.Y - Center.Y, 2 );
                if ( tempDistance <= Math.Pow( Radius + circle.Radius, 2 ) )
                {
                    circle.CollisionFound = true;
                    return true;
                }
            }
            return false;
        }

    }
}
