/*
 * A name and value pair that providers bind as one command parameter.
 */
namespace MemberExport.DAL.DBProviders
{
    public class DbParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
