// Stub (maker's library): the internal media SDK's file encryptor. Encryption writes "<input>.enc": a random salt and
// IV, then the file in AES-256-CBC under a key derived from the password (PBKDF2), then an HMAC-SHA256 of all of it.
// Decryption checks the HMAC first, so a wrong password gives an unsuccessful result and no output file; it writes
// the input less ".enc" (or "<input>.dec"). Both run on a worker thread and report progress.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Media.Export
{
    public class FileCryptingManager : IDisposable
    {
        const int SaltSize = 16, IvSize = 16, MacSize = 32, Iterations = 10000;
        readonly ConcurrentDictionary<IAsyncResult, CancellationTokenSource> m_running = new ConcurrentDictionary<IAsyncResult, CancellationTokenSource>();

        public event EventHandler<ProgressChangedEventArgs> ProgressUpdated;

        public IAsyncResult BeginEncryption(string inputFileName, string password, AsyncCallback callback, object state)
        {
            return Begin(cancel => Encrypt(inputFileName, password, state, cancel), callback, state);
        }

        public IAsyncResult BeginDecryption(string inputFileName, string password, AsyncCallback callback, object state)
        {
            return Begin(cancel => Decrypt(inputFileName, password, state, cancel), callback, state);
        }

        public FileEncryptionResult EndEncryption(IAsyncResult asyncResult)
        {
            return End(asyncResult);
        }

        public FileEncryptionResult EndDecryption(IAsyncResult asyncResult)
        {
            return End(asyncResult);
        }

        public void CancelEncryption(IAsyncResult asyncResult)
        {
            Cancel(asyncResult);
        }

        public void CancelDecryption(IAsyncResult asyncResult)
        {
            Cancel(asyncResult);
        }

        public void Dispose()
        {
            foreach (var cancel in m_running.Values) cancel.Cancel();
        }

        IAsyncResult Begin(Func<CancellationToken, FileEncryptionResult> work, AsyncCallback callback, object state)
        {
            var cancel = new CancellationTokenSource();
            var task = new Task<FileEncryptionResult>(_ => work(cancel.Token), state);
            m_running[task] = cancel;
            if (callback != null) task.ContinueWith(t => callback(t));
            task.Start();
            return task;
        }

        FileEncryptionResult End(IAsyncResult asyncResult)
        {
            var task = asyncResult as Task<FileEncryptionResult>;
            CancellationTokenSource cancel;
            if (task == null || !m_running.TryRemove(asyncResult, out cancel)) throw new SdkException("The operation was not begun by this manager or has already ended.");
            try
            {
                return task.Result;
            }
            catch (AggregateException exception)
            {
                throw new SdkException(exception.InnerException.Message, exception.InnerException);
            }
        }

        void Cancel(IAsyncResult asyncResult)
        {
            CancellationTokenSource cancel;
            if (m_running.TryGetValue(asyncResult, out cancel)) cancel.Cancel();
        }

        FileEncryptionResult Encrypt(string input, string password, object state, CancellationToken cancel)
        {
            var output = input + ".enc";
            var salt = Random(SaltSize);
            var iv = Random(IvSize);
            byte[] key, macKey;
            DeriveKeys(password, salt, out key, out macKey);
            using (var aes = Aes.Create())
            using (var plain = File.OpenRead(input))
            using (var memory = new MemoryStream())
            {
                memory.Write(salt, 0, SaltSize);
                memory.Write(iv, 0, IvSize);
                using (var crypto = new CryptoStream(memory, aes.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    if (!Copy(plain, crypto, state, cancel)) return new FileEncryptionResult(null, false);
                    crypto.FlushFinalBlock();
                    var body = memory.ToArray();
                    using (var hmac = new HMACSHA256(macKey))
                    using (var file = File.Create(output))
                    {
                        file.Write(body, 0, body.Length);
                        file.Write(hmac.ComputeHash(body), 0, MacSize);
                    }
                }
            }
            return new FileEncryptionResult(output, true);
        }

        FileEncryptionResult Decrypt(string input, string password, object state, CancellationToken cancel)
        {
            var output = input.EndsWith(".enc", StringComparison.OrdinalIgnoreCase) ? input.Substring(0, input.Length - 4) : input + ".dec";
            var all = File.ReadAllBytes(input);
            if (all.Length < SaltSize + IvSize + MacSize) return new FileEncryptionResult(null, false);
            var body = all.Take(all.Length - MacSize).ToArray();
            byte[] key, macKey;
            DeriveKeys(password, body.Take(SaltSize).ToArray(), out key, out macKey);
            using (var hmac = new HMACSHA256(macKey))
            {
                if (!hmac.ComputeHash(body).SequenceEqual(all.Skip(body.Length))) return new FileEncryptionResult(null, false);
            }
            using (var aes = Aes.Create())
            using (var cipher = new MemoryStream(body, SaltSize + IvSize, body.Length - SaltSize - IvSize))
            using (var crypto = new CryptoStream(cipher, aes.CreateDecryptor(key, body.Skip(SaltSize).Take(IvSize).ToArray()), CryptoStreamMode.Read))
            using (var plain = new MemoryStream())
            {
                if (!Copy(crypto, plain, state, cancel, cipher)) return new FileEncryptionResult(null, false);
                File.WriteAllBytes(output, plain.ToArray());
            }
            return new FileEncryptionResult(output, true);
        }

        /// <summary>False when cancelled. Progress is the position in the counted stream (by default the one read).</summary>
        bool Copy(Stream from, Stream to, object state, CancellationToken cancel, Stream counted = null)
        {
            var buffer = new byte[64 * 1024];
            counted = counted ?? from;
            long total = counted.Length;
            int read;
            while ((read = from.Read(buffer, 0, buffer.Length)) > 0)
            {
                if (cancel.IsCancellationRequested) return false;
                to.Write(buffer, 0, read);
                var handler = ProgressUpdated;
                if (handler != null) handler(this, new ProgressChangedEventArgs(total == 0 ? 100 : (int)Math.Min(100, 100 * counted.Position / total), state));
            }
            return !cancel.IsCancellationRequested;
        }

        static void DeriveKeys(string password, byte[] salt, out byte[] key, out byte[] macKey)
        {
            if (string.IsNullOrEmpty(password)) throw new SdkException("A password is needed.");
            using (var derive = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                key = derive.GetBytes(32);
                macKey = derive.GetBytes(32);
            }
        }

        static byte[] Random(int size)
        {
            var bytes = new byte[size];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(bytes);
            return bytes;
        }
    }
}
