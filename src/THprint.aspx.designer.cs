public partial class Theatre_THprint
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PrintAreaDiv;
}
