// Stub (maker's library): internal media SDK type, result of an encryption or decryption.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class FileEncryptionResult
    {
        public FileEncryptionResult(string outputFile, bool success)
        {
            OutputFile = outputFile;
            Success = success;
        }

        public string OutputFile { get; private set; }
        public bool Success { get; private set; }
    }
}
