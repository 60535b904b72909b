/*
 * Tags text as standard input, standard output or error output, numbered 0 to 2.
 */
namespace Common.Client
{
    public enum TextType : byte
    {
        StandardInput = 0,
        StandardOutput = 1,
        ErrorOutput = 2
    }
}
