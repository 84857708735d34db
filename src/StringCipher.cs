using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

/// <summary>
/// Encrypts and decrypts strings with a password.
/// </summary>
public sealed class StringCipher
{
	/// <summary>
	/// Initializes a new instance of the <see cref="StringCipher"/> class.
	/// </summary>
	public StringCipher()
	{
	}

    /// <summary>
    /// Salt Code
    /// </summary>
    static byte[] salt = Encoding.ASCII.GetBytes("TotoYPaniko");

    /// <summary>
    /// Encrypts the specified input using an algorithm derived from the password specified.
    /// </summary>
    /// <param name="value">String to be encrypted.</param>
    /// <param name="password">Password to translate into a valid encryption key.</param>
    /// <returns>Encrypted value.</returns>
    public static string Encrypt(string value, string password)
    {
        // Null or empty input gives an empty string instead of ciphertext, and Decrypt maps empty
        // back to empty.
        if (string.IsNullOrEmpty(value)) return string.Empty;
        // The text is encoded as UTF-16, and Decrypt must read it back the same way.
        byte[] textBytes = Encoding.Unicode.GetBytes(value);
        PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, salt);
        // The key and IV come from one derivation stream: the first 32 bytes are the key and the
        // next 16 are the IV. Decrypt must request them in the same order and sizes, or it derives
        // a different pair.
        byte[] encryptedData = Encrypt(textBytes, pdb.GetBytes(32), pdb.GetBytes(16));
        return Convert.ToBase64String(encryptedData);
    }

    /// <summary>
    /// Decrypts the specified input using an algorithm derived from the password specified.
    /// </summary>
    /// <param name="value">Encrypted string to be decrypted.</param>
    /// <param name="password">Password to translate into a valid encryption key.</param>
    /// <returns>Decrypted value.</returns>
    public static string Decrypt(string value, string password)
    {
        if (string.IsNullOrEmpty(value)) return string.Empty;
        byte[] encryptedBytes = Convert.FromBase64String(value);
        PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, salt);
        byte[] plainTextBytes = Decrypt(encryptedBytes, pdb.GetBytes(32), pdb.GetBytes(16));
        return Encoding.Unicode.GetString(plainTextBytes);
    }

    /// <summary>
    /// Encrypts the specified data using the Rijndael algorithm.
    /// </summary>
    private static byte[] Encrypt(byte[] value, byte[] key, byte[] iv)
    {
        MemoryStream memoryStream = new MemoryStream();
        Rijndael aes = Rijndael.Create();
        aes.Key = key;
        aes.IV = iv;
        CryptoStream cryptoStream = new CryptoStream(memoryStream,
            aes.CreateEncryptor(), CryptoStreamMode.Write);
        cryptoStream.Write(value, 0, value.Length);
        // Closing the CryptoStream writes the final padded block, so reading the MemoryStream
        // before that would drop it. ToArray still works on the closed MemoryStream.
        cryptoStream.Close();
        return memoryStream.ToArray();
    }

    /// <summary>
    /// Decrypts the specified data using the Rijndael algorithm.
    /// </summary>
    private static byte[] Decrypt(byte[] value, byte[] key, byte[] iv)
    {
        MemoryStream memoryStream = new MemoryStream();
        Rijndael aes = Rijndael.Create();
        aes.Key = key;
        aes.IV = iv;
        CryptoStream cryptoStream = new CryptoStream(memoryStream,
            aes.CreateDecryptor(), CryptoStreamMode.Write);
        cryptoStream.Write(value, 0, value.Length);
        // Padding is checked when the stream closes. Bad data or a different password usually
        // surfaces here as a CryptographicException.
        cryptoStream.Close();
        return memoryStream.ToArray();
    }

    /// <summary>
    /// Validates that the input data matches the encryption bytes.
    /// </summary>
    /// <param name="value">Data to be compared.</param>
    /// <param name="encryptedValue">Encrypted string to compare the data against.</param>
    /// <param name="password">The password used to encrypt the data.</param>
    /// <returns>true if data is matching; otherwise false.</returns>
    public static bool MatchesEncrypted(string value, string encryptedValue, string password)
    {
        try
        {
            // Malformed Base64 and failed decryption count as a mismatch, not an error. An empty
            // encryptedValue decrypts to an empty string, so it matches only an empty value.
            string decryptedText = Decrypt(encryptedValue, password);
            return (decryptedText == value);
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException)
        {
            return false;
        }
    }
}
