using System;
using System.Security.Cryptography;
using System.Text;

public class StringCipher {

    public const string PassPhrase = "night-truck carries the blue cargo home";
    public const int Iterations = 1000;

    // Base64(salt[16] + iv[16] + AES-256-CBC/PKCS7 bytes of UTF-8 text), key = PBKDF2-SHA256(PassPhrase, salt, Iterations, 32 bytes).
    public static string Decrypt(string cipherText)
    {
        byte[] all = Convert.FromBase64String(cipherText);
        byte[] salt = new byte[16];
        byte[] iv = new byte[16];
        Array.Copy(all, 0, salt, 0, 16);
        Array.Copy(all, 16, iv, 0, 16);
        byte[] cipherBytes = new byte[all.Length - 32];
        Array.Copy(all, 32, cipherBytes, 0, cipherBytes.Length);

        using (Aes aes = Aes.Create())
        {
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(PassPhrase, salt, Iterations, HashAlgorithmName.SHA256, 32);
            return Encoding.UTF8.GetString(aes.DecryptCbc(cipherBytes, iv));
        }
    }
}
