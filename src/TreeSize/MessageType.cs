/*
 * Kinds of message, numbered 0 to 2: information, question or error.
 */
namespace Cysaren.TreeSize
{
    public enum MessageType
    {
        Info = 0,
        Question = 1,
        Error = 2
    }
}
