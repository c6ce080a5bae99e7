using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using System;
namespace ObleRel.Shared.Helper
{
    /// <summary>
    /// Encrypts and decrypts one XML element with the AES key stored in the global settings.
    /// </summary>
    public class CSCrypto : ICryptograpy
    {
        /// <summary>
        /// Static, so every instance shares one algorithm object; the last constructor call decides
        /// the key used by all.
        /// </summary>
        static RijndaelManaged rijndael = new RijndaelManaged();

        /// <summary>
        /// Only the first element with ElementName is encrypted; later elements with that name stay
        /// plain text.
        /// </summary>
        public void Encrypt(XmlDocument Doc, string ElementName)
        {
            if (Doc == null)
            {
                throw new ArgumentNullException("Doc");
            }
            if (ElementName == null)
            {
                throw new ArgumentNullException("ElementToEncrypt");
            }
            if (rijndael == null)
            {
                throw new ArgumentNullException("Alg");
            }

            //Find the element by name
            XmlElement elementToEncrypt = Doc.GetElementsByTagName(ElementName)[0] as XmlElement;
            //If the element is not found, then throw an exception

            if (elementToEncrypt == null)
            {
                throw new XmlException("The specified element was not found");
            }

            //Create a new instance of the EncryptedXml class and use it to encrypt the element with the symmetric key.

            EncryptedXml eXml = new EncryptedXml();

            // A new random IV is made each call and stored in front of the cipher value, so the
            // same element gives different output each time.
            rijndael.GenerateIV();
            byte[] encryptedElement = eXml.EncryptData(elementToEncrypt, rijndael, false);

            //Construct an EncryptedData object and populate it with the desired encryption information
            EncryptedData edElement = new EncryptedData();
            edElement.Type = EncryptedXml.XmlEncElementUrl;

            string encryptionMethod = null;

            if (rijndael != null)
            {
                // The algorithm URI must match the key length, or a decrypting reader would pick
                // the wrong cipher; other sizes leave the method URI null.
                switch (rijndael.KeySize)
                {
                    case 128:
                        encryptionMethod = EncryptedXml.XmlEncAES128Url;
                        break;
                    case 192:
                        encryptionMethod = EncryptedXml.XmlEncAES192Url;
                        break;
                    case 256:
                        encryptionMethod = EncryptedXml.XmlEncAES256Url;
                        break;
                }

                edElement.EncryptionMethod = new EncryptionMethod(encryptionMethod);

                //Add the encrypted element data to the EncryptedData object.
                edElement.CipherData.CipherValue = encryptedElement;

                //Replace the element from the original XmlDocument object with the EncryptedData element.
                EncryptedXml.ReplaceElement(elementToEncrypt, edElement, false);
            }
            else
            {
                //throw an exception if the algorithm is not supported for encryption.
                throw new CryptographicException("The specified algorithm is not supported for XML Encryption.");
            }
        }

        /// <summary>
        /// Only the first EncryptedData element is decrypted; call again for each further one.
        /// </summary>
        public void Decrypt(XmlDocument Doc)
        {
            if (Doc == null)
            {
                throw new ArgumentNullException("Doc");
            }
            if (rijndael == null)
            {
                throw new ArgumentNullException("Alg");
            }
            //Find the EncryptedData element in the XmlDocument.
            XmlElement encryptedElement = Doc.GetElementsByTagName("EncryptedData")[0] as XmlElement;

            if (encryptedElement == null)
            {
                throw new XmlException("The EncryptedData element was not found.");
            }

            //Create an EncryptedData object and populate it.
            EncryptedData edElement = new EncryptedData();
            // Reads the algorithm and cipher value; the IV is taken from the cipher bytes with the
            // shared key.
            edElement.LoadXml(encryptedElement);

            //Create a new EncryptedXml object
            EncryptedXml eXml = new EncryptedXml();

            //Decrypt the element using the symmetric key
            byte[] decryptedElement = eXml.DecryptData(edElement, rijndael);

            //Replace the encryptedData element with the plaintext XML element.

            eXml.ReplaceData(encryptedElement, decryptedElement);
        }

        /// <summary>
        /// The key is made once and persisted; later runs must load the same key or earlier
        /// encrypted data cannot be read.
        /// </summary>
        public CSCrypto(IGlobalSettings globalSettings)
        {            
            rijndael = new RijndaelManaged();
            if (globalSettings.Key == null)
            {
                // Set before GenerateKey so a 16-byte key is produced and Encrypt picks the AES128
                // URI.
                rijndael.KeySize = 128;
                rijndael.GenerateKey();
                globalSettings.Key = rijndael.Key;                
                // Saved right away so the new key survives a crash before the next normal save.
                globalSettings.SaveSettings();
            }
            else
            {
                rijndael.Key = globalSettings.Key;
            }            
        }
    }
}
