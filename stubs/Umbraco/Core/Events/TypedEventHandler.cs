// Stand-in for the host CMS (Umbraco): the event handler type with a typed sender.
namespace Umbraco.Core.Events
{
    public delegate void TypedEventHandler<in TSender, in TEventArgs>(TSender sender, TEventArgs e);
}
