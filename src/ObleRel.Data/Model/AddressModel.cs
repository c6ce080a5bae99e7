/*
 * Address record that the store matches by DocumentId and TypeId together.
 */
namespace ObleRel.Data.Model
{
    public class AddressModel
    {
        public int TypeId { get; set; }
        public int? DocumentId { get; set; }
        public string Name { get; set; }
        public string Data { get; set; }
    }
}
