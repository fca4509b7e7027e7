// Stub (maker's library): internal media SDK type, new encoding of a stream.
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class EncodingTypeChangedEventArgs : EventArgs
    {
        public EncodingTypeChangedEventArgs(EncodingType encodingType)
        {
            EncodingType = encodingType;
        }

        public EncodingType EncodingType { get; private set; }
    }
}
