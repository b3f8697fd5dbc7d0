/*
 * Base for the server-side model of a backend page, serialized to JSON for the client.
 * Notification, validation messages, warnings and tabs are created on first read, so they are
 * never null. IsInValid and HasWarnings are computed from those lists. PropertyEditorService fills
 * Tabs from the model's attributed properties, and RenderField lets a subclass leave a field out
 * by alias.
 */
using System.Collections.Generic;
using System.Linq;
using MemberExport.UI.Definition.Form;
using Newtonsoft.Json;

namespace MemberExport.UI.Model
{
    public abstract class PageModel
    {
        [JsonProperty("pageName")] 
        public string PageName { get; set; }

        [JsonProperty("path")] 
        public string[] Path { get; set; }

        [JsonProperty("isPostBack")] 
        public bool IsPostBack { get; set; }

        /// <summary>
        /// Reading this creates the message list if it is absent; it becomes true as soon as any
        /// message is added, for example by ValidateLicense.
        /// </summary>
        [JsonProperty("isInValid")]
        public bool IsInValid => ValidationMessages.Any();
        
        [JsonProperty("hasWarnings")]
        public bool HasWarnings => Warnings.Any();

        private StatusMessage _statusMessage;

        [JsonProperty("notificationStatus")] 
        public StatusMessage NotificationStatus => _statusMessage ?? (_statusMessage = new Model.StatusMessage());
        
        private List<string> _validationMessages;

        [JsonProperty("validationMessages")] 
        public List<string> ValidationMessages => _validationMessages ?? (_validationMessages = new List<string>());
        
        private List<string> _warnings;

        [JsonProperty("warnings")] 
        public List<string> Warnings => _warnings ?? (_warnings = new List<string>());
        
        private List<FormTab> _tabs;

        [JsonProperty("tabs")]
        public List<FormTab> Tabs => _tabs ?? (_tabs = new List<FormTab>());

        /// <summary>
        /// The default keeps every field; an override that returns false leaves that alias out of
        /// Tabs.
        /// </summary>
        public virtual bool RenderField(string alias)
        {
            return true;
        }
    }
}
