/*
 * Marks sharer-info messages as a request (1) or an answer (2), stored as a 16-bit value.
 */
using System;

namespace Common.Client
{
    public enum SharerInfoMessageType : Int16
    {
        Request = 1,
        Answer
    }
}
