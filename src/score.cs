/*
 * Pairs a name with an integer score as a mutable record; Name starts null and Score zero until
 * assigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace No_Luca_No {
    public class score {
        public string Name;
        public int Score;
        }
    }
