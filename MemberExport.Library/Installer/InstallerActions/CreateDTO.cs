/*
 * Creates the database table for the DTO type T when no table with its name exists. An existing
 * table is left unchanged. A failure is logged together with the last executed SQL command when
 * that can be read. UnInstall does nothing.
 */
using System;
using MemberExport.Core.Helpers;
using MemberExport.Library.Helpers;
using MemberExport.Library.Types;
using Umbraco.Core;
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence;
using Umbraco.Core.Persistence.SqlSyntax;
using LogHelper = Umbraco.Core.Logging.LogHelper;

namespace MemberExport.Library.Installer.InstallerActions
{
    public class CreateDTO<T> where T : new()
    {
        public CreateDTO()
        {

        }

        public void Install()
        {
            try
            {
                var dbh = new DatabaseSchemaHelper(global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database, LoggerResolver.Current.Logger, SqlSyntaxContext.SqlSyntaxProvider);
                if (!dbh.TableExist(DTOHelper.GetTableName(typeof(T))))
                    dbh.CreateTable<T>(false);

                // We dont support updating
            }
            catch (Exception ex)
            {
                string lastCommand = "n/a";
                // Reading the last command can itself throw; the nested catch keeps "n/a" so
                // logging still happens.
                try
                {
                    lastCommand = string.Format("Last Command Executed: {0}", global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.LastCommand);
                }
                catch
                {
                    // do nothing
                }
                LogHelper.Error<CreateDTO<T>>(string.Format("Failed creating dto for DTO: '{0}'", lastCommand), ex);
            }
        }

        public void UnInstall()
        {
        }
    }
}
