/*
 * Names the step taken for an element; None, the zero value, is the default.
 */
namespace DORLATO.Dashboard.Plugins.AutoClick.BusinessEntities {
    public enum Action {
        None,
        Click,
        Close
    }
}
