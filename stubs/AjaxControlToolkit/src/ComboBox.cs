// Stand-in for the AjaxControlToolkit (not served by any registry): only the members the pages use.
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Combo box rendered as a plain drop-down list (select); typing to filter is left to the browser.
    /// </summary>
    public class ComboBox : DropDownList
    {
    }
}
