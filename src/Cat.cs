/*
 * Holds a cat's movement, licking and waiting state as public fields; speed and wait each pair a
 * starting value with minimum and maximum defaults.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace No_Luca_No {
    class cat {
        public bool Is_Moving, Is_Licking;
        public float Speed = 3f, Speed_Min = 5f, Speed_Max = 15f;
        public float X = 1280f, Lick;
        public int Lick_Stage, Wait = 150, Wait_Min = 60, Wait_Max = 300;
        }
    }
