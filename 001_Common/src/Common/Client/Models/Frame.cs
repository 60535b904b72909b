/*
 * Pairs a byte buffer with a Length count that is kept separately from the array's size.
 */
namespace Common.Client.Models
{
    public class Frame
    {
        public byte[] Data;
        public int Length;
    }
}
