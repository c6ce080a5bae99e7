/*
 * Salesman; Update keeps a null Name as an empty string.
 */
namespace ObleRel.Data.Model
{
    public class SalesmanModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
