/*
 * Turns the last slash-separated segment of a udi string into a Guid when it holds exactly 32
 * characters.
 */
using System;
using System.Linq;

namespace MemberExport.Core.Helpers
{
    public static class UdiHelper
    {
        public static Guid ParseUdi(string udiValue)
        {
            if (!string.IsNullOrWhiteSpace(udiValue))
            {
                var id = udiValue.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();

                if (id != null && id.Length == 32)
                {
                    // Inserts dashes in the 8-4-4-4-12 pattern, so
                    // "x/0123456789abcdef0123456789abcdef" gives
                    // 01234567-89ab-cdef-0123-456789abcdef; a non-hex segment makes the Guid
                    // constructor throw.
                    return new Guid(id.Substring(0,8) + "-" +
                                    id.Substring(8, 4) + "-" +
                                    id.Substring(12, 4) + "-" +
                                    id.Substring(16, 4) + "-" +
                                    id.Substring(20, 12));
                }
            }

            // Returned for blank input or a last segment whose length isn't 32.
            return Guid.Empty;
        }
    }
}
