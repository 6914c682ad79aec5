/*
 * Computes HMAC-SHA1 over a string's UTF-8 bytes with a UTF-8 key and returns the 20-byte result
 * as Base64 text.
 */
using System;
using System.Text;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;

namespace Zalvadex.Mobile.Security.Extensions
{
    public static class StringExtensions
    {
        public static string GetSignature(this String self, string key)
        {
            var bytesKey = Encoding.UTF8.GetBytes(key);

            HMac hmac = new HMac(new Sha1Digest());

            var bytesString = Encoding.UTF8.GetBytes(self);
            // Sized from the digest, so 20 bytes for SHA-1, which Base64 renders as 28 characters.
            var mac = new Byte[hmac.GetMacSize()];

            hmac.Init(new KeyParameter(bytesKey));
            hmac.BlockUpdate(bytesString, 0, bytesString.Length);
            hmac.DoFinal(mac, 0);

            return Convert.ToBase64String(mac);
        }
    }
}
