/*
 * Keeps categories as elements of a per-company XML document held by the base class. Collection
 * re-reads them through a lazy query, and Add, Update and Delete only edit the in-memory tree.
 * Nothing reaches disk until SaveChanges calls SaveDocument.
 */
using System.Collections.Generic;
using System.Linq;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Shared;
using System.Xml.Linq;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlCategoryRepository : BaseXMLCompanyPath, IRepository<CategoryModel>
    {
        /// <summary>
        /// A missing TypeID defaults to 1, for files written without it.
        /// </summary>
        public IEnumerable<CategoryModel> Collection => DocumentXML.Root
               .Elements(elementName)
               .Select(c => new CategoryModel
               {
                   Id = int.Parse(c.Element("ID").Value),
                   TypeId = !c.Descendants("TypeID").Any() ? 1 : int.Parse(c.Element("TypeID").Value),
                   Name = c.Element("Name").Value,
                   ShortName = c.Descendants("ShortName").Any() ? c.Element("ShortName").Value : string.Empty
               });

        public XmlCategoryRepository(IPaths paths) : base(paths, Domain.Properties.Settings.Default.CategoryFileName, "Category")
        {
            // A new document is created only when the file is missing; an existing file is left as
            // it is.
            if (!FileExists())
            {
                CreateXDocument("Categories", "category list");
            }
        }

        public void Add(CategoryModel category)
        {
            // The ID from GetLastId is assigned to category.Id inside the element, so the caller's
            // model also receives the new ID.
            DocumentXML.Root.Add(new XElement(elementName,
                new XElement("ID", category.Id = GetLastId),
                new XElement("TypeID", category.TypeId),
                new XElement("Name", category.Name),
                new XElement("ShortName", category.ShortName)));
        }
        /// <summary>
        /// UpdateElement keeps a null Name as an empty element, and adds TypeID and ShortName where
        /// older files lack them.
        /// </summary>
        public void Update(CategoryModel category)
        {
            // Matching compares the element's ID text with category.Id.ToString(), so an ID stored
            // as "07" would not match 7.
            var elements = DocumentXML.Root
                .Elements(elementName)
                .Where(c => c.Element("ID").Value == category.Id.ToString());
            // When no element has the ID, Update does nothing; when several do, only the first one
            // is changed.
            if (elements.Any())
            {
                var c = elements.First();
                UpdateElement(c, "TypeID", category.TypeId);
                UpdateElement(c, "Name", category.Name);
                UpdateElement(c, "ShortName", category.ShortName);
            }
        }

        public void Delete(CategoryModel category)
        {
            // Single throws if no category or more than one category has this ID.
            DocumentXML.Descendants(elementName).Single(c => c.Element("ID").Value == category.Id.ToString()).Remove();
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
