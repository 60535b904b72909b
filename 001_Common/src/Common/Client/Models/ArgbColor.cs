/*
 * Holds a color as four byte channels (alpha, red, green, blue) and compares colors by value, plus
 * a few shared preset colors. Two instances are equal and hash alike when all four channels match,
 * whatever their identity.
 */
using System;

namespace Common.Client.Models
{
    public class ArgbColor : IEquatable<ArgbColor>
    {
        /// <summary>
        /// MainColor is mutable and starts with the same channels as MelvoVoOrange.
        /// </summary>
        public static ArgbColor MainColor = new ArgbColor(255, 254, 129, 58);
        /// <summary>
        /// MainColor is a separate instance with the same channels, so changing or replacing
        /// MainColor leaves this preset as it is.
        /// </summary>
        public static readonly ArgbColor MelvoVoOrange = new ArgbColor(255, 254, 129, 58);
        public static readonly ArgbColor Grey = new ArgbColor(255, 107, 114, 128);
        public static readonly ArgbColor DarkRed = new ArgbColor(255, 139, 0, 0);

        public byte Alpha;
        public byte Red;
        public byte Green;
        public byte Blue;

        public ArgbColor(Byte alpha, Byte red, Byte green, Byte blue)
        {
            this.Alpha = alpha;
            this.Red = red;
            this.Green = green;
            this.Blue = blue;
        }

        /// <summary>
        /// Copies the four channels into a new instance, which can then be changed without
        /// affecting the source. A null source throws when its fields are read.
        /// </summary>
        public ArgbColor(ArgbColor color)
        {
            this.Alpha = color.Alpha;
            this.Red = color.Red;
            this.Green = color.Green;
            this.Blue = color.Blue;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ArgbColor);
        }

        /// <summary>
        /// Null, or a non-ArgbColor passed through the object overload's as-cast, gives false.
        /// Otherwise every channel must match.
        /// </summary>
        public bool Equals(ArgbColor other)
        {
            return other != null &&
                   Alpha == other.Alpha &&
                   Red == other.Red &&
                   Green == other.Green &&
                   Blue == other.Blue;
        }

        /// <summary>
        /// Folds the four channels in a fixed order with multiply-and-add steps. The hash reads
        /// public mutable fields, so a color changed while it is a key in a hash-based collection
        /// can no longer be found there.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -1096401256;
            hashCode = hashCode * -1521134295 + Alpha.GetHashCode();
            hashCode = hashCode * -1521134295 + Red.GetHashCode();
            hashCode = hashCode * -1521134295 + Green.GetHashCode();
            hashCode = hashCode * -1521134295 + Blue.GetHashCode();
            return hashCode;
        }
    }
}
