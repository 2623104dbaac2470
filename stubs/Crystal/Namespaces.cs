// Stand-in written for this project (not vendor code): namespaces that src/ only names in `using` directives,
// for Infragistics (Infragistics.Shared, .Win.UltraWinChart, .Win.UltraWinComboEditor, .UltraChart.*),
// Crystal Reports (CrystalDecisions.Shared) and Actuate (Actuate_ReportLib, the target of `using crd = ...`).
// A namespace exists only when it holds a type, so each leaf gets one empty marker type.
namespace Infragistics.Shared { public static class NamespaceStandIn { } }
namespace Infragistics.Win.UltraWinChart { public static class NamespaceStandIn { } }
namespace Infragistics.Win.UltraWinComboEditor { public static class NamespaceStandIn { } }
namespace Infragistics.UltraChart.Data.Image { public static class NamespaceStandIn { } }
namespace Infragistics.UltraChart.Core.Layout { public static class NamespaceStandIn { } }
namespace Infragistics.UltraChart.Core.Primitives { public static class NamespaceStandIn { } }
namespace Infragistics.UltraChart.Resources.Appearance { public static class NamespaceStandIn { } }
namespace CrystalDecisions.Shared { public static class NamespaceStandIn { } }
namespace Actuate_ReportLib { public static class NamespaceStandIn { } }
