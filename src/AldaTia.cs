/*
 * Groups button flags, zoom state and movement settings as public fields with no methods of its
 * own; only fields with initializers start nonzero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace No_Luca_No {
    class AldaTia {
        public bool A_Pressed, B_Pressed, Is_Zoomed;
        public int Duration_Max = 50, Move_Speed, Speed_Dpad = 5, Speed_LS = 10,
            Image, Move_Duration, Move_Amount;
        /// <summary>
        /// Zoom_Timer starts at zero against a default maximum of 20.
        /// </summary>
        public float Zoom_Timer, Zoom_Timer_Max = 20f;
        public float Scale, Width;
        }
    }
