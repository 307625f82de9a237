/*
 * Verifies SignatureTool.RSACheckContent with a key pair generated per test and exported as a PEM
 * public key. It also checks that POS_SIEncrypt.DESDecrypt turns input it cannot decrypt, and
 * null, into an empty string, and round-trips a CallClientMessage through its socket string. Spki,
 * Der and Cat build the DER bytes by hand.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using EVMETOR.Food.ThirdAPI.Middleware;
using Xunit;

namespace Enterprise.Tests.ThirdAPIMiddleware
{
    public class SignatureToolTests
    {
        [Fact]
        public void LicenceReplyIsTrustedOnlyWithAMatchingSignature()
        {
            // With PersistKeyInCsp false, the generated key is not kept in the machine's key
            // container.
            using (var rsa = new RSACryptoServiceProvider(1024) { PersistKeyInCsp = false })
            {
                var p = rsa.ExportParameters(false);
                var pem = "-----BEGIN PUBLIC KEY-----\r\n" + Convert.ToBase64String(Spki(p.Modulus, p.Exponent)) + "\r\n-----END PUBLIC KEY-----";
                string content = "{\"Code\":0}\n0001\n0000\nguid\n4";
                // The content is signed as GB2312 bytes with SHA1, the same encoding and hash
                // named in each check call.
                string sign = Convert.ToBase64String(rsa.SignData(Encoding.GetEncoding("GB2312").GetBytes(content), "SHA1"));

                Assert.True(SignatureTool.RSACheckContent(content, sign, pem, "GB2312", "SHA1", false));
                Assert.False(SignatureTool.RSACheckContent(content.Replace("0001", "0002"), sign, pem, "GB2312", "SHA1", false));
                // A signature that is not Base64 is expected to return false rather than throw.
                Assert.False(SignatureTool.RSACheckContent(content, "not-base64", pem, "GB2312", "SHA1", false));
            }
        }

        [Fact]
        public void StoredUserAndPasswordThatDoNotDecryptComeBackBlank()
        {
            Assert.Equal("", POS_SIEncrypt.DESDecrypt("sa"));
            Assert.Equal("", POS_SIEncrypt.DESDecrypt(null));
        }

        // SubjectPublicKeyInfo DER for an RSA key, as a PEM file holds it
        private static byte[] Spki(byte[] modulus, byte[] exponent)
        {
            // The modulus gets a leading zero byte so the DER integer stays positive when its top
            // bit is set.
            var rsaKey = Der(0x30, Cat(Der(0x02, Cat(new byte[] { 0 }, modulus)), Der(0x02, exponent)));
            var algorithm = Der(0x30, Cat(Der(0x06, new byte[] { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01 }), new byte[] { 0x05, 0x00 }));
            return Der(0x30, Cat(algorithm, Der(0x03, Cat(new byte[] { 0 }, rsaKey))));
        }

        private static byte[] Der(byte tag, byte[] body)
        {
            // Uses the short form below 128 bytes, otherwise 0x81 plus one length byte, or 0x82
            // plus two; a 270-byte body, for example, gets 0x82, 0x01, 0x0E.
            byte[] len = body.Length < 0x80 ? new[] { (byte)body.Length }
                : body.Length < 0x100 ? new byte[] { 0x81, (byte)body.Length } : new byte[] { 0x82, (byte)(body.Length >> 8), (byte)body.Length };
            return Cat(new[] { tag }, len, body);
        }

        private static byte[] Cat(params byte[][] parts)
        {
            var all = new System.Collections.Generic.List<byte>();
            foreach (var part in parts) all.AddRange(part);
            return all.ToArray();
        }

        [Fact]
        public void CallDataSurvivesTheFrameWithoutParameters()
        {
            var sent = new CallClientMessage { RequestID = "r1", CallMethod = "OrderConfirm", Data = "{\"bill_no\":\"B1\"}" };
            var read = new CallClientMessage(sent.ToSocketString());
            Assert.Equal("OrderConfirm", read.CallMethod);
            Assert.Equal("{\"bill_no\":\"B1\"}", read.Data);
            Assert.Empty(read.MethodParams);
        }
    }
}
