/*
 * Maps "Salesman" elements of the company's salesperson XML document to SalesmanModel objects and
 * back. Collection re-parses the in-memory document on each enumeration, and Add, Update and
 * Delete edit that same document, so their changes show up in Collection at once. None of them
 * write to disk; SaveChanges must follow for changes to persist.
 */
using System.Xml.Linq;
using System.Linq;
using ObleRel.Shared;
using ObleRel.Data.Model;
using ObleRel.Data;
using System.Collections.Generic;
using ObleRel.Domain.Properties;
using System;

namespace ObleRel.Domain.XmlRepository
{
    /// <summary>
    /// Repository for salespeople kept as "Salesman" elements; an empty list file is created when
    /// missing.
    /// </summary>
    public class XmlSalesmenRepository : BaseXMLCompanyPath, IRepository<SalesmanModel>
    {
        /// <summary>
        /// ID and Name must be present, and ID must parse as an int, or enumeration throws. A
        /// record with no IsActive element reads as active, so older files without the flag list
        /// every salesman as active.
        /// </summary>
        public IEnumerable<SalesmanModel> Collection => from s in DocumentXML.Root.Elements("Salesman")
                                                        select new SalesmanModel
                                                        {
                                                            Id = int.Parse(s.Element("ID").Value),
                                                            Name = s.Element("Name").Value,
                                                            IsActive = !s.Descendants("IsActive").Any() || bool.Parse(s.Element("IsActive").Value)
                                                        };
        public XmlSalesmenRepository(IPaths paths)
            : base(paths, Settings.Default.SalespersonFileName, "Salesman")
        {
            if (!FileExists())
            {
                CreateXDocument("Salesperson", "salesperson list");
            }
        }

        public void Add(SalesmanModel salesman)
        {
            // The new id is assigned back into the caller's model.
            DocumentXML.Root.Add(new XElement("Salesman", new XElement("ID", salesman.Id = GetLastId),
                                                            new XElement("Name", salesman.Name),
                                                            new XElement("IsActive", salesman.IsActive)));

        }

        public void Update(SalesmanModel salesman)
        {
            var updateElement = DocumentXML.Root.Elements("Salesman")
                .Where(e => e.Element("ID").Value == salesman.Id.ToString());

            // An unknown id is silently ignored, and when ids repeat only the first match is
            // updated.
            if (updateElement.Any())
            {
                // The Where query is deferred and runs again here; First cannot throw because Any
                // has just found a match.
                var firstOccurrenceElement = updateElement.First();
                UpdateElement(firstOccurrenceElement, "Name", salesman.Name);
                UpdateElement(firstOccurrenceElement, "IsActive", salesman.IsActive);
            }
        }

        /// <summary>
        /// Unlike Update, this searches all descendants rather than only the root's direct
        /// children.
        /// </summary>
        public void Delete(SalesmanModel salesman)
        {
            // Throws unless exactly one salesman carries this id.
            var deleteElement = DocumentXML.Descendants("Salesman").Single(c => c.Element("ID").Value == salesman.Id.ToString());

            // Remove only detaches the element in memory.
            deleteElement.Remove();
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
