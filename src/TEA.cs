/*
 * Encrypt puts the byte count in front of the UTF-8 bytes and pads them to whole 8-byte blocks. It
 * then runs the rounds on each block on its own with the fixed key and returns Base64. Decrypt
 * runs the rounds backwards on each block and returns exactly the stored number of bytes as text.
 */
using System;
using System.Text;

/// <summary>
/// Tiny Encryption Algorithm over the UTF-8 text, 64-bit blocks with a 128-bit key, written as
/// Base64. The first block word holds the text's byte count, so padding is dropped on decrypt.
/// </summary>
public static class TEA
{
    const uint Delta = 0x9E3779B9;
    const int Rounds = 32;
    static readonly uint[] key = { 0x5A4D4353, 0x7572766C, 0x4143566C, 0x53617665 };

    public static string Encrypt(string plain)
    {
        byte[] data = Encoding.UTF8.GetBytes(plain);
        // The length plus the 4-byte header is rounded up to a multiple of 8. A 5-byte text takes
        // (5+4+7)/8*8 = 16 bytes, and an empty one takes 8.
        byte[] buf = new byte[(data.Length + 4 + 7) / 8 * 8];
        // BitConverter uses the machine's byte order. Encrypt and Decrypt read alike only on
        // machines with the same order.
        BitConverter.GetBytes(data.Length).CopyTo(buf, 0);
        data.CopyTo(buf, 4);
        for (int i = 0; i < buf.Length; i += 8)
        {
            uint v0 = BitConverter.ToUInt32(buf, i), v1 = BitConverter.ToUInt32(buf, i + 4), sum = 0;
            for (int r = 0; r < Rounds; r++)
            {
                sum += Delta;
                v0 += ((v1 << 4) + key[0]) ^ (v1 + sum) ^ ((v1 >> 5) + key[1]);
                v1 += ((v0 << 4) + key[2]) ^ (v0 + sum) ^ ((v0 >> 5) + key[3]);
            }
            BitConverter.GetBytes(v0).CopyTo(buf, i);
            BitConverter.GetBytes(v1).CopyTo(buf, i + 4);
        }
        return Convert.ToBase64String(buf);
    }

    public static string Decrypt(string cipher)
    {
        byte[] buf = Convert.FromBase64String(cipher);
        for (int i = 0; i < buf.Length; i += 8)
        {
            uint v0 = BitConverter.ToUInt32(buf, i), v1 = BitConverter.ToUInt32(buf, i + 4);
            // Delta * Rounds overflows uint, and unchecked lets the constant wrap. Decrypt starts
            // sum at the value Encrypt's last round reached and steps it down.
            uint sum = unchecked(Delta * Rounds);
            for (int r = 0; r < Rounds; r++)
            {
                // The rounds are undone in reverse order, v1 before v0, so each step removes the
                // exact amount Encrypt added.
                v1 -= ((v0 << 4) + key[2]) ^ (v0 + sum) ^ ((v0 >> 5) + key[3]);
                v0 -= ((v1 << 4) + key[0]) ^ (v1 + sum) ^ ((v1 >> 5) + key[1]);
                sum -= Delta;
            }
            BitConverter.GetBytes(v0).CopyTo(buf, i);
            BitConverter.GetBytes(v1).CopyTo(buf, i + 4);
        }
        return Encoding.UTF8.GetString(buf, 4, BitConverter.ToInt32(buf, 0));
    }
}
