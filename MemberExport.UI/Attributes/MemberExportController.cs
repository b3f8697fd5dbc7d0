/*
 * Prepares PageModel arguments before a Web API action runs, and the PageModel response after it.
 * Before the action, each PageModel argument gets its messages cleared and its license checked.
 * Its Umbraco properties are then set by the shared PropertyEditorService, and data-annotation
 * errors are appended to ValidationMessages, so the action sees them. After the action, a
 * PageModel in the response is license-checked again, flagged as a postback, given its Umbraco
 * property collection and localized. Any SelectAll flag on it is cleared, so the response goes
 * back with selectAll false.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using MemberExport.Core;
using MemberExport.UI.Model;
using MemberExport.UI.Model.Overview;
using MemberExport.UI.Services;
using MemberExport.UI.Services.UI;
using MemberExport.UI.TypeExtensions;
using Umbraco.Core.Models;
using Umbraco.Core.Services;

namespace MemberExport.UI.Attributes
{
    public class MemberExportController : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            var models = actionContext.ActionArguments.Values.Where(v => v is PageModel);

            foreach (var val in models)
            {
                var model = val as PageModel;
                // Messages are cleared before any check, so any the request carried are dropped
                // and only this round's remain.
                if (model != null)
                {
                    // validate license
                    model.ValidationMessages.Clear();
                    model.ValidateLicense();

                    // for post actions we need to retrieve Umbraco properties
                    SingleTon<PropertyEditorService>.Instance.SetProperties(model);

                    // perform property validation
                    var context = new ValidationContext(model, null, null);
                    var results = new List<ValidationResult>();
                    // Passing true checks every validation attribute, not just Required; the bool
                    // result is ignored because errors are read from results.
                    Validator.TryValidateObject(model, context, results, true);

                    foreach (var result in results)
                    {
                        model.ValidationMessages.Add(result.ErrorMessage);
                    }
                }
            }
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            PageModel model = null;
            // Nothing happens when the content is not a PageModel, or when the action threw and left
            // no Response, so the action's own error is answered.
            actionExecutedContext.Response?.TryGetContentValue(out model);

            if (model != null)
            {
                model.ValidateLicense();
                model.IsPostBack = true;

                SingleTon<PropertyEditorService>.Instance.SetUmbPropertyCollection(model);

                model.LocalizeLabels();

                var selectAllOverview = model as ISelectAllOverview;
                if (selectAllOverview != null)
                {
                    selectAllOverview.SelectAll = false;
                }
            }
        }
    }
}
