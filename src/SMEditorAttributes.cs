/// <summary>
/// Editor attributes namespace; the scripts import it and use nothing from it.
/// </summary>
namespace SMEditorAttributes
{
}
