/*
 * Contract met by CSCrypto: encrypt one named element in place, decrypt it back.
 */
using System.Xml;

namespace ObleRel.Shared.Helper
{
    public interface ICryptograpy
    {
        void Decrypt(XmlDocument Doc);
        void Encrypt(XmlDocument Doc, string ElementName);
    }   
}
