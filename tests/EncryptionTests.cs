/*
 * Round-trips a short text through EncryptionHelper. A fresh 1024-bit RSA key pair is generated,
 * and its public key is passed in as PEM. The Base64 result is decrypted with OAEP padding and the
 * private key.
 */
using System;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xunit;

namespace Tests
{
    public class EncryptionTests
    {
        private static AsymmetricCipherKeyPair MakeKeyPair(out string publicPem)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            using (var writer = new StringWriter())
            {
                // PemWriter turns the public key into the PEM text that RsaEncryptWithPublic
                // takes.
                new PemWriter(writer).WriteObject(pair.Public);
                publicPem = writer.ToString();
            }
            return pair;
        }

        [Fact]
        public void TextEncryptedWithThePublicKeyOpensWithThePrivateKey()
        {
            AsymmetricCipherKeyPair pair = MakeKeyPair(out string pem);
            string cipher = EncryptionHelper.RsaEncryptWithPublic("09121234567", pem);

            // OAEP decoding recovers the text only if the helper encrypted with the same padding.
            var decrypt = new OaepEncoding(new RsaEngine());
            decrypt.Init(false, pair.Private);
            byte[] bytes = Convert.FromBase64String(cipher);
            Assert.Equal("09121234567", Encoding.UTF8.GetString(decrypt.ProcessBlock(bytes, 0, bytes.Length)));
        }
    }
}
