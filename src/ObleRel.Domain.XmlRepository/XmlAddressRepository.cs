/*
 * Stores addresses as Address elements in a file in the company folder, each keyed by its
 * DocumentID and TypeID pair. Reads, adds, updates and deletes all work on the cached document,
 * and only SaveChanges writes it.
 */
using System.Collections.Generic;
using System.Linq;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Shared;
using System.Xml.Linq;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlAddressRepository : BaseXMLCompanyPath, IRepository<AddressModel>
    {
        /// <summary>
        /// TypeID is required. DocumentID becomes null when it is missing or not numeric, and Name
        /// and Data default to empty strings. Each access projects from the current cached root.
        /// </summary>
        public IEnumerable<AddressModel> Collection => DocumentXML.Root
               .Elements(elementName)
               .Select(a =>
                    {
                        var address = new AddressModel
                        {
                            TypeId = int.Parse(a.Element("TypeID").Value)
                        };

                        address.DocumentId = a.Descendants("DocumentID").Any() && int.TryParse(a.Element("DocumentID").Value, out int documentId) 
                            ? documentId 
                            : (int?)null;
                        
                        address.Name = a.Descendants("Name").Any() ? a.Element("Name").Value : string.Empty;
                        address.Data = a.Descendants("Data").Any() ? a.Element("Data").Value : string.Empty;
                        return address;
                    });

        public XmlAddressRepository(IPaths paths) : base(paths, Domain.Properties.Settings.Default.AddressFileNeme, "Address")
        {
            // A missing file is created at once with an empty Addresses root.
            if (!FileExists())
            {
                CreateXDocument("Addresses", "addresses list");
            }
        }

        public void Add(AddressModel address)
        {
            // A null DocumentId writes an empty DocumentID element, which Collection reads back as
            // null.
            DocumentXML.Root.Add(new XElement(elementName,
                new XElement("DocumentID", address.DocumentId),
                new XElement("TypeID", address.TypeId),
                new XElement("Name", address.Name),
                new XElement("Data", address.Data)));
        }

        public void Update(AddressModel address)
        {
            // A null DocumentId turns into an empty string, so it matches empty DocumentID
            // elements. Only the first match is changed.
            var a = DocumentXML.Root
                .Elements(elementName)
                .Where(c => c.Descendants("DocumentID").Any()
                         && c.Element("DocumentID").Value == address.DocumentId.ToString()
                         && c.Element("TypeID").Value == address.TypeId.ToString()
                );
            if (a.Any())
            {
                var x = a.First();
                x.SetElementValue("Name", address.Name);
                x.SetElementValue("Data", address.Data);
            }

        }

        public void Delete(AddressModel entity)
        {
            // Every element with the matching pair is removed, not just the first.
            var a = DocumentXML.Root.Elements(elementName).Where(c => c.Element("DocumentID").Value == entity.DocumentId.ToString() && c.Element("TypeID").Value == entity.TypeId.ToString());
            if (a.Any())
            {
                a.Remove();
            }
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
