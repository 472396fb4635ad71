using System;
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text;

namespace SelroLor.Konfig
{
    /// <summary>
    /// The register's turnover counter, encrypted with AES-256 in ICM (counter) mode: the counter
    /// block starts at the first 16 bytes of SHA-256(register ID + receipt number), and the counter,
    /// 8 bytes big-endian, is XORed with the key stream.
    /// </summary>
    public static class RKAesIcm
    {
        private const int CounterLength = 8;

        /// <summary>A new AES-256 key.</summary>
        public static byte[] GenerateKey()
        {
            return RandomNumberGenerator.GetBytes(32);
        }

        public static byte[] Encrypt(long pUmsatz, string pKassenId, string pBelegnummer, byte[] pKey)
        {
            var vBlock = new byte[CounterLength];
            BinaryPrimitives.WriteInt64BigEndian(vBlock, pUmsatz);
            return Crypt(vBlock, pKassenId, pBelegnummer, pKey);
        }

        public static long Decrypt(byte[] pEncrypted, string pKassenId, string pBelegnummer, byte[] pKey)
        {
            var vPlain = Crypt(pEncrypted, pKassenId, pBelegnummer, pKey);
            // big-endian two's complement, so a negative counter comes back negative
            long vValue = (sbyte)vPlain[0];
            for (var vIndex = 1; vIndex < vPlain.Length; vIndex++)
                vValue = (vValue << 8) | vPlain[vIndex];
            return vValue;
        }

        private static byte[] Crypt(byte[] pData, string pKassenId, string pBelegnummer, byte[] pKey)
        {
            var vCounterBlock = new byte[16];
            Array.Copy(SHA256.HashData(Encoding.UTF8.GetBytes(pKassenId + pBelegnummer)), vCounterBlock, 16);
            using (var vAes = Aes.Create())
            {
                vAes.Key = pKey;
                var vKeyStream = vAes.EncryptEcb(vCounterBlock, PaddingMode.None);
                var vResult = new byte[pData.Length];
                for (var vIndex = 0; vIndex < vResult.Length; vIndex++)
                    vResult[vIndex] = (byte)(pData[vIndex] ^ vKeyStream[vIndex]);
                return vResult;
            }
        }
    }
}
