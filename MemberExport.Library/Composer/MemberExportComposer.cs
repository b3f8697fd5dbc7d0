using Umbraco.Core;
using Umbraco.Core.Composing;
using MemberExport.Library.DAL;
using Umbraco.Web;
using Umbraco.Web.Trees;
using System.Linq;            
using MemberExport.Core;
using Umbraco.Core.Services;
using Umbraco.Core.Logging;
using Umbraco.Core.Migrations;
using Umbraco.Core.Scoping;

namespace MemberExport.Library.Composer
{
    //this ensures that all methods below are executed only when full Umbraco is loaded
    [RuntimeLevel(MinLevel = global::Umbraco.Core.RuntimeLevel.Run)] 
    public class MemberExportComposer : IUserComposer
    {                                              
        /// <summary>
        /// Components run in the order they are appended, so the tree handler is subscribed before
        /// the migration runs.
        /// </summary>
        public void Compose(Composition composition)
        {
            //register the registration events with the Umbraco runtime
            composition.Components().Append<Events.ModifyRootnodeHandler>();
            composition.Components().Append<Installer.MigrationRunner>();
            
         }  
    }   
}
