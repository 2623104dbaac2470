// Stand-in written for this project (not DevExpress code): DevExpress namespaces that src/ only names in `using`
// directives (DevExpress.Data, .XtraEditors.ViewInfo, .XtraGrid.Views.Layout, .XtraRichEdit). A namespace exists
// only when it holds a type, so each gets one empty marker type.
namespace DevExpress.Data { public static class NamespaceStandIn { } }
namespace DevExpress.XtraEditors.ViewInfo { public static class NamespaceStandIn { } }
namespace DevExpress.XtraGrid.Views.Layout { public static class NamespaceStandIn { } }
namespace DevExpress.XtraRichEdit { public static class NamespaceStandIn { } }
