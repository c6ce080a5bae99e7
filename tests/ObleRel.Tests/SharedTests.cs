/*
 * Tests for the shared infrastructure, each run in the fresh data folder that StoreTest sets up.
 * They cover CSCrypto's key creation and XML element encryption, gzip serialization of
 * GlobalConfig, and the folder layout and file helpers of Paths. They also check the exception log
 * format and the version strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using ObleRel.Data.Model;
using ObleRel.Modules.Settings;
using ObleRel.Shared;
using ObleRel.Shared.Helper;
using ObleRel.Shared.Infrastructure;
using Xunit;

namespace ObleRel.Tests
{
    public class SharedTests : StoreTest
    {
        [Fact]
        public void NewKeyIsSavedAndDecryptsAfterReload()
        {
            var config = new GlobalConfig();
            var crypto = new CSCrypto(config);
            // Building CSCrypto on a config without a key gives it a 16-byte key, and the reload
            // below shows that key is also saved to the global settings path.
            Assert.Equal(16, config.Key.Length);
            var document = new XmlDocument();
            document.LoadXml("<Root><Secret>plain words</Secret></Root>");
            crypto.Encrypt(document, "Secret");
            Assert.DoesNotContain("plain words", document.OuterXml);
            var again = new XmlDocument();
            again.LoadXml("<Root><Secret>plain words</Secret></Root>");
            crypto.Encrypt(again, "Secret");
            // The first 16 bytes of each decoded CipherValue are compared as the IV, so encrypting
            // the same text twice must differ there.
            var ivs = new[] { document, again }.Select(d => Convert.FromBase64String(d.GetElementsByTagName("CipherValue")[0].InnerText).Take(16).ToArray());
            Assert.NotEqual(ivs.First(), ivs.Last());

            var reloaded = Serialization.Deserialize<GlobalConfig>(Paths.Instance.GlobalSettingsPath);
            Assert.Equal(config.Key, reloaded.Key);
            // A CSCrypto with a different key is built between encryption and decryption, so the
            // decrypt below passes only through the key reloaded from disk.
            new CSCrypto(new GlobalConfig { Key = new byte[16] });
            new CSCrypto(reloaded).Decrypt(document);
            // Decrypt works in place and restores the exact original markup.
            Assert.Equal("<Root><Secret>plain words</Secret></Root>", document.OuterXml);
        }

        [Fact]
        public void SerializationRoundTripsThroughGzip()
        {
            var path = Path.Combine(folder, "settings.gz");
            Serialization.Serialize(path, new GlobalConfig { Key = new byte[] { 7, 8, 9 }, UseLogin = true });
            // The first two bytes 0x1f 0x8b are the gzip magic number, so the file is stored
            // compressed, not as plain XML.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, File.ReadAllBytes(path).Take(2));
            var back = Serialization.Deserialize<GlobalConfig>(path);
            Assert.Equal(new byte[] { 7, 8, 9 }, back.Key);
            Assert.True(back.UseLogin);

            // Uncompressed XML is rejected with an InvalidDataException or a subtype, not read as
            // text.
            File.WriteAllText(path, "<GlobalConfig />");
            Assert.ThrowsAny<InvalidDataException>(() => Serialization.Deserialize<GlobalConfig>(path));
        }

        [Fact]
        public void PathsFollowTheCompanyAndHelpWithFiles()
        {
            var app = Path.Combine(folder, "ObleRel");
            // The app folder is "ObleRel" under XDG_CONFIG_HOME, and the company folder below it
            // is named by CompanyID, which is "1" on a new Paths.
            Assert.Equal((app, Path.Combine(app, "1")), (paths.AppFullPath, paths.CompanyPath));
            Assert.Equal(Path.Combine(app, "global.cfg"), paths.GlobalSettingsPath);
            Assert.Equal(Path.Combine(app, "1", "settings.cfg"), paths.ConfigurationSettingsPath);
            // Changing CompanyID moves the company-scoped paths and creates the new folder, as
            // asserted below.
            paths.CompanyID = "2";
            Assert.Equal(Path.Combine(app, "2", "invoice.cfg"), paths.InvoiceSettingsPath);
            Assert.True(Directory.Exists(Path.Combine(app, "2")));

            var note = new XDocument(new XElement("Note", "hello"));
            paths.SaveDocumentCompanyPath(note, "note.xml");
            paths.RenameFile("note.xml", "renamed.xml");
            // After a rename the old name is gone, and loading it returns null rather than
            // throwing.
            Assert.False(paths.FileExistInCompanyPath("note.xml"));
            Assert.Null(paths.LoadXDocumentCompanyPath("note.xml"));
            Assert.Equal("hello", paths.LoadXDocumentCompanyPath("renamed.xml").Root.Value);
            paths.SaveDocumentAppPath(note, "app.xml");
            Assert.Equal("hello", paths.LoadXDocumentAppPatch("app.xml").Root.Value);
            paths.DeleteConfigFile("app.xml");
            Assert.False(paths.FileExistInAppPath("app.xml"));
            paths.DeleteCompanyFolder("2");
            Assert.False(Directory.Exists(Path.Combine(app, "2")));

            File.WriteAllText(Path.Combine(app, "broken.xml"), "<Broken>");
            // Malformed XML makes LoadXDocument throw a plain Exception whose message is also
            // written to Exceptions.txt in the folder StoreTest gave SaveExceptions.
            var error = Assert.Throws<Exception>(() => paths.LoadXDocument(Path.Combine(app, "broken.xml")));
            Assert.Contains(error.Message, File.ReadAllText(Path.Combine(folder, "Exceptions.txt")));
        }

        [Fact]
        public void BothLogFormsAppendUnderTheVersionHeader()
        {
            SaveExceptions.SaveExceptionPath = Path.Combine(folder, "log");
            SaveExceptions.SaveToLog(new InvalidOperationException("first"), "Import");
            SaveExceptions.SaveToLog("second");

            var lines = File.ReadAllLines(Path.Combine(folder, "log", "Exceptions.txt"));
            // The exception form writes the full build header, then the source label, then
            // "Message :" with the text and a trailing "<br/>".
            Assert.Equal((VersionCheck.GetFullBuild, "Import", "Message :first<br/>"), (lines[0], lines[1], lines[2]));
            Assert.Equal(2, lines.Count(l => l == VersionCheck.GetFullBuild));
            // Each call writes its own header, and the string form's line is exactly "Message
            // :second", with no "<br/>".
            Assert.Contains("Message :second", lines);
        }

        [Fact]
        public void VersionFormsAgreeWithTheEntryAssembly()
        {
            var v = Assembly.GetEntryAssembly().GetName().Version;
            Assert.Equal($"{v.Major}.{v.Minor}.{v.Build}", VersionCheck.GetVersion);
            Assert.Equal(v.ToString(), VersionCheck.GetFullBuild);
            Assert.Equal($"{v.Major}.{v.Minor}.{v.Build}  Revision({v.Revision})", VersionCheck.GetFullRevision);
            Assert.Equal(v.Revision.ToString(), VersionCheck.GetRevision);
        }
    }
}
