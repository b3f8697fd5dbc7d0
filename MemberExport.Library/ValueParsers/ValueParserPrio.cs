/*
 * Names three priority levels with explicit numbers: High 10, Medium 100 and Low 250.
 */
namespace MemberExport.Library.ValueParsers {
    public enum ValueParserPrio {
        High = 10,
        Medium = 100,
        Low = 250
    }
}
