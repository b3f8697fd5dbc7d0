/*
 * Base for the export formats. A subclass turns the reader's rows into a file in Export, then
 * passes the finished text or bytes to WriteResponseString or WriteResponseBytes. Both helpers
 * take the same two steps on the current HTTP response. First they clear it and set the content
 * type and an attachment header naming the file. Then they write the content and end the response.
 * Both read HttpContext.Current, so they work only inside a request.
 */
namespace MemberExport.Library.ExportProviders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Web;

    using MemberExport.Library.Helpers;
    using MemberExport.Library.Model;
    using MemberExport.Library.Types;

    /// <summary>
    /// An export format: writes the rows of the reader as a file to the current response.
    /// </summary>
    [Serializable]
    public abstract class ExportProviderBase
    {
        public abstract string Name { get; }

        public abstract string Icon { get; }

        public abstract string ContentType { get; }

        public abstract string FileName { get; }

        /// <summary>
        /// The extension of the provider's file name.
        /// </summary>
        public virtual IEnumerable<string> HandlesFileExtensions => new[] { Path.GetExtension(FileName) };

        public ValueParserFactory ValueParser { get; } = new ValueParserFactory();

        public abstract void Export(ExportModel model, List<MemberField> columns, IDataReader reader);

        protected void WriteResponseString(string content, string contentType, string fileName)
        {
            WriteResponse(contentType, fileName).Write(content);
            EndResponse();
        }

        protected void WriteResponseBytes(byte[] content, string contentType, string fileName)
        {
            WriteResponse(contentType, fileName).BinaryWrite(content);
            EndResponse();
        }

        private static HttpResponse WriteResponse(string contentType, string fileName)
        {
            var response = HttpContext.Current.Response;
            // Clear drops anything already buffered, so the file does not begin with earlier page
            // output.
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", $"attachment; filename={fileName}");
            return response;
        }

        /// <summary>
        /// Sends the file and suppresses anything written after it.
        /// </summary>
        private static void EndResponse()
        {
            var response = HttpContext.Current.Response;
            response.Flush();
            // SuppressContent keeps later writes, such as the rest of the page, out of the
            // downloaded file, and CompleteRequest skips the remaining pipeline steps; when
            // ApplicationInstance is null only the flush and the suppression happen.
            response.SuppressContent = true;
            HttpContext.Current.ApplicationInstance?.CompleteRequest();
        }
    }
}
