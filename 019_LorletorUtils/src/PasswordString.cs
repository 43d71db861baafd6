/*
 * Keeps a password as a raw string tagged by its mode: "<PLAIN>" plus the text, "<ENC-1>" plus
 * Base64 from a shared symmetric encryptor, or "<H-SHA1>" plus the Base64 SHA-1 of salt followed
 * by text. The Password setter encodes under the current mode and the getter decodes, and the Mode
 * and Salt setters run through both to re-encode. Raw picks the mode from the prefix and stores
 * the string unchanged. A hashed password cannot be read back, so VerifyPassword hashes the
 * candidate and compares.
 */
using System;
using System.Text;
using System.Threading;

namespace Lorletor.Utils
{
   /// <summary>
   /// Class to handle normal or encrypted password strings.
   /// </summary>
   public class PasswordString
   {
      public const string
      PLAIN_MARK = "<PLAIN>"
      , ENCRYPTED1_MARK = "<ENC-1>"
      ,HASHSHA1_MARK = "<H-SHA1>";
      public enum MODE { Plain, Encrypted1, HashSHA1 };

      // PROPERTIES
      #region PROPERTIES
      /// <summary>
      /// The mode this password is stored. Plain, encrypted.
      /// </summary>
      public MODE Mode
      {
         get { return mMode; }
         set
         {
            if (mMode != value)
            {
               // Leaving HashSHA1 cannot recover the text, so the new raw holds an empty password.
               string password = IsRetrievable ? Password : string.Empty;
               mMode = value;
               this.Password = password;
            }
         }
      }

      /// <summary>
      /// Type of mode can be retrieved as the original plaintext.
      /// </summary>
      public bool IsRetrievable
      {
         get { return mMode != MODE.HashSHA1; }
      }

      public bool IsHash
      {
         get { return mMode == MODE.HashSHA1; }
      }

      /// <summary>
      /// The raw string value that should be serialized when IsRetrievable = false;
      /// </summary>
      public string Raw
      {
         get { return mRaw; }
         set
         {
            if (value == null)
            {
               // A null raw resets to Plain with an empty password, giving a raw of "<PLAIN>".
               mMode = MODE.Plain;
               Password = string.Empty;
            }
            else
            {
               if (value.StartsWithI(ENCRYPTED1_MARK)) mMode = MODE.Encrypted1;
               else if (value.StartsWithI(HASHSHA1_MARK)) mMode = MODE.HashSHA1;
               else mMode = MODE.Plain;
               // A value with no known prefix counts as Plain, and Password returns it whole.
               mRaw = value;
            }
         }
      }

      /// <summary>
      /// The plaintext password. 
      /// </summary>
      public string Password
      {
         set
         {
            string txt = value == null ? string.Empty : value;
            switch (mMode)
            {
               case MODE.Plain:
                  mRaw = PLAIN_MARK + txt;
                  break;

               case MODE.Encrypted1:
                  xCreateEncryptorIfReq();
                  mRaw = ENCRYPTED1_MARK + mEncrypt1.EncryptBase64String(txt);
                  break;

               case MODE.HashSHA1:
                  // With salt "ab" and password "cd", the hash is over the UTF-8 bytes of "abcd".
                  mRaw = HASHSHA1_MARK + Convert.ToBase64String(Hashing.sSHA1Hash(Encoding.UTF8.GetBytes(mSalt + txt)));
                  break;

               default:
                  throw new InvalidOperationException("Unknown MODE.");
            }
         }

         get
         {
            switch (mMode)
            {
               case MODE.Plain:
                  // Also accepts a raw with no prefix, as Raw can store one.
                  return mRaw.StartsWithI(PLAIN_MARK) ? mRaw.Substring(PLAIN_MARK.Length) : mRaw;

               case MODE.Encrypted1:
                  xCreateEncryptorIfReq();
                  return mEncrypt1.DecryptBase64String(mRaw.Substring(ENCRYPTED1_MARK.Length));

               default:
                  throw new InvalidOperationException("Not a retrievable password.");
            }
         }
      }

      /// <summary>
      /// Returns the hashed raw string.
      /// </summary>
      public string Hash
      {
         get
         {
            switch (mMode)
            {
               case MODE.HashSHA1:
                  return mRaw.Substring(HASHSHA1_MARK.Length);
               default:
                  throw new InvalidOperationException("Not a hashable.");
            }
         }
      }

      public string Salt
      {
         set
         {
            // The Plain and Encrypted1 encodings here do not use the salt. Re-encoding still
            // normalises an unprefixed raw, so "abc" becomes "<PLAIN>abc". In hash mode the raw is
            // left as it is, keeping a hash made with the old salt.
            mSalt = value ?? string.Empty;
            if (IsRetrievable)
               this.Password = Password;       //-   update (re-encrypt) to correlate.
         }
         get { return mSalt; }
      }
      #endregion

      // FIELDS/CONSTRUCTORS
      #region FIELD/CONSTRUCTORS
      MODE mMode;
      /// <summary>
      /// The default is Plain mode with an empty password.
      /// </summary>
      string mRaw = PLAIN_MARK, mSalt = string.Empty;

      byte[] mEncrypt1Key = new byte[32],	// placeholder: supply the 256-bit key
             mEncrypt1V = new byte[16];		// placeholder: supply the 128-bit IV

      public PasswordString() { }
      protected PasswordString(string raw, string salt)
      {
         // Raw runs before Salt so the Salt setter re-encodes under the mode that Raw detected.
         this.Raw = raw;
         this.Salt = salt;
      }
      protected PasswordString(string plain, string salt, MODE mode)
      {
         // Setting the fields directly skips the Mode setter, which would first decode the default
         // raw.
         mMode = mode;
         mSalt = salt;
         this.Password = plain;
      }

      /// <summary>
      /// Static, so one encryptor serves every instance; it is built from the key and IV of the
      /// first instance that needs it.
      /// </summary>
      static EncryptionSymetric mEncrypt1 = null;
      #endregion

      public static PasswordString sCreateFromPlain(string text)
      {
         return new PasswordString(text, string.Empty, MODE.Plain);
      }

      public static PasswordString sCreateFromPlain(string text, string salt, MODE mode)
      {
         return new PasswordString(text, salt, mode);
      }

      public static PasswordString sCreateFromRaw(string raw, string salt)
      {
         return new PasswordString(raw, salt);
      }

      /// <summary>
      /// Return true if this and other equal, false otherwise.
      /// </summary>
      /// <param name="plainPassword">The Plain password to test against this password.</param>
      /// <returns></returns>
      public bool VerifyPassword(string plainPassword)
      {
         switch (mMode)
         {
            case MODE.Plain:
            case MODE.Encrypted1:
               // Compares the decoded plaintext; a null candidate returns false.
               return this.Password.Equals(plainPassword);
            case MODE.HashSHA1:
               // A null candidate hashes the salt alone.
               return this.Hash.Equals(Convert.ToBase64String(Hashing.sSHA1Hash(Encoding.UTF8.GetBytes(mSalt + plainPassword))));
            default:
               throw new Exception("Unknown mode.");
         }
      }

      /// <summary>
      /// Stringify
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         return this.Raw;
      }

      void xCreateEncryptorIfReq()
      {
         // If several threads make the first call together, each may build an encryptor, and the
         // last exchange is the one kept.
         if (mEncrypt1 == null)
            Interlocked.Exchange(ref mEncrypt1, new EncryptionSymetric(mEncrypt1Key, mEncrypt1V));
      }
   }
}
