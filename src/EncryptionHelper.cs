/*
 * Encrypts a UTF-8 string with RSA and OAEP padding through BouncyCastle and returns the result as
 * Base64, using either the embedded PEM public key or one the caller supplies.
 */
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.OpenSsl;
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class EncryptionHelper
{
    const string pem = @"-----BEGIN PUBLIC KEY-----
MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCxboqChjK86OWQi+FfyGbxSRsF
pk0UkDCr2/vOkdX5trPCLahwY3ANHYrmADjxTNh3AH1SDJGTQoDy9Npkwjy73d5O
gjfH+gc1YwIS3W42dsfcBKLzb2r2pRjbub9se4o2rYSqk7E4XX/p/mPJIwi8emY0
LtI/qR6nxvEWO0jUowIDAQAB
-----END PUBLIC KEY-----";

    public static string RsaEncryptWithPublic( string clearText)
    {
        return RsaEncryptWithPublic(clearText, pem);
    }
    public static string RsaEncryptWithPublic(string clearText, string publicKey)
    {
        var bytesToEncrypt = Encoding.UTF8.GetBytes(clearText);
        var encryptEngine = new OaepEncoding(new RsaEngine());
        
        using (var txtreader = new StringReader(publicKey))
        {
            // The PEM text must hold a public key: ReadObject's result is cast to a key parameter,
            // and Init(true) selects encryption.
            var keyParameter = (Org.BouncyCastle.Crypto.AsymmetricKeyParameter)new PemReader(txtreader).ReadObject();

            encryptEngine.Init(true, keyParameter);
        }

        // The whole input goes through a single ProcessBlock call, so its UTF-8 bytes must fit in
        // one OAEP block for the given key size.
        var encrypted = Convert.ToBase64String(encryptEngine.ProcessBlock(bytesToEncrypt, 0, bytesToEncrypt.Length));

        return encrypted;
    }
}
