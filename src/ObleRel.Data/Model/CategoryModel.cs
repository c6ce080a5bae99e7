/*
 * Category record; a stored category without a TypeID element reads back with TypeId 1.
 */
namespace ObleRel.Data.Model
{
    public class CategoryModel
    {
        public int Id { get; set; }
        public int TypeId { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }
}
